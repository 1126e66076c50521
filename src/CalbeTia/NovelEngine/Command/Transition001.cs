/*
 * Runs a two-panel wipe on transition layer 902. A black-tinted top sprite and a copy of it
 * rotated by 180° below slide toward or away from the centre as a LeanTween value runs from 0 to
 * the sprite height. DoTransition builds and registers the panels on first use, or reuses the
 * registered object, and sets baseValue and changeValue from the action parameter. UpdateValue
 * turns each tween value into both panel positions. OnCompleteTween can remove the layer and then
 * raises completion. The parameters are action at index 1, duration in seconds at 2 and a remove
 * flag at 3.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia.NovelEngine.Command {

    /// <summary>
    /// フェードコマンド
    /// </summary>
    public class Transition001 : AbstractCommand {


        /// <summary>
        /// Cached in DoTransition and moved by UpdateValue on every tween step, together with
        /// bottomTransform.
        /// </summary>
        RectTransform topTransform;

        RectTransform bottomTransform;


        /// <summary>
        /// Start offset of the top panel from the centre; the bottom panel mirrors it below.
        /// </summary>
        float baseValue;

        /// <summary>
        /// +1 for action 1 and -1 otherwise; it sets which way the panels travel as the tween value
        /// grows.
        /// </summary>
        float changeValue;

        //------------------------------------------------------------
        #region AbstractCommand member function.

        /// <summary>
        /// バリデートチェック
        /// </summary>
        /// <returns></returns>
        public override void Validate() {

            // Four entries: command name, action, duration and remove flag.
            if (parameters.Length != 4) {
                throw new UnityException("invalid parameters : " + string.Join("\t", parameters));
            }
        }

        /// <summary>
        /// 通常実行
        /// </summary>
        private void DoTransition(float raito = 1.0f) {

            // Fixed layer key, shared with OnCompleteTween, which may remove it.
            float layerCode = 902f;

            // 状態
            int action = int.Parse(this.parameters[1]);
            float time = float.Parse(this.parameters[2]);

            // 生成済みなら使う
            GameObject gameObject = null;
            float height;
            if (LayerManager.Contains(layerCode)) {
                // Reuse takes the height from the existing sprite and looks up its top and
                // bottom children.
                gameObject = LayerManager.Get<Image>(LayerItem.TRANSITION, layerCode);
                this.topTransform = gameObject.transform.Find("top") as RectTransform;
                this.bottomTransform = gameObject.transform.Find("bottom") as RectTransform;

                var wrkimage = gameObject.GetComponentInChildren<Image>();
                height = wrkimage.sprite.rect.height;
            } else {

                // 生成
                gameObject = new GameObject(string.Empty, new System.Type[] { typeof(RectTransform) });
                var rootTransform = gameObject.GetComponent<RectTransform>();
                rootTransform.SetParent(LayerManager.GetCanvas(layerCode).transform);
                rootTransform.anchorMin = new Vector2(0.5f, 0.5f);
                rootTransform.anchorMax = new Vector2(0.5f, 0.5f);
                rootTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
                rootTransform.localPosition = Vector3.zero;
                rootTransform.localScale = Vector3.one;

                GameObject topObject = new GameObject("top", new System.Type[] { typeof(RectTransform), typeof(Image) });
                this.topTransform = topObject.GetComponent<RectTransform>();
                var image = topObject.GetComponent<Image>();
                var sprite = AssetBundleManager.LoadAsset<Sprite>(NovelEngineConfigure.ADV_BUNDLE_ID_ADV, "transition_001");
                image.color = Color.black;
                this.topTransform.SetParent(rootTransform);
                this.topTransform.anchorMin = new Vector2(0.5f, 0.5f);
                this.topTransform.anchorMax = new Vector2(0.5f, 0.5f);
                this.topTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
                // Both panels start one and a half sprite heights from the centre, top above and
                // bottom below; UpdateValue moves them to their start positions right afterwards.
                this.topTransform.localPosition = new Vector3(0, sprite.rect.height * 1.5f);
                this.topTransform.localScale = Vector3.one;
                image.sprite = sprite;

                // Instantiate copies top with its Image, sprite and colour, and the 180° rotation
                // makes bottom a flipped copy.
                GameObject bottomObject = UnityEngine.Object.Instantiate(topObject, rootTransform);
                bottomObject.name = "bottom";
                this.bottomTransform = bottomObject.GetComponent<RectTransform>();
                this.bottomTransform.localPosition = new Vector3(0, sprite.rect.height * -1.5f);
                this.bottomTransform.Rotate(new Vector3(0, 0, 1), 180.0f);

                // Registering the object makes later runs take the reuse branch.
                LayerManager.Set(layerCode, LayerItem.TRANSITION, gameObject);

                height = sprite.rect.height;
            }


            // 消す場合
            if (action == 1) {
                // For action 1 with a sprite height of 100, baseValue is 144 and the change is +1,
                // so top moves from 144 to 44 and bottom from -144 to -44 as the value goes from 0
                // to 100. Any other action gives 44 and -1, so top moves from 44 to 144 and bottom
                // from -44 to -144.
                baseValue = height * 2.0f * 0.72f;
                changeValue = 1;
            } else {
                baseValue = height * 2.0f * 0.22f;
                changeValue = -1;
            }
            // Puts the panels at their start positions at once, before the tween's first update.
            this.UpdateValue(0f, 0);

            LayerManager.UpdateSort();

            this.autoCompleteEvent = false;
            // The duration is divided by the ratio, so 2 s at playSpeed 4 lasts 0.5 s. Completion
            // waits for OnCompleteTween because autoCompleteEvent is off.
            tweenId = LeanTween.value(gameObject, this.UpdateValue, 0f, height, time / raito).setOnComplete(OnCompleteTween).id;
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
            // Without a screen update the wipe is skipped entirely.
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
            string pattern = parameters[1] == "1" ? "2" : "1";

            // 0で再表示
            string flag = parameters[3] == "0" ? "1" : "0";

            // Action "1" becomes "2" and any other action "1". Flag "0" becomes "1" and any other
            // flag "0". The duration is kept, so [name, "1", "0.5", "1"] gives [トランジション001, "2",
            // "0.5", "0"].
            return new string[] { "トランジション001", pattern, parameters[2], flag };
        }

        #endregion


        /// <summary>
        /// Tweenの進行度に応じて画像のpositionを調整する
        /// </summary>
        /// <param name="value">Tweenの進行度（0~height）</param>
        private void UpdateValue(float value, float raito) {

            // 上部の画像のY座標を更新
            Vector3 topPosition = this.topTransform.localPosition;
            // Top y is baseValue minus value times changeValue, and bottom is its negation, so the
            // panels stay symmetric about y = 0.
            topPosition.y = this.baseValue - value * this.changeValue;
            this.topTransform.localPosition = topPosition;

            Vector3 bottomPosition = this.bottomTransform.localPosition;
            bottomPosition.y = (this.baseValue * -1f) + (value * this.changeValue);
            this.bottomTransform.localPosition = bottomPosition;

        }

        private void OnCompleteTween() {

            float layerCode = 902f;

            // 状態
            int flag = this.parameters.Length >= 4 ? int.Parse(this.parameters[3]) : 0;
            // Flag 1 removes the whole layer together with its panels, so the next run builds them
            // again; any other flag leaves them registered.
            if (flag == 1) {
                LayerManager.Remove(layerCode);
            }

            this.InvokeCompleteEvent();

            this.tweenId = 0;
        }

    }

}
