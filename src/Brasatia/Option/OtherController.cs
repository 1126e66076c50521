/*
 * Drives the miscellaneous settings screen: it loads the saved notification setting, wires a
 * notification switch, a download-all button and a spawned reset button, and writes the setting
 * back when the component is disabled. Initialize must run before any click, since it both loads
 * the data and attaches every listener. The notification value lives in two places, the
 * SwichToggle's reactive isOn and the shared OptionPrefs.otherOption, and both the click handler
 * and the save copy it from the toggle into the shared object.
 */
using CalbeTia.Net;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Brasatia.Option
{
    /// <summary>
    /// その他設定画面の制御を担当するクラス
    /// </summary>
    public class OtherController : MonoBehaviour
    {
        #region [Assign Components]
        // 通知設定　
        [SerializeField]
        private SwichToggle noticeButton;

        // ダウンロードボタン
        [SerializeField]
        private Button downloadAllButton;
        // 標準設定ボタン
        [SerializeField]
        private Button defaultButton;
        // ボタン格納用
        [SerializeField]
        private Transform defaultButtonHolder;
        #endregion

        #region [Create Instance]
        // その他設定
        private OtherOption otherOption;
        #endregion

        public void Initialize()
        {
            // その他設定をセーブデータから読み込み
            LoadOtherOption();

            // 各ボタンの初期設定
            noticeButton.Initialize();

            // 標準設定ボタン
            Button defaultButtonInstance = Instantiate(defaultButton, defaultButtonHolder);

            defaultButtonInstance.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);

            downloadAllButton.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);

            // ボタンの制御処理を登録
            noticeButton.button.onClick.AddListener(() => ChangePushSwich());
            defaultButtonInstance.onClick.AddListener(() => DefaultSetting());
            // Every click starts another DownloadAll coroutine on this component, and none is
            // stopped here.
            downloadAllButton.onClick.AddListener(() => StartCoroutine(AssetDownloadManager.DownloadAll()));
        }

        /// <summary>
        /// プッシュ通知の出力設定を行う
        /// </summary>
        private void ChangePushSwich()
        {
            Debug.Log("TODO: プッシュ通知設定を切り替える");

            // プッシュ通知の出力を設定
            OptionPrefs.otherOption.notice = noticeButton.isOn.Value;
        }

        /// <summary>
        /// 標準設定
        /// </summary>
        private void DefaultSetting()
        {
            // On Invoke the toggle's own flip listener runs first, so false becomes true before
            // ChangePushSwich stores it, and the reset leaves notice on.
            noticeButton.isOn.Value = false;
            noticeButton.button.onClick.Invoke();
        }

        // シーンの切り替わり時にも保存を行う
        private void OnDisable()
        {
            SaveOtherOption();
        }

        /// <summary>
        /// ３５_その他設定情報をPlayerPrefsに保存
        /// </summary>
        private void SaveOtherOption()
        {
            // otherOption is null only if Initialize never ran, and then nothing is written.
            if (otherOption != null)
            {
                // 通知設定を反映
                otherOption.notice = noticeButton.isOn.Value;

                // グローバル領域にデータを格納
                OptionPrefs.otherOption = otherOption;
                // その他オプションの保存
                OptionPrefs.SaveOtherOption(otherOption);
            }
        }

        /// <summary>
        /// ３５_その他設定情報をPlayerPrefsから取得
        /// </summary>
        private void LoadOtherOption()
        {
            // その他設定を取得
            OptionPrefs.LoadOtherOption();
            // そのセーブデータと実際に使うデータの紐付け
            otherOption = OptionPrefs.otherOption;
            noticeButton._isOn = otherOption.notice;
        }
    }
}
