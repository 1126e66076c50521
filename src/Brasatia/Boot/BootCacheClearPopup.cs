/*
 * A BootPopup for confirming a cache clear: both close buttons call Close, their subscriptions end
 * with this component via AddTo, and confirmButton is left for the creator to wire.
 */
using CalbeTia.Manager;
using UniRx;
using UniRx.Async;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Boot
{
    public class BootCacheClearPopup : BootPopup
    {

        public Button confirmButton;

        public override void Initialize()
        {
            base.Initialize();
            this.onResultDestory = true;
            
            this.closeButton.onClick.AsObservable().Subscribe(_ =>
            {
                this.Close();
            }).AddTo(this);
            
            this.closeSquareButton.onClick.AsObservable().Subscribe(_ =>
            {
                this.Close();
            }).AddTo(this);
        }
    }
}
