/*
 * A TextBase command whose MessageListClear override has an empty body.
 */
using CalbeTia.Object;

namespace CalbeTia.NovelEngine.Command
{
	public class Text2 : TextBase
	{
        protected override void MessageListClear()
        {
        }
	}
}
