/*
 * Shakes a target by jumping it to random positions inside a box around where it started. The
 * target is the main camera, layer 1, or layer 300 plus a code. DoTransition records the start
 * position and range, then drives UpdateValue from a LeanTween value lasting the duration.
 * UpdateValue measures wall-clock time between its calls and moves the target once the interval
 * has passed. OnCompleteTween puts the target back and raises completion.
 */
using UnityEngine;
using System;

namespace CalbeTia.NovelEngine.Command {

    /// <summary>
    /// ビリビリ演出
    /// </summary>
    public class Transition003 : AbstractCommand {

        Transform targetTransform;

        int targetType;
        int layerCode;

        float vertical;
        float horizon;

        /// <summary>
        /// Both are in seconds, and DoTransition divides both by the speed ratio.
        /// </summary>
        double duration;
        double interval;

        /// <summary>
        /// Wall-clock seconds gathered since the last jump, reset in Validate and after each jump.
        /// </summary>
        double deltaTime;
        DateTime latestTime;

        Vector2 maxRange;
        Vector2 minRange;

        Vector3 originPosition;
        //------------------------------------------------------------
        #region AbstractCommand member function.

        /// <summary>
        /// バリデートチェック
        /// </summary>
        /// <returns></returns>
        public override void Validate() {

            // Seven entries: name, target type, layer code, horizontal range, vertical range,
            // duration and interval.
            if (parameters.Length != 7) {
                throw new UnityException("invalid parameters : " + string.Join("\t", parameters));
            }

            this.targetType = int.Parse(this.parameters[1]);
            this.layerCode = int.Parse(this.parameters[2]);
            this.horizon = float.Parse(this.parameters[3]);
            this.vertical = float.Parse(this.parameters[4]);
            this.duration = double.Parse(this.parameters[5]);
            this.interval = double.Parse(this.parameters[6]);

            this.deltaTime = 0;
        }

        /// <summary>
        /// 通常実行
        /// </summary>
        private void DoTransition(float raito = 1.0f) {

            GameObject target;
            // Type 1 is the main camera, type 2 is layer 1, and any other type is layer 300 plus
            // the layer code, so code 2 selects 302.
            if (this.targetType == 1) {
                // カメラ
                target = Camera.main.gameObject;
            } else if (this.targetType == 2) {
                // 画面
                target = LayerManager.Get(1f);
            } else {
                // レイヤー
                target = LayerManager.Get(300f + layerCode);
            }


            this.targetTransform = target.transform;
            // The range is plus or minus horizon and vertical around the current local position,
            // so x 10 with horizon 5 allows 5 to 15.
            this.maxRange.x = this.targetTransform.localPosition.x + this.horizon;
            this.minRange.x = this.targetTransform.localPosition.x - this.horizon;

            this.maxRange.y = this.targetTransform.localPosition.y + this.vertical;
            this.minRange.y = this.targetTransform.localPosition.y - this.vertical;

            // Saved so that OnCompleteTween can restore the exact start position.
            this.originPosition = this.targetTransform.localPosition;

            this.latestTime = DateTime.Now;
            this.interval = this.interval / raito;
            this.duration = this.duration / raito;
            this.autoCompleteEvent = false;
            // The tween value itself is ignored; the tween only supplies a call on each update for
            // the duration.
            tweenId = LeanTween.value(target, this.UpdateValue, 0f, (float)duration, (float)duration).setOnComplete(OnCompleteTween).id;
        }

        /// <summary>
        /// 通常実行
        /// </summary>
        public override void CommandExecute() {
            this.DoTransition();
        }

        /// <summary>
        /// 早送り実行
        /// </summary>
        public override void CommandForward(bool screenUpdate) {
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

        #endregion


		private void UpdateValue(float value, float raito) {

            // 間隔以下であれば以下の処理は実行しない
            if (this.deltaTime < this.interval) {
                // Time is measured with DateTime.Now. The jump happens on the first call after the
                // total reaches the interval, so interval 0.05 with 0.02 s between calls moves on
                // the fourth call.
                var ts = DateTime.Now - this.latestTime;
                this.deltaTime += ts.TotalSeconds;
                this.latestTime = DateTime.Now;
                return;
            }

            // Picks a new spot within the recorded box, with z set to 0.
            Vector3 ran = new Vector3(UnityEngine.Random.Range(minRange.x, maxRange.x), UnityEngine.Random.Range(minRange.y, maxRange.y), 0);
            this.SetPosition(ran);
            this.deltaTime = 0;
        }

        private void OnCompleteTween() {

            this.SetPosition(this.originPosition);
            this.InvokeCompleteEvent();
            this.tweenId = 0;
        }

        private void SetPosition(Vector3 position) {
            // For the camera both the world and local positions are assigned, and local is written
            // last; other targets get only a local position.
            if (this.targetType == 1) {
                this.targetTransform.position = position;
                this.targetTransform.localPosition = position;
            } else {
                this.targetTransform.localPosition = position;
            }
        }

        /// <summary>
        /// 巻き戻し用コマンドを生成する
        /// </summary>
        /// <returns></returns>
        public override string[] CreateRewindCommand() {

            // The shake produces no rewind command.
            return null;
        }
    }
}
