/*
 * Shows a solid colour sheet on layer 300 plus its number through ScreenImageShowBase, without
 * first moving an existing layer aside.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia.NovelEngine.Command
{
	public class SheetShow : ScreenImageShowBase
	{
		private int layerCode;

        private Color color;
        
		protected override bool IsOverlap()
		{
			return false;
		}

		protected override float GetLayerId()
		{
			return 300 + this.layerCode;
		}

        protected override LayerItem GetLayerItem()
        {
            return LayerItem.SHEET;
        }

		/// <summary>
		/// The sheet is built from the parsed colour, alpha included.
		/// </summary>
		protected override GameObject LoadLayer(float alpha)
		{
            return Sheet.LoadLayer(this.layerId, color);
		}

		public override void Validate()
		{
			if (this.parameters.Length != 3)
			{
				throw new UnityException("invalid parameters : " + string.Join("\t", this.parameters));
			}
			this.layerCode = int.Parse(this.parameters[1]);
			// The colour parameter has the form r/g/b/a. Both ends of the tween take its alpha, so
			// the sheet stays at that alpha: 0/0/0/0.5 stays at 0.5.
			string[] colors = this.parameters[2].Split('/');
            this.color = new Color(float.Parse(colors[0]), float.Parse(colors[1]), float.Parse(colors[2]), float.Parse(colors[3]));
            this.fromAlpha = this.color.a;
            this.toAlpha = this.color.a;
			this.layerId = this.GetLayerId();
		}

		/// <summary>
		/// The rewind is the fixed command below, carrying this sheet number.
		/// </summary>
		public override string[] CreateRewindCommand()
		{
			return new string[]
			{
				"シート非表示",
				this.layerCode.ToString()
			};
		}
	}
}
