/*
 * Jumps to a label chosen by an earlier branch result. Each entry from [2] on is "result/label";
 * GetLine looks up the stored result for the branch id in [1] and returns the line of the matching
 * label, and CommandExecute moves context.currentLine there.
 */
namespace CalbeTia.NovelEngine.Command
{
    public class BranchJump : AbstractCommand
    {
        public BranchJump() : base()
        {
        }

        public override void Validate()
        {
            // エラーチェック
            //		cmd.params[1]	分岐ID
            //		cmd.params[2]	ジャンプ先

            if (parameters.Length < 3)
            {
                throw new UnityEngine.UnityException("invalid parameters : " + string.Join("\t", parameters));
            }
        }

        public static int GetLine(Context context, string[] parameters)
        {
            string branchId = parameters[1];
            // Example: {cmd, "b1", "1/A", "2/B"} with stored result 2 selects B; a result that no
            // entry names falls back to the first entry's label A. If two entries share a result
            // the later one wins, because the loop never stops early.
            int strNum = parameters.Length - 2;
            int lastResult = context.Story.GetBranchResult(branchId);
            // リザルトが保存されていない場合は0/ラベルとして飛ばす
            string jumpLabel = parameters[2].Split('/')[1];
            // JumpStringと通し番号を合わせ、合致した結果でJumpしたい行を抽出する
            for (int i = 0; i < strNum; i++)
            {
                string[] branchParam = parameters[i + 2].Split('/');
                if (int.Parse(branchParam[0]) == lastResult)
                {
                    jumpLabel = branchParam[1];
                }
            }

            // labelが指定された場合、ラベル指定の行を取得
            return context.labelList[jumpLabel];
        }

        public override void CommandExecute()
        {
            context.currentLine = GetLine(context, parameters);
        }

        public override void CommandForward(bool screenUpdate)
        {
            CommandExecute();
        }

        public override string[] CreateRewindCommand()
        {
            // The rewind jumps back to the line the context is on when this is called.
            return new string[] { "ジャンプ2", context.currentLine.ToString() };
        }
    }
}
