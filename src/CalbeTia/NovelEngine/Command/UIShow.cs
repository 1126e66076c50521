/*
 * Counterpart of UIHide: shows the UI frame through the ShowUIFrame delegate and records showUI =
 * true. A forward step without a screen update records the state only, and the rewind is "UI非表示".
 */
using UnityEngine;
using CalbeTia.Object;

namespace CalbeTia.NovelEngine.Command {

    /// <summary>
    /// UIを表示する命令
    /// </summary>
    public class UIShow : AbstractCommand {

        //------------------------------------------------------------
        #region AbstractCommand member function.

        /// <summary>
        /// バリデートチェック
        /// </summary>
        /// <returns></returns>
        public override void Validate() {

            // Checked here because CommandExecute invokes the delegate directly.
            if (NovelManager.Instance.ShowUIFrame == null) {
                throw new UnityException("not set delegate function");
            }

        }

        /// <summary>
        /// 通常実行
        /// </summary>
        public override void CommandExecute() {

            // UI表示に更新
            this.context.current.showUI = true;

            // ui表示
            NovelManager.Instance.ShowUIFrame(true);
        }

        /// <summary>
        /// スキップ実行
        /// </summary>
        public override void CommandForward(bool screenUpdate) {
            if (screenUpdate == true) {
                this.CommandExecute();
            } else {
                // UI表示に更新
                this.context.current.showUI = true;
            }
        }

        /// <summary>
        /// 巻き戻し用コマンドを生成する
        /// </summary>
        /// <returns></returns>
        public override string[] CreateRewindCommand() {
            return new string[] { "UI非表示" };
        }

        #endregion
    }

}
