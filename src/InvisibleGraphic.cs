/*
 * UI Graphic that draws nothing but still receives raycasts, because its mesh is cleared.
 */
using UnityEngine;
using UnityEngine.UI;
///<summary>
///レイキャストTarget専用表示しないGraphic
///</summary>
public class InvisibleGraphic : Graphic
{
	protected override void OnPopulateMesh (VertexHelper vh)
	{
		base .OnPopulateMesh (vh);
		vh.Clear ();
	}
}
