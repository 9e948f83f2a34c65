// Stand-in for the Unity engine, which cannot run here: gizmos, the platform, flags and the
// attributes the scripts carry.
using System;

namespace UnityEngine
{
    public static class Gizmos
    {
        /// <summary>
        /// With no screen to draw on, the last icon asked for is kept for a caller to read.
        /// </summary>
        public static Vector3 iconCenter;
        public static string iconName;
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { iconCenter = center; iconName = name; }
    }

    /// <summary>
    /// The example plays the game, so the platform is a player, not an editor.
    /// </summary>
    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
    }

    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, LinuxPlayer = 13 }

    public enum HideFlags { HideInHierarchy = 1 }

    public class SerializeField : Attribute { }

    public class ExecuteInEditMode : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}
