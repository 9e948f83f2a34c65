Shader "CTE/BillboardGrass" {
	// Turns each blade's flat XY quad about its base centre to face the camera by the yaw in
	// _CameraRotation; uv.x tells the side, _PlaneSize.x the width.
	Properties {
		_MainTex ("Base (RGB) Alpha (A)", 2D) = "white" {}
		_PlaneSize ("Plane Size", Vector) = (1,1,0,0)
		_CameraRotation ("Camera Rotation", Vector) = (0,0,0,0)
	}
	SubShader {
		Tags { "Queue"="AlphaTest" "RenderType"="TransparentCutout" }
		Cull Off
		CGPROGRAM
		#pragma surface surf Lambert vertex:vert
		sampler2D _MainTex;
		float4 _PlaneSize;
		float4 _CameraRotation;
		struct Input { float2 uv_MainTex; };
		void vert (inout appdata_full v) {
			// uv.x is 1 on the left edge (-x) and 0 on the right edge (+x).
			float offset = (1.0 - 2.0 * v.texcoord.x) * _PlaneSize.x * 0.5;
			float yaw = radians(_CameraRotation.y);
			v.vertex.xyz += (float3(cos(yaw), 0, -sin(yaw)) - float3(1, 0, 0)) * offset;
		}
		void surf (Input IN, inout SurfaceOutput o) {
			fixed4 c = tex2D(_MainTex, IN.uv_MainTex);
			clip(c.a - 0.5);
			o.Albedo = c.rgb;
			o.Alpha = c.a;
		}
		ENDCG
	}
}
