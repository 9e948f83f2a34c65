/*
 * Component on the terrain mesh that holds the tool state, the tree and grass lists and the LOD
 * distances that the grass and tree scripts read. At start it launches one loop per grass group.
 * Every 0.03 s each loop copies the main camera's euler angles into each grass object's material
 * as _CameraRotation. The component also shows and hides the detail object along with its own
 * enabled state, destroys detail when it is destroyed, and draws a gizmo icon at the mesh center.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace TerrainDatas{
[Serializable]
[RequireComponent(typeof(MeshCollider))]
[AddComponentMenu("CTE(CustomTerrainEditor)/Editor")]
[ExecuteInEditMode]
public class TerrainScript : MonoBehaviour {
		
	public int selectedTool = 0;
        public GameObject detail = null;
		public Mesh saveMesh = null;
		public List<Color> treeColors = new List<Color>();
		public List<GameObject> treeObjects = new List<GameObject>();
        public List<Texture2D> treePreviews = new List<Texture2D>();
        public GameObject allTreeParent = null;
        public List<GameObject> treeParent = new List<GameObject>();
        [SerializeField]
		public List<TreeEditorInfo> treeEditorInfo = new List<TreeEditorInfo>();
		/// <summary>
		/// TreeLODScript uses this distance to choose between showing a tree as its object or as a
		/// billboard; a value of 0 stops that update.
		/// </summary>
		public float treeLodDistance = 100f;
        public bool isCrossTree = false;
        public bool isModelTree = false;
        public int treeLoadModel = 0;
        [SerializeField]
        public List<GameObject> treePreviewMesh = new List<GameObject>();

        [SerializeField]
        public List<Texture2D> grasses = new List<Texture2D>();
        public GameObject allGrassParent = null;
        [SerializeField]
        public List<Grasses> grassesObject = new List<Grasses>();
        /// <summary>
        /// Grass instances farther than this from the camera are left out of the preview mesh on
        /// each update.
        /// </summary>
        public float grassLodDistance =100f;
        public List<Color> grassColor = new List<Color>();
        public List<float> grassCutoff = new List<float>();
        public List<float> grassWidth = new List<float>();
        public List<float> grassHeight = new List<float>();
        void Start()
        {
                // Loops start only for the groups present when Start runs.
                for(int i = 0;i<grassesObject.Count;i++)
                {
                    StartCoroutine(SetGrassBillboard(grassesObject[i]));
                }
        }
        IEnumerator SetGrassBillboard(Grasses grasses)
        {
            while (true)
            {
                yield return new WaitForSeconds(0.03f);

                Vector3 tempAngle = UnityEngine.Camera.mainCamera.transform.eulerAngles;

                for (int i = 0; i < grasses.grasses.Count; i++)
                {
                    // Writes to the shared material, so every renderer sharing it sees the new
                    // angle.
                    grasses.grasses[i].renderer.sharedMaterial.SetVector("_CameraRotation", tempAngle);
                }
            }
        }
        void OnDisable()
        {
            if (detail) detail.SetActive(false);
        }

        void OnEnable()
        {
            if (detail) detail.SetActive(true);
        }

        void OnDestroy()
        {
            if (detail)
            {
                // In the editor the object is destroyed at once, because deferred Destroy is not
                // allowed in edit mode; players use Destroy.
                if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
                {
                    GameObject.DestroyImmediate(detail);
                }
                else
                {
                    GameObject.Destroy(detail);
                }
            }
        }

        void OnDrawGizmos()
    {
        // Mesh bounds are in mesh space, so the transform's position is added to move the icon
        // near the world center.
        Vector3 pos = gameObject.GetComponent<MeshFilter>().sharedMesh.bounds.center + gameObject.transform.position;
        Gizmos.DrawIcon(pos, "Favorite Icon", false);
    }
		
}
}
