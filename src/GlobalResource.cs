/*
 * Holds ShaderLab source for a shader that is transparent, unlit and double-sided. It multiplies
 * the main texture's colour and alpha by _Color and alpha-blends the result.
 */
using UnityEngine;
using System.Collections;

public class GlobalResource
{
	public static string shaderStr = "Shader \"TortaLinTexture\" {Properties {\t_Color (\"Main Color\", Color) = (1,1,1,1)\t_MainTex (\"Base (RGB)\", 2D) = \"white\" {}}SubShader {\tTags { \"Queue\"=\"Transparent\" \"IgnoreProjector\"=\"True\" \"RenderType\"=\"Transparent\" }  \tCull Off Lighting Off ZWrite Off Fog { Color (0,0,0,0) }  \tZTest Less     Blend SrcAlpha OneMinusSrcAlpha \tPass \t{\t\tSetTexture[_MainTex]        {             constantColor [_Color]             combine texture * constant, texture * constant       }\t} }}";
}
