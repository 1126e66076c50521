/*
 * Runs the sound settings screen: three VolumeSlide rows for BGM, SE and voice, an all-mute
 * switch, a voice-mute switch and a spawned reset button, all backed by the shared
 * OptionPrefs.volumeData. A switch value of true means sound on. When the all-mute switch turns
 * false, every slide remembers its level, drops to zero and locks, and turning it back to true
 * unlocks them and restores those levels. OnDisable writes the levels, the remembered levels and
 * the switch states back to volumeData and saves it.
 */
using CalbeTia.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Option
{
    /// <summary>
    /// サウンド設定管理クラス
    /// </summary>
    public class VolumeController : MonoBehaviour
    {
        #region [Assign Components]
        // Volume Slide Sliderの集合体
        [Header("Volume Slide")]
        // BGMスライダー
        [SerializeField]
        private VolumeSlide volumeSlide_BGM;
        // SEスライダー
        [SerializeField]
        private VolumeSlide volumeSlide_SE;
        // Voiceスライダー
        [SerializeField]
        private VolumeSlide volumeSlide_Voice;

        // ミュートボタン
        [Header("Mute Toggle")]
        // 全体ミュート
        [SerializeField]
        private SwichToggle allMute;
        // ボイスミュート
        [SerializeField]
        private SwichToggle putVoiceMute;

        // デフォルトボタン
        [Header("Default Button")]
        [SerializeField]
        private Transform defaultButtonHolder;
        // インスタンス化する標準設定ボタン格納用
        [SerializeField]
        private Button defaultButtonPraf;
        private Button defaultButton;
        #endregion

        public void Initialize()
        {
            // デフォルトボタンを設置する
            defaultButton = Instantiate(defaultButtonPraf, defaultButtonHolder);

            // ミュートボタン初期値設定
            allMute._isOn = OptionPrefs.volumeData.allMute;
            // _isOn must be set before the toggles' Initialize calls below, which copy it into
            // their live isOn.
            putVoiceMute._isOn = OptionPrefs.volumeData.putVoiceMute;

            // ボリュームスライド三兄弟の初期化
            volumeSlide_BGM.Initialize();
            volumeSlide_SE.Initialize();
            volumeSlide_Voice.Initialize();

            // The flip listener added inside SwichToggle.Initialize is registered before
            // VolumeLock's, so VolumeLock reads the value as it stands after the click.
            allMute.Initialize();
            putVoiceMute.Initialize();

            // ミュートボタンのイベント制御
            allMute.button.onClick.AddListener(() => VolumeLock());

            // ボタンSE制御
            defaultButton.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);

            // デフォルトボタンのイベント制御
            defaultButton.onClick.AddListener(() => DefaultSetting());

            // Runs last, so a saved all-mute locks the slides after their Initialize has cleared
            // the lock; with allMute saved as false, all three start locked at their stored
            // levels.
            IsLockSetting();

            // データの存在確認を発火させる
            OptionPrefs.volumeData.isSetting = true;
        }

        /// <summary>
        /// 全体ミュートボタン、及びボリュームロック
        /// volumeSliderが動かせないだけで、数値上は全体ミュートしている際も最新の状態を認識しているので、
        /// ミュート解除の際は数値をそのまま反映する
        /// </summary>
        private void VolumeLock()
        {
            // ミュートならロックをかける
            if(!allMute.isOn.Value)
            {
                // Example: BGM at 0.6 when the switch turns off; the slide stores 0.6, shows 0 and
                // locks, and a later unmute restores 0.6.
                volumeSlide_BGM.LockMuteSaveVolume();
                volumeSlide_SE.LockMuteSaveVolume();
                volumeSlide_Voice.LockMuteSaveVolume();
                return;
            }

            volumeSlide_BGM.ReturnVolume();
            volumeSlide_SE.ReturnVolume();
            volumeSlide_Voice.ReturnVolume();
        }

        /// <summary>
        /// 標準設定
        /// </summary>
        private void DefaultSetting()
        {
            // Setting isOn directly does not invoke the click listeners, so VolumeLock is skipped;
            // DefaultVolume unlocks each slide itself.
            allMute.isOn.Value = true;
            putVoiceMute.isOn.Value = true;

            volumeSlide_BGM.DefaultVolume();
            volumeSlide_SE.DefaultVolume();
            volumeSlide_Voice.DefaultVolume();
        }

        // シーンの切り替わりにも保存を行う
        void OnDisable()
        {
            SaveVolumeOption();
        }

        /// <summary>
        /// 全体ミュートの設定状況に応じて、ボリュームスライドの表示状態を制御
        /// 全体ミュート中はボリュームスライドをロック状態にして操作できないように制御
        /// </summary>
        private void IsLockSetting()
        {
            // Locks when the saved allMute is false, which means sound off.
            volumeSlide_BGM.SetLockStatus(!OptionPrefs.volumeData.allMute);
            volumeSlide_SE.SetLockStatus(!OptionPrefs.volumeData.allMute);
            volumeSlide_Voice.SetLockStatus(!OptionPrefs.volumeData.allMute);
        }

        /// <summary>
        /// ４・１１_サウンド情報をPlayerPrefsに保存
        /// </summary>
        private void SaveVolumeOption()
        {
            // 音量のスライダーの処理
            OptionPrefs.volumeData.BGM = volumeSlide_BGM.slider.value;
            OptionPrefs.volumeData.SE = volumeSlide_SE.slider.value;
            OptionPrefs.volumeData.Voice = volumeSlide_Voice.slider.value;
            // The remembered pre-mute levels are saved as well, because while muted the slider
            // values are zero and only these hold the levels to restore.
            OptionPrefs.volumeData.saveBGM = volumeSlide_BGM.saveSettingVolume;
            OptionPrefs.volumeData.saveSE = volumeSlide_SE.saveSettingVolume;
            OptionPrefs.volumeData.saveVoice = volumeSlide_Voice.saveSettingVolume;

            OptionPrefs.volumeData.allMute = allMute.isOn.Value;
            OptionPrefs.volumeData.putVoiceMute = putVoiceMute.isOn.Value;

            OptionPrefs.SaveVolumeOption(OptionPrefs.volumeData);

            // Raised again by each Initialize.
            OptionPrefs.volumeData.isSetting = false;
        }
    }
}
