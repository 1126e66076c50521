/*
 * A two-image on/off switch: a click flips the reactive isOn, and a subscription shows either the
 * on image or the off image to match. _isOn is the starting value, copied in by Initialize and, in
 * the editor, by OnValidate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Brasatia.Option
{
    public class SwichToggle : MonoBehaviour
    {
        #region [Assign Components]
        // Buttonコンポーネント
        public Button button;

        // オン時の画像オブジェクト
        [SerializeField]
        private Image onToggleImage;

        // オフ時の画像オブジェクト
        [SerializeField]
        private Image offToggleImage;

        #endregion

        #region [Assgin Values]
        // インスペ用のオンオフ状態
        public bool _isOn = true;

        // 現在のオン・オフ状態を保持するプロパティ
        public ReactiveProperty<bool> isOn = new ReactiveProperty<bool>(true);
        #endregion

        /// <summary>
        /// イベントハンドラーの設定と初期化を行う、インスペで設定した初期値を設定する
        /// </summary>
        public void Initialize()
        {
            // Callers set _isOn before this call to start the switch in a saved state.
            isOn.Value = _isOn;
            
            // ボタンのクリックリスナー設定
            button.onClick.AddListener
            (
                () =>
                {
                    // Listeners that other classes add after Initialize run after this one, so
                    // they see the already flipped value.
                    isOn.Value = isOn.Value ? false : true;
                }
            );

            // SE再生を設定
            button.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);

            // オン・オフの検知
            isOn.Subscribe(isOn => UpdateToggle(isOn));
        }

        // インスペでの値の変更を反映させる
        private void OnValidate()
        {
            isOn.Value = _isOn;
            // Redraws directly because OnValidate can run before Initialize has added the
            // subscription.
            UpdateToggle(isOn.Value);
        }
            
        /// <summary>
        /// 描画状態を変更する
        /// </summary>
        /// <param name="isOn"></param>
        private void UpdateToggle(bool  isOn)
        {
            onToggleImage.gameObject.SetActive(isOn);
            offToggleImage.gameObject.SetActive(!isOn);
        }
    }
}
