/*
 * Jumps to a named label by setting the context's current line to that label's line index.
 */
using UnityEngine;

namespace CalbeTia.NovelEngine.Command
{
	public class Jump : AbstractCommand
	{
		public override void Validate()
		{
			if (this.parameters.Length != 2)
			{
				throw new UnityException("invalid parameters : " + string.Join("\t", this.parameters));
			}
			// The label is checked here, so an unknown label fails at validation rather than at
			// execution.
			if (!this.context.labelList.ContainsKey(this.parameters[1]))
			{
				throw new UnityException("not found label. value=" + this.parameters[1]);
			}
		}

		public override void CommandExecute()
		{
			base.context.currentLine = this.context.labelList[this.parameters[1]];
		}

		public override void CommandForward(bool screenUpdate)
		{
			this.CommandExecute();
		}

		/// <summary>
		/// The rewind jumps back to context.currentLine as read when this method is called, given
		/// as a line number.
		/// </summary>
		public override string[] CreateRewindCommand()
		{
			return new string[]
			{
				"ジャンプ2",
				this.context.currentLine.ToString()
			};
		}
	}
}
