Shader "CTE/Tree" {
	// Tree billboards: alpha cut-out, both faces drawn, casting shadows.
	Properties {
		_MainTex ("Base (RGB) Alpha (A)", 2D) = "white" {}
	}
	SubShader {
		Tags { "Queue"="AlphaTest" "RenderType"="TransparentCutout" }
		Cull Off
		CGPROGRAM
		#pragma surface surf Lambert addshadow
		sampler2D _MainTex;
		struct Input { float2 uv_MainTex; };
		void surf (Input IN, inout SurfaceOutput o) {
			fixed4 c = tex2D(_MainTex, IN.uv_MainTex);
			clip(c.a - 0.5);
			o.Albedo = c.rgb;
			o.Alpha = c.a;
		}
		ENDCG
	}
}
