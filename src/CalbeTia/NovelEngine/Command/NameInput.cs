/*
 * Pauses the script and opens the name entry screen through NovelManager.
 */
using CalbeTia.Object;

namespace CalbeTia.NovelEngine.Command
{
	public class NameInput : AbstractCommand
	{
		public override void CommandExecute()
		{
			base.isPause = true;
			SingletonMonoBehaviour<NovelManager>.Instance.ShowNameScreen();
		}
	}
}
