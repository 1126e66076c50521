/*
 * Hides a colour sheet on layer 300 plus its number through ScreenImageHideBase, with a fade time
 * of 0.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia.NovelEngine.Command
{
	public class SheetHide : ScreenImageHideBase
	{
		private int layerCode;

		protected override float GetLayerId()
		{
			return 300 + this.layerCode;
		}

        protected override LayerItem GetLayerItem()
        {
            return LayerItem.SHEET;
        }

		/// <summary>
		/// Expects the command name and the sheet number; unlike the base form, it takes no fade
		/// time parameter.
		/// </summary>
		public override void Validate()
		{
			if (this.parameters.Length != 2)
			{
				throw new UnityException("invalid parameters : " + string.Join("\t", this.parameters));
			}
			this.layerCode = int.Parse(this.parameters[1]);
			this.layerId = this.GetLayerId();
            this.fadeTime = 0;
			if (!LayerManager.Contains(this.layerId) && LayerManager.GetItem(this.layerId) != LayerItem.SHEET)
			{
				throw new UnityException("not found sheet. ");
			}
		}

		/// <summary>
		/// Returns the stored show parameters with field 2 replaced by the sheet's current colour,
		/// so the rewind shows the sheet as it looks now. Colour (1, 0, 0, 0.5) is written as
		/// 1/0/0/0.5.
		/// </summary>
		public override string[] CreateRewindCommand()
		{
			string[] data = LayerManager.GetData(this.layerId).Split('\t');
			if (data.Length == 0)
			{
				throw new UnityException("cant create rewind command. command=" + string.Join(" ", this.parameters));
			}
            GameObject obj = LayerManager.Get<Image>(LayerItem.SHEET, this.layerId);
            var color = obj.GetComponent<Image>().color;
			data[2] = string.Format("{0}/{1}/{2}/{3}", color.r,color.g,color.b,color.a);
			return data;
		}
	}
}
