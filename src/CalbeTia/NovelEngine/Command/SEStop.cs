/*
 * Stops all sound effects and clears the lists of playing and repeating effect ids.
 */
using CalbeTia.Object;
using System.Collections.Generic;
using UnityEngine;

namespace CalbeTia.NovelEngine.Command
{
	public class SEStop : AbstractCommand
	{
		public override void Validate()
		{
			if (this.parameters.Length < 1)
			{
				throw new UnityException("invalid parameters : " + string.Join("\t", this.parameters));
			}
            // The repeating-id list in context is cleared during validation, before execution.
            base.context.current.seId.Clear();
		}

		public override void CommandExecute()
		{
			CalbeTia.Sound.SoundManager.Stop(CalbeTia.Sound.SoundType.SE);
            SingletonMonoBehaviour<NovelManager>.Instance.IsPlaySEId.Clear();
		}

		/// <summary>
		/// Pushes one play command onto context.history for each id in NovelManager's playing list,
		/// each with "1" as its third parameter, and returns null.
		/// </summary>
		public override string[] CreateRewindCommand()
        {
            var seList = SingletonMonoBehaviour<NovelManager>.Instance.IsPlaySEId;
            foreach(var se in seList)
            {
                List<string> data = new List<string>();
                data.Add("SE再生");
                data.Add(se);
                data.Add("1");
                base.context.history.Push(base.context.currentLine, data.ToArray());
            }
			return null;
		}

		public override void CommandForward(bool screenUpdate)
		{
			this.CommandExecute();
		}
	}
}
