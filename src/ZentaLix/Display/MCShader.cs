/*
 * Holds shader resources for sprite rendering: one built-in shader looked up by name, plus
 * ShaderLab source strings in fixed-function syntax. Apart from the background one, they all
 * declare the shader name "Alpha/VertexLit Colored" and differ in render queue, blending, alpha
 * testing and texture combiners.
 */
using UnityEngine;

namespace ZentaLix.Display
{
	internal class MCShader {
		/// <summary>
		/// Runs during static initialisation; Shader.Find yields null if the shader is not
		/// available in the build.
		/// </summary>
		public static Shader alphaBumped = Shader.Find("Transparent/Bumped Diffuse");
		/// <summary>
		/// Transparent queue with alpha blending, no depth writes, no culling and an alpha test
		/// above 0; texture times vertex color, then times _Color with RGB doubled.
		/// </summary>
		public static string spriteAlphaVertexColor = "Shader \"Alpha/VertexLit Colored\" {Properties {    _Color (\"Main Color\", Color) = (1,1,1,1)    _MainTex (\"Base (RGB) Trans (A)\", 2D) = \"white\" {}}SubShader {    ZWrite Off    Cull Off    Alphatest Greater 0    Tags {Queue=Transparent}    Blend SrcAlpha OneMinusSrcAlpha     ColorMask RGB    Pass {        ColorMaterial AmbientAndDiffuse        Lighting Off        SetTexture [_MainTex] {            Combine texture * primary, texture * primary        }        SetTexture [_MainTex] {            constantColor [_Color]            Combine previous * constant DOUBLE, previous * constant        }     }}Fallback \"Alpha/VertexLit\", 1}";
		/// <summary>
		/// Background queue and no blending; vertex color is bound but the combiner outputs the
		/// texture alone.
		/// </summary>
		public static string background = "Shader \"Vertex color unlit\" {\tProperties {\t    _MainTex (\"Texture\", 2D) = \"white\" {}\t}\t\tCategory {\t    Tags { \"Queue\"=\"Background\" }\t    Lighting Off   \tZWrite Off\t    BindChannels {\t        Bind \"Color\", color\t        Bind \"Vertex\", vertex\t        Bind \"TexCoord\", texcoord\t    }\t    \t    SubShader {\t        Pass {\t            SetTexture [_MainTex] {\t                Combine texture \t            }\t        }\t    }\t}}";
		/// <summary>
		/// Same combiners as spriteAlphaVertexColor, with Background queue tags in place of the
		/// Transparent one.
		/// </summary>
		public static string backgroundAlpha = "Shader \"Alpha/VertexLit Colored\" {Properties {    _Color (\"Main Color\", Color) = (1,1,1,1)    _MainTex (\"Base (RGB) Trans (A)\", 2D) = \"white\" {}}SubShader {\tTags {\"Queue\" = \"Background\" }    ZWrite Off    Cull Off    Alphatest Greater 0    Tags {Queue=Background}    Blend SrcAlpha OneMinusSrcAlpha     ColorMask RGB    Pass {        ColorMaterial AmbientAndDiffuse        Lighting Off        SetTexture [_MainTex] {            Combine texture * primary, texture * primary        }        SetTexture [_MainTex] {            constantColor [_Color]            Combine previous * constant DOUBLE, previous * constant        }     }}Fallback \"Alpha/VertexLit\", 1}";
		/// <summary>
		/// Two passes with _Cutoff 0.99: nearly opaque pixels draw with depth writes, the rest
		/// blend afterward without depth writes; RGB is texture times vertex color doubled.
		/// </summary>
		public static string spriteAlphaVertexColor2Pass = "Shader \"Alpha/VertexLit Colored\" {Properties {    _MainTex (\"Base (RGB) Trans (A)\", 2D) = \"white\" {}\t_Cutoff (\"Base Alpha cutoff\", float) = .99}SubShader {    Cull Off    Tags {\"Queue\" = \"Transparent\"}    ColorMask RGB    Lighting Off    ColorMaterial AmbientAndDiffuse\t Pass {\t\tAlphaTest Greater [_Cutoff]        SetTexture [_MainTex] {            Combine texture * primary DOUBLE, texture * primary        } \t }    Pass {\t\tAlphaTest LEqual [_Cutoff]    \tZWrite Off\t\tZTest Less    \tBlend SrcAlpha OneMinusSrcAlpha         SetTexture [_MainTex] {            Combine texture * primary DOUBLE, texture * primary        }     }}Fallback \"Alpha/VertexLit\", 1}";
		/// <summary>
		/// Same passes as spriteAlphaVertexColor2Pass, queued at Background+1.
		/// </summary>
		public static string spriteUnder = "Shader \"Alpha/VertexLit Colored\" {Properties {    _MainTex (\"Base (RGB) Trans (A)\", 2D) = \"white\" {}\t_Cutoff (\"Base Alpha cutoff\", float) = .99}SubShader {    Cull Off    Tags {\"Queue\"= \"Background+1\"}    ColorMask RGB    Lighting Off    ColorMaterial AmbientAndDiffuse\t Pass {\t\tAlphaTest Greater [_Cutoff]        SetTexture [_MainTex] {            Combine texture * primary DOUBLE, texture * primary        } \t }    Pass {\t\tAlphaTest LEqual [_Cutoff]    \tZWrite Off\t\tZTest Less    \tBlend SrcAlpha OneMinusSrcAlpha         SetTexture [_MainTex] {            Combine texture * primary DOUBLE, texture * primary        }     }}Fallback \"Alpha/VertexLit\", 1}";
		/// <summary>
		/// Overlay queue, no blending; texture times _Color, red by default, RGB doubled.
		/// </summary>
		public static string debugZone = "Shader \"Alpha/VertexLit Colored\" {Properties {    _Color (\"Main Color\", Color) = (1,0,0,1)    _MainTex (\"Base (RGB) Trans (A)\", 2D) = \"white\" {}}SubShader {    Cull Off    Tags {Queue=Overlay}    ColorMask RGB    Lighting Off\t Pass {        SetTexture [_MainTex] {            constantColor [_Color]            Combine texture * constant DOUBLE, texture * constant        } \t }}Fallback \"Alpha/VertexLit\", 1}";
	}
}
