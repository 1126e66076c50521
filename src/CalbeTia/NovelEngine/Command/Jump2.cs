/*
 * Jumps to a line number that is given directly as a parameter.
 */
using UnityEngine;

namespace CalbeTia.NovelEngine.Command
{
	public class Jump2 : AbstractCommand
	{
		private int line;

		public override void Validate()
		{
			if (this.parameters.Length != 2)
			{
				throw new UnityException("invalid parameters : " + string.Join("\t", this.parameters));
			}
			this.line = int.Parse(this.parameters[1]);
			// Line numbers from 0 to totalLine inclusive are accepted.
			if (this.line < 0 || this.line > this.context.totalLine)
			{
				throw new UnityException("invalid line. value=" + this.parameters[1]);
			}
		}

		public override void CommandExecute()
		{
			this.context.currentLine = this.line - 1;
		}

		public override void CommandForward(bool screenUpdate)
		{
			this.CommandExecute();
		}
	}
}
