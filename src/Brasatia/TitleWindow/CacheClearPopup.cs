/*
 * Data-deletion popup built on CommonPopup. SetButton gives the confirm button a confirm sound
 * when playSE is true, and makes both close buttons call Close. AddTo ties these subscriptions to
 * this object's lifetime, and each call to SetButton adds another pair of them.
 */
using CalbeTia;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Brasatia.Common;
using CalbeTia.Object;

namespace Brasatia.TitleWindow
{
    /// <summary>
    /// データ削除のモーダル
    /// </summary>
    public class CacheClearPopup : Brasatia.Common.CommonPopup
    {
        public Button confirmButton;

        public override void Initialize()
        {
            base.Initialize();
        }
        public void SetButton(bool playSE)
        {
            if (playSE)
            {
                confirmButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            }
            onResultDestory = true;
            closeButton.onClick.AsObservable().Subscribe(_ =>
            {
                Close();
            }).AddTo(this);
            closeSquareButton.onClick.AsObservable().Subscribe(_ =>
            {
                Close();
            }).AddTo(this);
        }
    }
}
