/*
 * Hides the UI frame through NovelManager's ShowUIFrame delegate and records showUI = false in the
 * context's current state. A forward step without a screen update records the state only. Its
 * rewind is the one-entry command "UI表示".
 */
using UnityEngine;
using CalbeTia.Object;

namespace CalbeTia.NovelEngine.Command {

    /// <summary>
    /// UIを非表示にする命令
    /// </summary>
    public class UIHide : AbstractCommand {

        //------------------------------------------------------------
        #region AbstractCommand member function.


        /// <summary>
        /// バリデートチェック
        /// </summary>
        /// <returns></returns>
        public override void Validate() {

            // Required up front because CommandExecute calls the delegate without a null check.
            if (NovelManager.Instance.ShowUIFrame == null) {
                throw new UnityException("not set delegate function");
            }

        }

        /// <summary>
        /// 通常実行
        /// </summary>
        public override void CommandExecute() {

            // UI非表示に更新
            this.context.current.showUI = false;

            // ui非表示
            NovelManager.Instance.ShowUIFrame(false);

        }

        /// <summary>
        /// スキップ実行
        /// </summary>
        public override void CommandForward(bool screenUpdate) {
            if (screenUpdate == true) {
                this.CommandExecute();
            } else {
                // UI非表示に更新
                this.context.current.showUI = false;
            }
        }

        /// <summary>
        /// 巻き戻し用コマンドを生成する
        /// </summary>
        /// <returns></returns>
        public override string[] CreateRewindCommand() {

            return new string[] { "UI表示" };

        }

        #endregion
    }

}
