/*
 * Runs a strip-style fade on transition layer 901 through a Slit object. Validate parses the
 * duration, strip count, fade type and direction. DoTransition builds a fresh Slit under the layer
 * canvas and starts it, and OnCompleteTween removes the layer after an Opaque fade before raising
 * completion. In a normal run, a zero duration skips the animation and only removes the layer.
 */
using UnityEngine;
using CalbeTia.Trasition;

namespace CalbeTia.NovelEngine.Command {

    /// <summary>
    /// 短冊状のフェードコマンド
    /// </summary>
    public class Transition002 : AbstractCommand {



        /// <summary>
        /// フェード用の短冊を生成するクラス
        /// </summary>
        private Slit slit;


        /// <summary>
        /// ShaderGraphのPropertyを変更するのに使用する
        /// </summary>
        private Material material;


        /// <summary>
        /// フェードの経過時間
        /// </summary>
        float fadeTime;

        /// <summary>
        /// フェードする際にオブジェクトを何個の短冊に分けるか
        /// </summary>
        int splitCount;

        /// <summary>
        /// 不透明度が0から1になるフェードか、1から0になるフェードか
        /// </summary>
        SlitFadeType fadeType;

        /// <summary>
        /// フェードする時のアニメーション方向
        /// </summary>
        SlitDirection fadeDirection;


        //------------------------------------------------------------
        #region AbstractCommand member function.

        /// <summary>
        /// バリデートチェック
        /// </summary>
        /// <returns></returns>
        public override void Validate() {

            // Only the duration at index 1 is required. Missing trailing values take defaults, so
            // ["x", "0.5"] gives 10 strips, type 0 and direction 0.
            if (parameters.Length == 1) {
                throw new UnityException("invalid parameters : " + string.Join("\t", parameters));
            }

            this.fadeTime = float.Parse(this.parameters[1]);
            this.splitCount = this.parameters.Length < 3 ? 10 : int.Parse(this.parameters[2]);
            this.fadeType = (SlitFadeType)(this.parameters.Length < 4 ? 0 : int.Parse(this.parameters[3]));
            this.fadeDirection = (SlitDirection)(this.parameters.Length < 5 ? 0 : int.Parse(this.parameters[4]));

        }

        /// <summary>
        /// 通常実行
        /// </summary>
        private void DoTransition(float raito = 1.0f) {

            // パラメータを定義
            Vector3 position = new Vector3(0, 0, -100);
            // The strips cover the whole screen, sit at z -100 and are coloured red.
            Vector2 max = new Vector2(Screen.width, Screen.height);
            Color color = new Color(1, 0, 0, 1);


            // マテリアル生成
            this.slit = new Slit("transition", "SlitMaterial001");
            var gameObject = slit.Initialize(LayerManager.GetCanvas(901f).transform, this.splitCount, this.fadeType, this.fadeDirection, color, position, max);
            LayerManager.Set(901f, LayerItem.TRANSITION, gameObject);
            LayerManager.UpdateSort();

            // アニメーション
            this.autoCompleteEvent = false;
            // The duration is divided by the ratio, so 1 s at playSpeed 2 lasts 0.5 s; completion
            // comes from OnCompleteTween.
            this.slit.Start(fadeTime / raito, OnCompleteTween, false);
        }



        /// <summary>
        /// 通常実行
        /// </summary>
        public override void CommandExecute() {

            //秒数が0である場合時間がかかってしまうのでその時点でリムーブ
            if (fadeTime != 0) {
                this.DoTransition(1);
            } else {
                LayerManager.Remove(901f);
            }

        }

        /// <summary>
        /// 早送り実行
        /// </summary>
        public override void CommandForward(bool screenUpdate) {
            // The sped-up fade runs only when the screen is updated; otherwise nothing happens.
            if (screenUpdate == true) {
                this.DoTransition(this.playSpeed);
            }
        }

        /// <summary>
        /// 巻き戻し実行
        /// </summary>
        public override void CommandRewind(bool screenUpdate) {
        }

        /// <summary>
        /// 中断
        /// </summary>
        /// <returns></returns>
        public override bool CommandCancel(bool force = false) {


            return true;
        }

        /// <summary>
        /// 巻き戻し用コマンドを生成する
        /// </summary>
        /// <returns></returns>
        public override string[] CreateRewindCommand() {

            // フェードインはフェードアウトへ、フェードアウトはフェードインへ変更する
            int pattern = this.fadeType == SlitFadeType.Opaque ? 0 : 1;

            // 0で再表示
            int flag = this.fadeDirection == SlitDirection.Left ? 0 : 1;

            // Writes the settings back in Validate's five-entry layout: fade type as 0 for Opaque
            // and 1 otherwise, direction as 0 for Left and 1 otherwise.
            return new string[] { "トランジション002", fadeTime.ToString(), splitCount.ToString(), pattern.ToString(),flag.ToString() };
        }

        #endregion


        private void OnCompleteTween() {

            // 状態
            if (this.fadeType == SlitFadeType.Opaque) {
                // Only an Opaque fade removes layer 901 at the end; other types leave the strips
                // registered.
                LayerManager.Remove(901f);
            }

            this.InvokeCompleteEvent();

            this.tweenId = 0;
        }

    }

}
