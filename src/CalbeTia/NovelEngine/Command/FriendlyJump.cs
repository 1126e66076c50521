/*
 * Jumps to a label chosen by the story's friendliness value, matching it against inclusive ranges
 * given as parameters.
 */
using System;
using UnityEngine;

namespace CalbeTia.NovelEngine.Command
{
	public class FriendlyJump : AbstractCommand
	{
        public override void Validate()
        {
			// Needs the command name plus at least two range entries.
			if (this.parameters.Length < 3)
            {
				throw new UnityException("invalid parameters : " + string.Join("\t", this.parameters));
			}
		}

		/// <summary>
		/// Each parameter after the name has the form small/big/label, and the first entry whose
		/// inclusive range holds the friendliness wins. For friendliness 50 with entries 0/49/A and
		/// 50/100/B, the jump goes to B. Entries without three parts are logged and skipped. If
		/// none matches, an InvalidOperationException is thrown, and a label missing from labelList
		/// makes the dictionary lookup throw.
		/// </summary>
		public static int GetLine(Context context, string[] parameters)
        {
            int friendly = context.Story.GetFriendly();

            for (int friendlyIndex = 1; friendlyIndex < parameters.Length; friendlyIndex++)
            {
                //3つの値がない場合は、無視する。
                String[] rangeParts = parameters[friendlyIndex].Split('/');
                if (rangeParts.Length != 3)
                {
                    UnityEngine.Debug.unityLogger.LogError("FriendlyJump.GetLine", string.Format("invalid parameter format. {0}", parameters[friendlyIndex]));
                    continue;
                }            

                //条件確認
                int small = int.Parse(rangeParts[0]);
                int big = int.Parse(rangeParts[1]);


                if (small <= friendly && big >= friendly)
                {
                    return context.labelList[rangeParts[2]];
                }
            }
            throw new InvalidOperationException(string.Format("not match friendly condition. friendly={0},parameters={1}", friendly, string.Join(" ", parameters)));
        }

		public override void CommandExecute()
		{
            int line = GetLine(this.context, parameters);
			this.context.currentLine = line;
		}
        
		public override void CommandForward(bool screenUpdate)
		{
			this.CommandExecute();
		}

		/// <summary>
		/// The rewind jumps back to context.currentLine as read when this method is called.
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
