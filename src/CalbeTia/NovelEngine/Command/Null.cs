/*
 * A command whose execution has no effect.
 */
using UnityEngine;

namespace CalbeTia.NovelEngine.Command
{
	public class Null : AbstractCommand
	{
		public override void CommandExecute()
		{
		}
	}
}
