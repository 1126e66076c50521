/*
 * Hides the still image on its fixed layer 501 using the base fade-out.
 */
using CalbeTia.Object;
using System;
using UnityEngine;

namespace CalbeTia.NovelEngine.Command
{
	public class SteelHide : ScreenImageHideBase
	{
        protected override float GetLayerId()
		{
			return 501;
		}

        protected override LayerItem GetLayerItem()
        {
            return LayerItem.STEEL;
        }

		/// <summary>
		/// Stored data replays the show command that placed the still; with no data, the fixed
		/// two-field command below is returned.
		/// </summary>
		public override string[] CreateRewindCommand()
		{
			string data = LayerManager.GetData(this.layerId);
			if (data == string.Empty)
			{
				return new string[]
				{
					"スチル非表示",
					"0"
				};
			}
			return data.Split('\t');
		}
	}
}
