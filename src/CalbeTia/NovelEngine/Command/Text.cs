/*
 * A text command that takes all of its behaviour from TextBase.
 */
using CalbeTia.Object;

namespace CalbeTia.NovelEngine.Command
{
	public class Text : TextBase
	{
    }
}
