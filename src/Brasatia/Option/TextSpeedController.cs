/*
 * Lets the player pick one of three text speeds and shows the choice as a looping typewriter
 * preview. Initialize loads the saved TextSpeed, plays the preview, then hooks the three toggles,
 * and each change replays the sample text with a new delay value. When the TypeWriter raises
 * PlayEventHandler, a one-second pause is scheduled, after which the preview restarts, so the
 * sample keeps cycling while the object is active. OnDisable saves the toggle states and the
 * current speed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalbeTia.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Option
{
    /// <summary>
    /// テキスト速度設定
    /// </summary>
    [Serializable]
    public class TextSpeed
    {
        /// <summary>
        /// Persisted form: the three flags mirror the toggles, and speedValue is the delay handed
        /// to the TypeWriter.
        /// </summary>
        public bool slow;
        public bool standard = true;
        public bool fast;
        // 値段読み速度設定
        public const int DEFAULT_SPEED = 32;
        public int speedValue = DEFAULT_SPEED;
    }

    /// <summary>
    /// テキスト速度設定
    /// </summary>
    public class TextSpeedController : MonoBehaviour
    {
        #region [Assign Botton]
        // 遅い
        [SerializeField]
        private Toggle slowModeButton;

        // 標準
        [SerializeField]
        private Toggle standardModeButton;

        // 早い
        [SerializeField]
        private Toggle fastModeButton;
        #endregion

        #region [Assign Text]
        // 表示テキスト
        [SerializeField]
        private Text viewingText;

        // 表示テキストの表示物
        [SerializeField]
        private string viewTextMessage = "あいうえおあいうえおあいうえおあいうえおあいうえお";
        #endregion

        #region [Assign Other]
        [SerializeField]
        private TypeWriter typeWriter;
        #endregion

        #region [Define Speed]
        /// <summary>
        /// Standard matches TextSpeed.DEFAULT_SPEED, so a fresh save and the standard toggle give
        /// the same preview.
        /// </summary>
        private const int LOW_SPEED = 128;
        // 標準
        private const int STANDARD_SPEED = 32;
        // 早い
        private const int FAST_SPEED = 8;
        #endregion

        // テキスト速度
        private TextSpeed textSpeedOption;

        //　現在のテキスト速度
        private int currentSpeed;

        /// <summary>
        /// Handle of the pending pause; null means none is scheduled, which PlayEventHandler checks
        /// before scheduling one.
        /// </summary>
        private Coroutine waitCoroutine;

        public void Initialize()
        {
            // Loading sets the toggles' isOn before any listener is attached, so restoring the
            // saved state does not fire Play.
            LoadTextSpeedOption();

            Play(currentSpeed);

            // テキストスピードボタンの制御
            slowModeButton.onValueChanged.AddListener((_) => Play(LOW_SPEED));
            // The bool argument is ignored, so a toggle turning off also calls Play with its own
            // speed.
            standardModeButton.onValueChanged.AddListener((_) => Play(STANDARD_SPEED));
            fastModeButton.onValueChanged.AddListener((_) => Play(FAST_SPEED));

            // SE再生を設定
            slowModeButton.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);
            standardModeButton.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);
            fastModeButton.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);
        }

        void OnEnable()
        {
            // Replays the saved or last chosen speed each time the object becomes active, since
            // Play does nothing while it is inactive.
            Play(currentSpeed);
        }

        // シーンの切り替わりにも保存を行う
        void OnDisable()
        {
            SaveTextSpeedOption();
        }

        /// <summary>
        /// ６_テキスト速度情報をPlayerPrefsに保存
        /// </summary>
        private void SaveTextSpeedOption()
        {
            // textSpeedOption is null only if Initialize never ran, and then nothing is saved.
            if (textSpeedOption != null)
            {
                // それぞれの設定値をセット
                textSpeedOption.slow = slowModeButton.isOn;
                textSpeedOption.standard = standardModeButton.isOn;
                textSpeedOption.fast = fastModeButton.isOn;
                textSpeedOption.speedValue = currentSpeed;

                // グローバル領域にデータを格納
                OptionPrefs.textSpeed = textSpeedOption;
                // テキスト速度の保存
                OptionPrefs.SaveSpeedOption(textSpeedOption);
            }
        }

        /// <summary>
        /// ６_テキスト速度情報をPlayerPrefsから取得
        /// </summary>
        private void LoadTextSpeedOption()
        {
            OptionPrefs.LoadTextSpeed();
            textSpeedOption = OptionPrefs.textSpeed;

            slowModeButton.isOn     = textSpeedOption.slow;
            standardModeButton.isOn = textSpeedOption.standard;
            fastModeButton.isOn     = textSpeedOption.fast;
            currentSpeed = textSpeedOption.speedValue;
        }

        /// <summary>
        /// テキストの速度を制御する
        /// </summary>
        /// <param name="textSpeed"> タイピングのスピード </param>
        private void Play(int textSpeed)
        {
            // Returns before currentSpeed is changed, so a toggle change made while the object is
            // inactive does not reach currentSpeed.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            // 現在のタイピングスピードを変更
            currentSpeed = textSpeed;

            // コルーチンが残っている場合、コルーチンを止める
            if (waitCoroutine != null)
            {
                // Cancels a pending pause so the restart it would trigger cannot cut into the new
                // preview.
                StopCoroutine(waitCoroutine);
                waitCoroutine = null;
            }

            // タイプバトルを起こす
            PlayTypeWrite(ref viewingText, viewTextMessage, currentSpeed, PlayEventHandler);
        }

        /// <summary>
        /// 文字を説明通りに出力する
        /// </summary>
        /// <param name = "msgBox"> テキストを表示するTextコンポーネント</param>
        /// <param name = "text"> 表示内容</param>
        /// <param name = "textSpeed"> 文字の速さ(小さいほど速い)</param>
        /// <returns></returns>
        private void PlayTypeWrite(ref Text msgBox, string text, int textSpeed, EventHandler eventHandler = null)
        {
            // タイプライターが設定されていなかったら作る
            if (typeWriter == null)
            {
                // Adds a TypeWriter on first use when none was assigned in the inspector; later
                // calls reuse it.
                typeWriter = gameObject.AddComponent<TypeWriter>();
            }


            // 文字列を初期化
            msgBox.text = string.Empty;

            // テキスト結合
            var nextline = msgBox.text.Length == 0 ? text : msgBox.text + "\n" + text;

            // 文字列を表示していく
            typeWriter.Initialize(ref msgBox, nextline, textSpeed, msgBox.text.Length, eventHandler);
            // Because msgBox.text was cleared above, the TypeWriter received the bare message and
            // a start position of 0, so each Play restarts the sample from its first character.
            typeWriter.Play();
        }

        /// <summary>
        /// タイプバトル開始時のイベントハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"> 表示文が終了したかの判定を持つ</param>
        private void PlayEventHandler(object sender, EventArgs e)
        {
            if (waitCoroutine == null)
            {
                // Only one pause is kept at a time; handler calls that arrive while one is waiting
                // are ignored.
                waitCoroutine = StartCoroutine(IsWaitPlay());
            }
        }

        /// <summary>
        /// 指定秒で停止し、停止終了後再び式類っプバトルを実行する
        /// </summary>
        /// <param name="waitTime"> 停止する秒</param> 
        /// <returns></returns>
        private IEnumerator IsWaitPlay(float waitTime = 1)
        {
            yield return new WaitForSeconds(waitTime);
            Play(currentSpeed);

            // Cleared after Play so PlayEventHandler can schedule the next pause.
            waitCoroutine = null;
        }
    }
}
