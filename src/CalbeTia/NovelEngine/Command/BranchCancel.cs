/*
 * Undoes a branch choice: it parses a character id, story id and branch id, and on execute or skip
 * turns off auto-save and clears that branch's status in the story. BranchMenu produces this
 * command as its rewind step with the same three values.
 */
namespace CalbeTia.NovelEngine.Command
{
    public class BranchCancel : AbstractCommand
    {
        private int charId;
        private int storyId;
        private string branchId;

        public BranchCancel() : base()
        {
        }

        public override void Validate()
        {
            if (parameters.Length < 4)
            {
                throw new UnityEngine.UnityException("invalid parameters : " + string.Join("\t", parameters));
            }

            // Convert.ToInt32 throws on a non-numeric id, so a malformed cancel fails in Validate.
            charId = System.Convert.ToInt32(parameters[1]);
            storyId = System.Convert.ToInt32(parameters[2]);
            branchId = parameters[3];
        }

        public override void CommandExecute()
        {
            // 自動回復用のセーブをしない
            context.autoSaveFlg = false;
            context.Story.SetBranchStatus(branchId, false);
        }

        public override void CommandForward(bool screenUpdate)
        {
            CommandExecute();
        }
    }
}
