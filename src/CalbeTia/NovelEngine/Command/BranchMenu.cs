/*
 * Shows a choice menu for a branch id. Validate splits each option into a jump label and one text
 * per language and keeps the Japanese text; CommandExecute pauses and hands labels and texts to
 * NovelManager. While skipping, a stored result replays the earlier choice through Jump instead of
 * showing the menu, and the rewind is a BranchCancel for the same branch.
 */
namespace CalbeTia.NovelEngine.Command
{
    public class BranchMenu : AbstractCommand
    {
        private string branchId;
        private string[] jumpLabels;
        private string[] menuStrings;

        public BranchMenu() : base()
        {
        }

        public override void Validate()
        {
            // エラーチェック
            // params
            //   [1]	分岐ID
            //   以下，ジャンプ先

            if (parameters.Length < 3)
            {
                throw new UnityEngine.UnityException("invalid parameters : " + string.Join("\t", parameters));
            }

            branchId = parameters[1];
            int strNum = parameters.Length - 2;
            jumpLabels = new string[strNum];
            menuStrings = new string[strNum];
            int displayNo = Localization.LangToIndex(UnityEngine.SystemLanguage.Japanese);
            for (int i = 0; i < strNum; i++)
            {
                // Each option must have exactly Localization.Count + 1 parts, the label first and
                // then one text per language; with two languages an option looks like "L1/はい/Yes".
                string[] branchParam = parameters[i + 2].Split('/');
                // 値なしエラー
                if (branchParam.Length != Localization.Count + 1)
                {
                    throw new UnityEngine.UnityException("invalid data. " + parameters.ToString());
                }

                jumpLabels[i] = branchParam[0];
                // displayNo comes from Localization.LangToIndex for Japanese and is used directly
                // as the index into the split parts.
                menuStrings[i] = branchParam[displayNo];
            }

            UnityEngine.Debug.unityLogger.Log("BranchMenu実行 " + string.Join(" ", parameters));
        }

        public override void CommandExecute()
        {
            isPause = true;
            NovelManager.Instance.ShowBranchMenu(branchId, jumpLabels, menuStrings);
        }

        public override void CommandForward(bool screenUpdate)
        {
            // 早送り時の動作指定
            if (this.playMode == PlayMode.SKIP)
            {
                // 早送り時は選択肢を表示しない
                // 一番最後に選んだ結果を取得
                int lastResult =
                    context.Story.GetBranchResult(branchId);
                // A result of 0 means no choice is stored, so the menu is shown even while
                // skipping; a result n selects the n-th option's label, hence n - 1 into the
                // zero-based jumpLabels.
                if (lastResult == 0)
                {
                    CommandExecute();
                }
                else
                {
                    Jump(context, jumpLabels[lastResult - 1]);
                }
            }
            else
            {
                CommandExecute();
            }
        }

        public override string[] CreateRewindCommand()
        {
            return new string[] { "分岐キャンセル", context.charId.ToString(), context.storyId.ToString(), branchId };
        }

        public static void Jump(Context context, string label)
        {
            int currentLine = context.currentLine != 0 ? context.currentLine - 1 : 0;
            context.history.Push(context.currentLine, new string[] { "ジャンプ2", currentLine.ToString() });
            context.currentLine = context.labelList[label];
        }
    }
}
