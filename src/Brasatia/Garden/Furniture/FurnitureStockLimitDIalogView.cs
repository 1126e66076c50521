/*
 * Shows the stock-limit dialog, whose cancel and inventory buttons both just destroy the dialog's
 * GameObject. The buttons are wired only by SetView, not by Initialize, so SetView must be called
 * after creation; each further call adds another pair of subscriptions.
 */
using System;
using System.Collections.Generic;
using CalbeTia.MVC;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden.Furniture
{
    public class FurnitureStockLimitDialogView : ViewBase
    {
        public Button cancelButton;
        public Button inventoryButton;

        public void SetView() 
        {
            //キャンセル
            cancelButton.OnClickAsObservable().Subscribe(_ =>
            {
                Destroy(this.gameObject);
            });
            //インベントリへ
            inventoryButton.OnClickAsObservable().Subscribe(_ =>
            {
                Destroy(this.gameObject);
            });
        }

        protected override System.Collections.IEnumerator Initialize()
        {
            yield return null;
        }

        protected override System.Collections.IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }

    }
}
