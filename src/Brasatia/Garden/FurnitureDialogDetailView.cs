/*
 * Detail panel that shows a furniture item's description and buy price and, when asked, a lock
 * toggle. SetView fills the panel and records the lock state it started from. The two lock buttons
 * flip isLocked, and the subscription made in Bind keeps only the button for the current state
 * visible. Callers read IsLockStatusChanged afterwards to see whether the toggle moved.
 */
using CalbeTia.MVC;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia.Object;
using System.Collections;
using System.Collections.Generic;
using Brasatia.Garden.Furniture;

namespace Brasatia.Garden
{
    public class FurnitureDialogDetailView : ViewBase
    {
        public Button closeButton;
        public Button lockedButton;
        public Button unlockedButton;
        public Text descriptionText;
        public Text priceText;
        private bool initialLockStatus;
        private bool useLockStatus;
        public ReactiveProperty<bool> isLocked = new ReactiveProperty<bool>();
        /// <summary>
        /// False whenever the toggle is not in use; toggling twice brings it back to false.
        /// </summary>
        public bool IsLockStatusChanged => useLockStatus && (isLocked.Value != initialLockStatus);

        /// <summary>
        /// Call once before use; each call adds another set of subscriptions.
        /// </summary>
        public void Bind()
        {
            // ReactiveProperty emits its current value on subscription, so this runs once at once;
            // it returns early until SetView turns lock status on.
            isLocked.Subscribe(_ =>
            {
                UpdateLockButtonActivity();
            });
            lockedButton.SetPlaySE( CalbeTia.SeId.ID_00002_CANCEL );
            lockedButton.OnClickAsObservable().Subscribe(_ =>
            {
                isLocked.Value = !isLocked.Value;
                
            });
            unlockedButton.SetPlaySE( CalbeTia.SeId.ID_00001_CONFIRM );
            unlockedButton.OnClickAsObservable().Subscribe(_ =>
            {
                isLocked.Value = !isLocked.Value;
            });
        }

        public void SetView(FurnitureData data, bool useLockStatus)
        {
            descriptionText.text = data.description;
            // N0 adds group separators and no decimals, so 12000 shows as 12,000 under an English
            // culture.
            priceText.text = data.buyPrice.ToString("N0");
            this.useLockStatus = useLockStatus;
            if (useLockStatus)
            {
                initialLockStatus = data.isLocked;
                isLocked.Value = data.isLocked;
                // Called directly because ReactiveProperty does not emit when the new value equals
                // the old one, which would leave the buttons from the previous item.
                UpdateLockButtonActivity();
            }
            else
            {
                lockedButton.gameObject.SetActive(false);
                unlockedButton.gameObject.SetActive(false);
            }
        }

        private void UpdateLockButtonActivity()
        {
            if (!useLockStatus)
            {
                return;
            }
            lockedButton.gameObject.SetActive(isLocked.Value);
            unlockedButton.gameObject.SetActive(!isLocked.Value);
        }

        protected override IEnumerator Initialize()
        {
            yield return null;
        }

        /// <summary>
        /// 即時（簡易）言語リソース適用処理.
        /// </summary>
        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {

        }
    }
}
