/*
 * Gives each child CubismRenderer a new material on the Live2D Cubism Unlit shader and sets its
 * source and destination colour and alpha properties.
 */
using Live2D.Cubism.Rendering;
using UnityEngine;

public class shaderSettingas : MonoBehaviour
{
	private void Awake()
	{
		CubismRenderer[] renderers = this.GetComponentsInChildren<CubismRenderer>();
		
		foreach(CubismRenderer renderer in renderers){
			// Each renderer gets its own material instance.
			var shader = new Material(Shader.Find("Live2D Cubism/Unlit"));
			shader.SetFloat("_SrcColor", 1.0f);
			shader.SetFloat("_DstColor", 10.0f);
			shader.SetFloat("_SrcAlpha", 1.0f);
			shader.SetFloat("_DstAlpha", 10.0f);
			renderer.Material = shader;
		}	
	}
}
