/*
 * Shows one line of scenario text in the message box, either typed out by a TypeWriter component
 * or written at once, and leaves the current line as the only message-log entry. Execute is the
 * shared path: it picks the Live2D layer from the name plate, then reorders and rescales the
 * Live2D layers, prepares the text and writes it. The typed path ends in OnTextComplete, which
 * sets textStatus back to STOP and raises completion. Normal and auto runs type at the configured
 * speed. Forward and rewind with a screen update write the text instantly, and forward without one
 * only updates the log.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia.Object;
using CalbeTia.Text;
using System.Collections.Generic;
using Live2D.Cubism.Rendering;

namespace CalbeTia.NovelEngine.Command {

    /// <summary>
    /// テキスト表示処理
    /// </summary>
    public abstract class TextBase : AbstractCommand {

        /// <summary>
        /// PLAY from the moment DoTypeWriter starts typing until OnTextComplete runs; IsPlayText
        /// reads it.
        /// </summary>
        TextStatus textStatus = TextStatus.STOP;

        //------------------------------------------------------------
        #region AbstractCommand member function.

        /// <summary>
        /// 初期化
        /// </summary>
        protected override void Initialize() {
            // Starts paused; in this class only CommandForward without a screen update clears it.
            this.isPause = true;

        }

        /// <summary>
        /// バリデートチェック
        /// </summary>
        /// <returns></returns>
        public override void Validate() {

            // Index 0 holds the command name, indexes from 1 hold one text per language
            // (PrepareText reads LangToIndex + 1), and there is one further entry; with two
            // languages, for example, the length must be 4.
            if (parameters.Length != (Localization.Count + 2)) {
                throw new UnityException("invalid parameters : " + string.Join("\t", parameters));
            }
        }

		/// <summary>
		/// テキスト表示
		/// </summary>
		/// <param name="typeWriter">タイプライター演出有無</param>
		protected virtual void Execute(bool typeWriter, int textSpeed) {

			// The name plate decides which Live2D layer is brought forward; L2DActiveChange
			// compares the returned ID with the LayerManager keys.
			float layerId = LayerFilterManager.GetActiveLayerID(context.namePlate);
            //L2DのソートオーダーをC#から反転して調整
            L2DActiveChange(layerId);

			// テキスト表示場所を更新（＠　→　ユーザーIDに変換されているので要注意）
			UpdateText(typeWriter, textSpeed);

			// メッセージログ用の情報を初期化
			MessageListClear();

			// メッセージログ作成
			context.messageList.Add(context.currentLine);

        }


        /// <summary>
        /// The layer whose key equals layerId gets scale 100 and the largest order left in the pool
        /// 5, 6, 7, and every other Live2D layer gets scale 90 and the smallest order left, in
        /// fetch order. With layers 401, 402 and 403 and 402 active, 401 gets 5, 402 gets 7 and 403
        /// gets 6.
        /// </summary>
        public void L2DActiveChange(float layerId)
        {

            // L2Dのソートを手動で調整
            var sortOrders = new List<int>() { 5, 6, 7 };

            foreach (var item in LayerManager.Fetch(LayerItem.LIVE2D))
            {
                var renderController = item.Value.obj.GetComponentInChildren<CubismRenderController>();
                if (item.Key == layerId)
                {
                    //小さくして手前にスポット当てる（対象）
                    item.Value.obj.transform.localScale = new Vector3(100, 100, 100);
                    renderController.SortingOrder = sortOrders[sortOrders.Count - 1];
                    sortOrders.RemoveAt(sortOrders.Count - 1);
                }
                else
                {
                    //大きくして奥に隠す（非対象）
                    item.Value.obj.transform.localScale = new Vector3(90, 90, 90);
                    renderController.SortingOrder = sortOrders[0];
                    sortOrders.RemoveAt(0);
                }
            }
        }

        /// <summary>
        /// レイヤーコードからアクティブなL2Dを切り替える
        /// </summary>
        /// <param name="layerCode">キャラクターのレイヤーコード</param>
        public void L2DActiveChange(int layerCode)
        {
            // Live2D character layers are keyed at 400 plus the layer code, so code 3 selects
            // layer 403.
            var layerId = 400f + layerCode;
            L2DActiveChange(layerId);
        }

        /// <summary>
        /// テキストに改行を追加したり導出しやすい文章に変更する
        /// </summary>
        /// <returns></returns>
        protected virtual string PrepareText() {

            // The Japanese entry is read whatever the system language, one index further on
            // because index 0 is the command name.
            int index = Localization.LangToIndex(SystemLanguage.Japanese);
            string rawText = parameters[index + 1];

            // ユーザID表示対応で文字列「＠」を「level=??」に変換する
            string preText = TextUtil.ReplaceUserName(rawText);

            // Hyphenation reworks the prepared text against the message box before it is shown.
            return Hyphenation.TextChange(NovelManager.MessageBox, preText);

        }

        /// <summary>
        /// 実際にタイプライター表示コントロールを行う
        /// </summary>
        /// <param name="text">表示するテキスト</param>
        protected virtual void DoTypeWriter(string text, int textSpeed) {

            // テキスト表示演出オブジェクト
            TypeWriter typeWriter = this.gameObject.GetComponent<TypeWriter>();
            // The TypeWriter is added once and reused by later runs on the same GameObject.
            if (typeWriter == null) {
                typeWriter = this.gameObject.AddComponent<TypeWriter>();
            }

            if (NovelManager.DialogIdle != null) {
                NovelManager.DialogIdle.SetActive(false);
            }

            UnityEngine.UI.Text messageBox = NovelManager.MessageBox;
            // New text is appended below what the box already holds, and the old length is passed
            // along. A box holding "abc" with new text "de" gives "abc\nde" and 3.
            string combined = messageBox.text.Length == 0 ? text : messageBox.text + "\n" + text;
            typeWriter.Initialize(ref messageBox, combined, textSpeed, messageBox.text.Length, OnTextComplete);

            // Marked as playing before typing starts; only OnTextComplete resets it.
            textStatus = TextStatus.PLAY;
            typeWriter.Play();
        }


        /// <summary>
        /// テキスト表示
        /// </summary>
        /// <param name="typeWriter">タイプライター演出有無</param>
        /// <param name="textSpeed">タイプライター演出の速度</param>
        protected void UpdateText(bool typeWriter, int textSpeed) {

            // テキスト表示場所を更新（＠　→　ユーザーIDに変換されているので要注意）
            string text = PrepareText();
            Debug.Log("HyphenationText:" + text);


            // テキスト余白サイズ設定
            NovelManager.AdjustMessageBox(text);

            // With the typewriter, completion comes from OnTextComplete, so automatic completion
            // is off. Without it, the text replaces the box content instead of being appended, and
            // autoCompleteEvent is left on.
            if (typeWriter == true) {

                autoCompleteEvent = false;

                // タイプライター演出
                DoTypeWriter(text, textSpeed);

            } else {

                autoCompleteEvent = true;

                // テキストを地分変更
                NovelManager.MessageBox.text = text;

            }

        }


        /// <summary>
        /// テキスト表示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnTextComplete(System.Object sender, EventArgs e) {

            // Runs as the TypeWriter callback. It clears the playing flag, shows again the idle
            // indicator that DoTypeWriter hid, then raises completion.
            this.textStatus = TextStatus.STOP;

            // 表示完了
            if (NovelManager.DialogIdle != null) {
                NovelManager.DialogIdle.SetActive(true);
            }

            // 表示終了を通知
            this.InvokeCompleteEvent();
        }

        /// <summary>
        /// テキスト表示中で有効
        /// </summary>
        /// <returns></returns>
        public bool IsPlayText {
            get { return this.textStatus == TextStatus.PLAY ? true : false; }
        }

        /// <summary>
        /// Called just before the current line is added, so the log holds only that line unless a
        /// subclass overrides this.
        /// </summary>
        protected virtual void MessageListClear()
        {
            context.messageList.Clear();
        }

        /// <summary>
        /// コマンド中断
        /// </summary>
        /// <param name="force">trueは強制的に中断、falseであれば演出もスキップする</param>
        /// <returns></returns>
        public override bool CommandCancel(bool force = false) {
            // A forced cancel only disables the TypeWriter, while a normal cancel finishes the
            // typing at once with PlayAll. True is returned in every case, even when no TypeWriter
            // exists.
            TypeWriter typeWriter = this.gameObject.GetComponent<TypeWriter>();
            // When force is true the component is disabled only if a typewriter has been added
            // earlier.
            if (force == true) {
                // 強制的に中断
                if (typeWriter != null) {
                    typeWriter.enabled = false;
                }
            } else if (typeWriter != null) {
                // 演出を飛ばすだけ
                typeWriter.PlayAll();
            }

            return true;
        }

        /// <summary>
        /// 通常実行
        /// </summary>
        public override void CommandExecute() {

            // typewriter = true
            this.Execute(true, NovelEngineConfigure.ADV_TEXT_SPEED);
        }

        /// <summary>
        /// 自動実行
        /// </summary>
        public override void CommandAuto() {

            // typewriter = true
            this.Execute(true, NovelEngineConfigure.ADV_TEXT_SPEED);
        }

        /// <summary>
        /// スキップ実行
        /// </summary>
        public override void CommandForward(bool screenUpdate) {
            // Without a screen update nothing is drawn, but the pause is lifted and the log still
            // receives the current line.
            if (screenUpdate == true) {
                // テキスト表示
                this.Execute(false, 0);
            } else {

                this.isPause = false;

                // メッセージログ用の情報を初期化
                MessageListClear();

                // メッセージログ作成
                context.messageList.Add(context.currentLine);
            }
        }

        /// <summary>
        /// 巻き戻し実行
        /// </summary>
        public override void CommandRewind(bool screenUpdate) {
            if (screenUpdate == true) {
                this.Execute(false, 0);
            }
        }

        /// <summary>
        /// コマンド終了後の処理
        /// </summary>
        /// <param name="mode"></param>
        public override void PostExecute(PlayMode mode) {

            // NORMAL mode needs no extra step; every mode falls through to the base handling.
            if (mode == PlayMode.NORMAL) {
                // なにもしない
            }

            base.PostExecute(mode);
        }

        #endregion
    }

}
