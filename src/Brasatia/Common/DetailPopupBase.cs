/*
 * Base for detail popups that page through list starting at selectIndex and switch a protected
 * flag on the shown item. Initialize wires the arrow buttons to ChangeIndex and the two marks to
 * the protect and unprotect steps. It then draws the current item through UpdateDetail. Subclasses
 * supply how an item is drawn, how the flag is written into cached data, and how it is sent.
 * Because Initialize ends by calling UpdateDetail, list and selectIndex should be set before it
 * runs.
 */
using System.Collections.Generic;
using CalbeTia;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
    /// <summary>
    /// listをselectIndexから左右ボタンでめくる詳細ポップアップの基底　保護マークのタップで保護・解除する
    /// </summary>
    public abstract class DetailPopupBase<T> : CommonPopup
    {
        [System.NonSerialized]
        public List<T> list = new List<T>();

        [System.NonSerialized]
        public int selectIndex;

        public Button leftButton;
        public Button rightButton;

        // 保護中に表示するマーク（タップで解除の確認）
        public GameObject protectedOn;
        // 未保護で表示するマーク（タップで保護）
        public GameObject protectedOff;

        public override void Initialize()
        {
            base.Initialize();

            leftButton.SetPlaySE(SeId.ID_00003_SELECT);
            leftButton.onClick.AddListener(() => ChangeIndex(-1));
            rightButton.SetPlaySE(SeId.ID_00003_SELECT);
            rightButton.onClick.AddListener(() => ChangeIndex(1));

            // A mark without a Button is display only; tapping protectedOn goes through
            // ShowProtectedConfirmPopup, which a subclass can override to ask first.
            var onButton = protectedOn.GetComponent<Button>();
            if (onButton != null)
            {
                onButton.onClick.AddListener(ShowProtectedConfirmPopup);
            }
            var offButton = protectedOff.GetComponent<Button>();
            if (offButton != null)
            {
                // Protecting needs no confirmation: the mark switches first, then the cached flag
                // is set to 1, then the request is sent.
                offButton.onClick.AddListener(() =>
                {
                    ProtectedOn();
                    SetProtected(1);
                    SendRequestProtected();
                });
            }

            UpdateDetail();
        }

        /// <summary>
        /// Moves within the list, staying at the ends.
        /// </summary>
        void ChangeIndex(int add)
        {
            // Example: with 5 items at index 4, pressing right keeps index 4, and pressing left at
            // index 0 keeps 0.
            selectIndex = Mathf.Clamp(selectIndex + add, 0, list.Count - 1);
            UpdateDetail();
        }

        /// <summary>
        /// list[selectIndex]を表示する
        /// </summary>
        public abstract void UpdateDetail();

        /// <summary>
        /// キャッシュしているユーザーデータに保護フラグを書く
        /// </summary>
        public abstract void SetProtected(int isProtected);

        /// <summary>
        /// 保護フラグの送信
        /// </summary>
        public abstract void SendRequestProtected();

        /// <summary>
        /// 1なら保護中、それ以外は未保護の表示にする
        /// </summary>
        public virtual void SetProtectedMark(int isProtected)
        {
            // Only the value 1 counts as protected; 0 or any other value shows the unprotected
            // mark.
            if (isProtected == 1)
            {
                ProtectedOn();
            }
            else
            {
                ProtectedOff();
            }
        }

        public virtual void ProtectedOn()
        {
            protectedOn.SetActive(true);
            protectedOff.SetActive(false);
        }

        public virtual void ProtectedOff()
        {
            protectedOn.SetActive(false);
            protectedOff.SetActive(true);
        }

        /// <summary>
        /// 保護の解除　確認なしで解除する（確認を出す場合はサブクラスで）
        /// </summary>
        public virtual void ShowProtectedConfirmPopup()
        {
            ProtectedOff();
            SetProtected(0);
            SendRequestProtected();
        }
    }
}
