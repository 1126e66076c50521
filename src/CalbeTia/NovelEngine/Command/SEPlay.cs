/*
 * Plays a common sound effect, optionally marking it as repeating so that it is also replayed when
 * the script is skipped.
 */
using CalbeTia.Object;
using System.Collections.Generic;
using UnityEngine;

namespace CalbeTia.NovelEngine.Command
{
	public class SEPlay : AbstractCommand
	{
		public const int ADVENTURE_SE = 2000;

        private string seId;

        private bool repeat;

		public override void Validate()
		{
			if (this.parameters.Length < 2)
			{
				throw new UnityException("invalid parameters : " + string.Join("\t", this.parameters));
			}
			this.seId = this.parameters[1];

            // The effect repeats only when a third parameter equals "1". In that case the id
            // becomes the sum of parameters 1 and 2 (10 and 1 give 11) and is added to
            // context.current.seId.
            this.repeat = this.parameters.Length > 2 && this.parameters[2] == "1";

            if (this.repeat)
            {
                var seInt = int.Parse(this.parameters[1]);
                this.seId = (seInt + int.Parse(this.parameters[2])).ToString();
               
                this.context.current.seId.Add(this.seId);
            }
		}

		/// <summary>
		/// Pushes a stop command onto context.history at the current line instead of returning one,
		/// and returns null.
		/// </summary>
		public override string[] CreateRewindCommand()
		{
			List<string> data = new List<string>();
			data.Add("SE停止");
			base.context.history.Push(base.context.currentLine, data.ToArray());
			return null;
		}

		public override void CommandExecute()
        {
            // The id string is parsed to SeId and mapped to a SoundID by SoundConfigure before
            // playing.
            SoundID id = SoundConfigure.GetCommonSeId((SeId)int.Parse(this.seId));
            CalbeTia.Sound.SoundManager.Play(id, 0f, 1f, null);
		}

		public override void CommandForward(bool screenUpdate)
		{
			if (this.repeat)
			{
				this.CommandExecute();
			}
		}
	}
}
