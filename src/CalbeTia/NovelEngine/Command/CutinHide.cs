/*
 * Hides a cut-in image on layer 300 plus its number by fading it out through ScreenImageHideBase,
 * and rewinds by replaying the show command stored on that layer.
 */
using System;
using UnityEngine;

namespace CalbeTia.NovelEngine.Command
{
	public class CutinHide : ScreenImageHideBase
	{
		private int layerCode;

		protected override float GetLayerId()
		{
			return 300 + this.layerCode;
		}

        protected override LayerItem GetLayerItem()
        {
            return LayerItem.CUTIN;
        }

		/// <summary>
		/// Expects three parameters: command name, cut-in number and fade time. The layer id is
		/// computed only after the number is parsed.
		/// </summary>
		public override void Validate()
		{
			if (this.parameters.Length != 3)
			{
				throw new UnityException("invalid parameters : " + string.Join("\t", this.parameters));
			}
			this.layerCode = int.Parse(this.parameters[1]);
			this.fadeTime = float.Parse(this.parameters[2]);
			this.layerId = this.GetLayerId();
		}

		/// <summary>
		/// The stored layer data is the tab-joined parameter list of the command that showed this
		/// cut-in, so splitting it gives that command back; empty data throws.
		/// </summary>
		public override string[] CreateRewindCommand()
		{
			string data = LayerManager.GetData(this.layerId);
			if (data == string.Empty)
			{
				throw new UnityException("cant create rewind command. command=" + string.Join(" ", this.parameters));
			}
			return data.Split('\t');
		}
	}
}
