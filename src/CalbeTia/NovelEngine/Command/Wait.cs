/*
 * Pauses the script for a number of seconds by running a LeanTween value from 0 to 1 on the WAIT
 * image at layer 2 and completing when it ends. The per-step callback does nothing, so only the
 * duration matters. OnCompleteTween removes layer 2 before raising completion.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia.NovelEngine.Command {
    /// <summary>
    /// 待ちコマンド
    /// </summary>
    public class Wait : AbstractCommand {


        /// <summary>
        /// 待ち時間
        /// </summary>
        private float waitTime;

        //------------------------------------------------------------
        #region AbstractCommand member function.

        /// <summary>
        /// バリデートチェック
        /// </summary>
        /// <returns></returns>
        public override void Validate() {

            // Two entries: name and wait time in seconds.
            if (parameters.Length != 2) {
                throw new UnityException("invalid parameters : " + string.Join("\t", parameters));
            }

            this.waitTime = float.Parse(this.parameters[1]);
        }

        public override void CommandExecute() {

            GameObject obj = LayerManager.Get<Image>(LayerItem.WAIT, 2f);

            // 実行時は自動で完了処理が通っていくので演出が完全に終わるまで完了判定させない
            this.autoCompleteEvent = false;

            this.tweenId = LeanTween.value(obj, this.UpdateValue, 0f, 1f, this.waitTime).setOnComplete(OnCompleteTween).id;

        }

        /// <summary>
        /// スキップ実行
        /// </summary>
        public override void CommandForward(bool screenUpdate) {
            if (screenUpdate == true) {

                // Shortens the stored wait by the play speed, so 3 s at speed 3 becomes 1 s.
                // Without a screen update no wait runs at all.
                this.waitTime = this.waitTime / this.playSpeed;

                this.CommandExecute();

            }
        }

        private void OnCompleteTween() {

            LayerManager.Remove(2f);

            this.InvokeCompleteEvent();

        }

        #endregion
        private void UpdateValue(float value, float raito) {
        }
    }

}
