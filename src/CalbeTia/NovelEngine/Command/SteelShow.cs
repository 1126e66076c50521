/*
 * Shows a character's still image on the fixed layer 501 through ScreenImageShowBase. It keeps the
 * default overlap, so a still already shown is moved to layer 500 during the fade and removed
 * afterwards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia.NovelEngine.Command
{
	public class SteelShow : ScreenImageShowBase
	{
		private int charId;

		private string steelId;

		protected override float GetLayerId()
		{
			return 501;
		}

        protected override LayerItem GetLayerItem()
        {
            return LayerItem.STEEL;
        }

		protected override GameObject LoadLayer(float alpha)
		{
			return Steel.LoadLayer(this.charId, this.steelId, alpha);
		}

		/// <summary>
		/// Expects the name, character id, still id and fade time; a fade time of 0 starts the
		/// still at full alpha.
		/// </summary>
		public override void Validate()
		{
			if (this.parameters.Length != 4)
			{
				throw new UnityException("invalid parameters : " + string.Join("\t", this.parameters));
			}
			this.charId = int.Parse(this.parameters[1]);
			this.steelId = this.parameters[2];
			this.fadeTime = float.Parse(this.parameters[3]);
			this.fromAlpha = ((this.fadeTime == 0f) ? 1f : 0f);
			this.layerId = this.GetLayerId();
		}

		/// <summary>
		/// A still already on the layer is restored from its stored show parameters; otherwise the
		/// fixed two-field command below is returned.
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

		public override void CommandExecute()
		{
			base.CommandExecute();
		}
	}
}
