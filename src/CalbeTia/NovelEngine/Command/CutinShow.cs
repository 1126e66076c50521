/*
 * Shows a cut-in image on layer 300 plus its number at a given position, fading it in through
 * ScreenImageShowBase without first moving an existing image on that layer aside.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia.NovelEngine.Command
{
	public class CutinShow : ScreenImageShowBase
	{
		private int layerCode;

		private string imgCode;

		private int posx;

		private int posy;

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
            return LayerItem.CUTIN;
        }

		protected override GameObject LoadLayer(float alpha)
		{
			// The image is placed at the parsed x and y, with z fixed at 1.
			return Cutin.LoadLayer(this.layerId, this.imgCode, new Vector3((float)this.posx, (float)this.posy, 1f), alpha);
		}

		/// <summary>
		/// Expects six parameters: command name, cut-in number, image code, x, y and fade time. A
		/// fade time of 0 starts the image at full alpha; any other value fades it in from 0.
		/// </summary>
		public override void Validate()
		{
			if (this.parameters.Length != 6)
			{
				throw new UnityException("invalid parameters : " + string.Join("\t", this.parameters));
			}
			this.layerCode = int.Parse(this.parameters[1]);
			this.imgCode = this.parameters[2];
			this.posx = int.Parse(this.parameters[3]);
			this.posy = int.Parse(this.parameters[4]);
			this.fadeTime = float.Parse(this.parameters[5]);
			this.fromAlpha = ((this.fadeTime == 0f) ? 1f : 0f);
			this.layerId = this.GetLayerId();
		}

		/// <summary>
		/// If the layer is occupied, its stored data replays the previous show command; otherwise
		/// the rewind is the fixed command below for this cut-in number, with 0 as its last field.
		/// </summary>
		public override string[] CreateRewindCommand()
		{
			if (LayerManager.Contains(this.layerId))
			{
				string data = LayerManager.GetData(this.layerId);
				if (data == string.Empty)
				{
					throw new UnityException("cant create rewind command. command=" + string.Join(" ", this.parameters));
				}
				return data.Split('\t');
			}
			return new string[]
			{
				"カットイン非表示",
				this.layerCode.ToString(),
				"0"
			};
		}
	}
}
