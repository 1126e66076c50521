/*
 * Changes an existing colour sheet's colour over time and can remove the sheet when done.
 * CommandExecute blends from the current colour to the target through a tween from 0 to 1.
 * OnCompleteTween removes the sheet when the delete flag is 1, then signals completion. A skip
 * without a redraw writes the new colour into the sheet's stored show data instead. Rewinding
 * pushes history entries that restore the current colour and, after a delete, show the sheet
 * again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia.NovelEngine.Command
{
	public class SheetUpdate : AbstractCommand
	{
		private float layerId;

		private Color color;

		private float fadeTime;

        /// <summary>
        /// A value of 1 removes the sheet when the update finishes; any other value keeps it.
        /// </summary>
        private int deleteFlag;

		private Image image;

		private Color fromColor;

		/// <summary>
		/// Expects the name, sheet number, colour as r/g/b/a, fade time and an optional delete flag
		/// that defaults to 0. The sheet must exist and be a SHEET layer.
		/// </summary>
		public override void Validate()
		{
			if (this.parameters.Length != 4 && this.parameters.Length != 5)
			{
				throw new UnityException("invalid parameters : " + string.Join("\t", this.parameters));
			}
			this.layerId = 300 + int.Parse(this.parameters[1]);
            string[] colors = this.parameters[2].Split('/');
			this.color = new Color(float.Parse(colors[0]), float.Parse(colors[1]), float.Parse(colors[2]), float.Parse(colors[3]));
			this.fadeTime = float.Parse(this.parameters[3]);
            this.deleteFlag = this.parameters.Length >= 5 ? int.Parse(this.parameters[4]) : 0;
			if (!LayerManager.Contains(this.layerId) || LayerManager.GetItem(this.layerId) != LayerItem.SHEET)
			{
				throw new UnityException("not found sheet. ");
			}
		}

		public override void CommandExecute()
		{
            GameObject obj = LayerManager.Get<Image>(LayerItem.SHEET, this.layerId);
			this.image = obj.GetComponentInChildren<Image>();
			this.autoCompleteEvent = false;
			// The colour at the start is captured so that UpdateValue can blend from it.
			this.fromColor = this.image.color;
			// The tween runs from 0 to 1 over fadeTime, and UpdateValue uses only its ratio.
			this.tweenId = LeanTween.value(obj, new Action<float, float>(this.UpdateValue), 0f, 1f, this.fadeTime).setOnComplete(new Action(this.OnCompleteTween)).id;
		}

		public override void CommandForward(bool screenUpdate)
		{
			if (screenUpdate)
			{
				// A skip with a redraw shortens the fade by playSpeed (2 seconds at speed 4
				// becomes 0.5) and then runs the normal update; in that case deletion happens in
				// OnCompleteTween.
				this.fadeTime /= base.playSpeed;
				this.CommandExecute();
			}
			else
			{
                // Without a redraw, the target sheet's stored data takes the new colour so a later show
                // rebuilds the updated colour.
                string[] colors = this.parameters[2].Split('/');
                // Rebuilds the colour field from its four parts.
                string item = string.Format("{0}/{1}/{2}/{3}", new object[]
				{
					colors[0],
                    colors[1],
                    colors[2],
                    colors[3]
				});
				Dictionary<float, LayerInfo> list = LayerManager.Fetch(LayerItem.SHEET);
				// This loop rewrites only the target sheet layer, when it has data.
				foreach (KeyValuePair<float, LayerInfo> pair in list)
				{
					if (pair.Key == this.layerId && pair.Value.data != string.Empty)
					{
						// Fields 0 and 1 are kept, field 2 becomes the new colour, and fields 3
						// and 4 are kept when present; any further fields are dropped.
						List<string> work = new List<string>();
						work.Add(pair.Value.data.Split('\t')[0]);
						work.Add(pair.Value.data.Split('\t')[1]);
						work.Add(item);
						if (pair.Value.data.Split('\t').Length > 3)
						{
							work.Add(pair.Value.data.Split('\t')[3]);
						}
						if (pair.Value.data.Split('\t').Length > 4)
						{
							work.Add(pair.Value.data.Split('\t')[4]);
						}
						pair.Value.data = string.Join("\t", work.ToArray());
					}
                }
                // Without a redraw there is no tween, so the delete flag is applied here.
                if (this.deleteFlag == 1)
                {
                    LayerManager.Remove(this.layerId);
                    LayerManager.UpdateSort();
                }
            }
		}

		public override bool CommandCancel(bool force = false)
		{
			return true;
        }

        /// <summary>
        /// Returns null at once when the sheet is gone. Otherwise it pushes to context.history an
        /// update that restores the colour read now, with the same fade time and no delete. If this
        /// command deletes the sheet, it then also pushes a show command with this command's number
        /// and colour parameter. It returns null in both cases.
        /// </summary>
        public override string[] CreateRewindCommand()
        {
            if (!LayerManager.Contains(this.layerId))
            {
                return null;
            }
            GameObject obj = LayerManager.Get<Image>(LayerItem.SHEET, this.layerId);
            Image image = obj.GetComponent<Image>();
            
            string[] output;
            string color = string.Format("{0}/{1}/{2}/{3}", image.color.r, image.color.g, image.color.b, image.color.a);

            string[] data = LayerManager.GetData(this.layerId).Split('\t');
            output = new string[]
            {
                "シート更新",
                this.parameters[1],
                color,
                this.parameters[3],
                "0"
            };

            context.history.Push(context.currentLine, output);

            if (deleteFlag == 1)
            {
                output = new string[]
                {
                    "シート表示",
                    this.parameters[1],
                    this.parameters[2],
                };


                context.history.Push(context.currentLine, output);
            }
            return null;
        }

        private void OnCompleteTween()
		{
            if (deleteFlag == 1)
            {
                LayerManager.Remove(this.layerId);
                LayerManager.UpdateSort();
            }
            this.InvokeCompleteEvent();
		}

		/// <summary>
		/// raito blends from the starting colour to the target: at 0.5, going from black to white,
		/// the sheet is mid grey (0.5, 0.5, 0.5).
		/// </summary>
		private void UpdateValue(float value, float raito)
		{
			this.image.color = Color.Lerp(this.fromColor, this.color, raito);
		}
	}
}
