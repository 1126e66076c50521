//------------------------------------------------------------
// ユーザー関連
// 
//------------------------------------------------------------

namespace CalbeTia.NovelEngine
{
	public static class TextUtil
	{
		// ユーザー名置換
		public static string ReplaceUserName(string s)
		{
			// Returns the input unchanged.
			return s;
		}
		// 次のテキスト表示を取得
		public static int GetNextTextCommand(Context context)
		{
			// Scans forward from currentLine for the next line that shows text, following jump
			// commands; a jump sets i to its target, and the loop's i++ then resumes one line
			// after that target.
			for (int i = context.currentLine; i < context.totalLine; i++)
			{
				string[] command = context.scriptData[i];
                if (command[0] == "ジャンプ")
                {
                    i = context.labelList[command[1]];
				}
				else if(command[0] == "ジャンプ2")
				{
					i = int.Parse(command[1]);
				}
                else if (command[0] == "親密度ジャンプ")
                {
                    i = CalbeTia.NovelEngine.Command.FriendlyJump.GetLine(context, command);
                }
                else
				{
					// Only "テキスト", "吹き出し表示" and "ボイステキスト" are returned as text lines; any other
					// command is passed over.
					if(command[0] == "テキスト")
					{
						return i;
					}
					else if(command[0] == "分岐")
					{
						// -2 tells the caller that a "分岐" command was reached before any text.
						return -2;
					}
                    else if (command[0] == "分岐ジャンプ")
                    {
                        i = CalbeTia.NovelEngine.Command.BranchJump.GetLine(context, command);
                    }
                    else if (command[0] == "吹き出し表示")
                    {
                        return i;
                    }
                    else if (command[0] == "ボイステキスト")
					{
						return i;
					}
				}
			}
			// -1 means the script ended without a displayable line.
			return -1;
		}
	}
}
