/*
 * Sets the alpha of each given Image and leaves its RGB unchanged.
 */
using UnityEngine;


//------------------------------------------------------------
// 汎用
// 
//------------------------------------------------------------

namespace CalbeTia.NovelEngine
{
	public static class Utility
	{
		// アルファ
		public static void SetImageAlpha(UnityEngine.UI.Image[] images, float alpha)
		{
			for (int i = 0; i < images.Length; i++)
			{
				// Color is a struct, so it is copied, changed and assigned back.
				Color color = images[i].color;
				color.a = alpha;
				images[i].color = color;
			}
		}
	}
}
