/*
 * One volume row for one SoundType: a slider, a fill gauge, a percent label and a mute icon. It
 * reads its starting level from OptionPrefs.volumeData and pushes each change to SoundManager.
 * Slider moves feed the reactive fillAmount, whose subscriber VolumeUpdate redraws the row and
 * sets the volume unless the row is locked. saveSettingVolume remembers the level before a mute,
 * and both the row's own mute icon and the screen-wide lock, driven through LockMuteSaveVolume and
 * ReturnVolume, use it.
 */
using System;
using CalbeTia.Sound;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Option
{
    /// <summary>
    /// サウンド設定数値管理クラス
    /// </summary>
    public class VolumeSlide : MonoBehaviour
    {
        #region [Assign Components]
        // サウンドの種類
        public SoundType soundType;
        // スライドバー
        public Slider slider;
        // ごーじ
        public Image fillSlider;
        // ミュートボタン
        public SwichToggle volumeStatusIcon;
        // サウンド数値
        public Text volumeValue;
        #endregion

        // 定数
        private static readonly int PERCENT_CONVERSION = 100;
        private static readonly int MUTE_VOLUME = 0;

        // サウンド状態管理用変数
        public ReactiveProperty<float> fillAmount = new ReactiveProperty<float>(0);

        /// <summary>
        /// Level to restore after a mute; only this class writes it, and it is serialized through
        /// _saveSettingVolume.
        /// </summary>
        public float saveSettingVolume
        {
            get
            {
                return _saveSettingVolume;
            }
            private set
            {
                _saveSettingVolume = value;
            }
        }
        [SerializeField]
        private float _saveSettingVolume;

        /// <summary>
        /// While true, VolumeUpdate skips every redraw and every SoundManager call.
        /// </summary>
        public bool isLockVolume
        {
            get;
            set;
        }

        // 保存情報
        private Volume volumeData;     

        /// <summary>
        /// 音量ごとの初期値のセットと、ミュートボタンの制御設定
        /// </summary>
        public void Initialize()
        {
            // 初期値の設定
            slider.value = SetVolume(soundType);

            // ゲージ調整
            UpdateGage(slider.value);

            // スライダーリストと連携する為、ここで行う
            isLockVolume = false;

            // アイコンの初期化
            volumeStatusIcon.Initialize();

            // ミュートのトグル制御
            volumeStatusIcon.button.onClick.AddListener(() => UpdateStatus());
            // スライダー制御
            slider.onValueChanged.AddListener(value => UpdateGage(value));
            // ゲージ制御
            fillAmount.Subscribe(_ => VolumeUpdate());
        }

        /// <summary>
        /// サウンドじょうたいを更新する
        /// </summary>
        private void UpdateStatus()
        {
            // By now the icon's own flip listener has run, so true means the player just turned
            // the sound back on.
            if(volumeStatusIcon.isOn.Value)
            {
                // 0に戻すことが出来なくなるので、わざとミュートボタンが押されない状態を作る
                if(saveSettingVolume == 0)
                {
                    // With no level remembered, turning on would leave the volume at zero, so the
                    // icon is flipped back off and nothing else changes.
                    volumeStatusIcon.isOn.Value = false;
                    return;
                }

                slider.value = saveSettingVolume;
                SoundManager.SetVolume(saveSettingVolume, soundType);
                return;
            }

            // Muting remembers the level; the zero slider value then flows through UpdateGage into
            // VolumeUpdate, which sends 0 to SoundManager.
            saveSettingVolume = slider.value;
            slider.value = 0;
        }

        /// <summary>
        /// ゲージの全体量を更新する
        /// </summary>
        private void UpdateGage(float value)
        {
            fillAmount.Value = value;
        }

        /// <summary>
        /// ４・１１_Volume情報からボリュームのスライド位置を取得
        /// </summary>
        private void VolumeUpdate()
        {
            // Example: fillAmount 0.456 shows 45 and sends 0.46, while 0.004 floors to 0, so the
            // icon turns off, the slider snaps to 0 and volume 0 is sent.
            if(!isLockVolume)
            {
                // スライド位置からゲージ更新
                fillSlider.fillAmount = fillAmount.Value;

                // スライド位置から数値更新
                var value = Mathf.FloorToInt(fillAmount.Value * PERCENT_CONVERSION);
                volumeValue.text = value.ToString();

                // ミュートなら反映させない
                volumeStatusIcon.isOn.Value = value == 0 ? false : true;

                // スライダーの位置ズレ防止
                slider.value = value == 0 ? 0 : fillAmount.Value;

               // Writing slider.value feeds UpdateGage again, but a repeated value raises no new
               // notification from the ReactiveProperty, so this does not loop.
               if(value == 0)
                {
                    // サウンドの設定反映
                    SoundManager.SetVolume(MUTE_VOLUME, soundType);
                    return;
                }

                // サウンドの設定反映
                SoundManager.SetVolume((float)Math.Round(fillAmount.Value, 2), soundType);
            }
        }

        /// <summary>
        /// スライドを操作できにくする
        /// </summary>
        /// <param name="value"> ONならロック</param>
        public void SetLockStatus(bool value)
        {
            // Locking also disables the mute icon, so UpdateStatus cannot run while the
            // screen-wide mute holds.
            isLockVolume = value;

            // ロックならスライドの操作性を失わせる
            slider.interactable = !value;
            volumeStatusIcon.button.interactable = !value;
        }

        /// <summary>
        /// ミュート設定と、ロック設定を行う
        /// </summary>
        public void LockMuteSaveVolume()
        {
            saveSettingVolume = slider.value;
            // The slider is zeroed while the row is still unlocked, so VolumeUpdate can show 0 and
            // send 0 to SoundManager; locking afterwards freezes that state.
            fillAmount.Value = slider.value = MUTE_VOLUME;
            SetLockStatus(true);
        }

        /// <summary>
        /// 現在の数値を固定しているロックを解除し、数値を元のものに戻す
        /// </summary>
        public void ReturnVolume()
        {
            // Unlocks first so the restored value passes through VolumeUpdate and redraws the row.
            SetLockStatus(false);
            fillAmount.Value = slider.value = saveSettingVolume;

            // サウンドの設定反映
            SoundManager.SetVolume(saveSettingVolume, soundType);
        }

        /// <summary>
        /// デフォルト値にする
        /// </summary>
        public void DefaultVolume()
        {
            // ReturnVolume clears the lock, and then the default level flows through the slider
            // listener into VolumeUpdate and SoundManager.
            ReturnVolume();
            slider.value = Volume.GetDefaultVolume(soundType);
        }

        /// <summary>
        /// サウンドデータのスライダーの数値を取得する
        /// </summary>
        /// <param name="soundType"> サウンドの種類</param>
        /// <returns></returns>
        private float SetVolume(SoundType soundType)
        {
            // Returns the stored level for this type and, for the three known types, also loads
            // the matching remembered pre-mute level; any other type gets the default level and
            // keeps the serialized saveSettingVolume.
            switch (soundType)
            {
                case SoundType.BGM:
                    // ミュート保存している数値を取得する
                    saveSettingVolume = OptionPrefs.volumeData.saveBGM;
                    return OptionPrefs.volumeData.BGM;

                case SoundType.SE:
                    // ミュート保存している数値を取得する
                    saveSettingVolume = OptionPrefs.volumeData.saveSE;
                    return OptionPrefs.volumeData.SE;

                case SoundType.VOICE:
                    // ミュート保存している数値を取得する
                    saveSettingVolume = OptionPrefs.volumeData.saveVoice;
                    return OptionPrefs.volumeData.Voice;

                default:
                    return Volume.GetDefaultVolume(soundType);
            }
        }
    }
}
