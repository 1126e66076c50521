/*
 * Base for sale sub-views that share the parent ShopSaleView's counters. Initialize rebinds the
 * release-all and decide buttons on every call, but runs the subclass's DoInitialize only once,
 * tracked by _isInitialized. ChangeSaleParameter adds or removes one item's price and points from
 * the parent totals, and ResetCountNum zeroes them.
 */
using CalbeTia.Manager;
using CalbeTia.Object;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Shop
{
    public abstract class ShopSaleViewBase : MonoBehaviour
    {
        public GameObject parentView;
        public Button allReleaseButton;
        public Button decideButton;
        public GameObject confirmWindow;
        public bool _isInitialized = false;

        public abstract void DoInitialize();
        public abstract DedicationData getSellData();
        public abstract void ResetSaleList();

        public bool IsAllSelected
        {
            get
            {
                var view = parentView.GetComponent<ShopSaleView>();
                // True once the selection reaches MAX_SELECT, for example 10 of 10.
                return view.selectCount.Value == ShopSaleView.MAX_SELECT;
            }
        }

        /// <summary>
        /// ビューを初期化する
        /// </summary>
        public virtual void Initialize()
        {
            // Removing the listeners first keeps repeated Initialize calls from stacking handlers,
            // so one click opens one confirm window.
            allReleaseButton.onClick.RemoveAllListeners();
            decideButton.onClick.RemoveAllListeners();
            allReleaseButton.onClick.AddListener(() =>
            {
                ResetSaleList();
                ResetCountNum();
            });
            decideButton.onClick.AddListener(() =>
            {
                var sellData = getSellData();

                // A fresh copy of confirmWindow is made for each decide click, given the sell
                // data, and handed to HeaderManager.SetFrontUI.
                var newContent = Instantiate(confirmWindow);
                SaleConfirmWindow window = newContent.GetComponent<SaleConfirmWindow>();
                window.SetTargetData(sellData);
                HeaderManager.SetFrontUI(newContent);
            });

            //イニシャライズ済みのビューならば処理を止める
            if (_isInitialized)
            {
                Debug.Log("already initialized");
                return;
            }

            DoInitialize();
            _isInitialized = true;
        }
        /// <summary>
        /// 選択数とパラメータの情報を変更する
        /// </summary>
        /// <param name="isActive">ボタンの状態でActiveかDesactiveの判定</param>
        /// <param name="price">更新する値段</param>
        /// <param name="exchangePoint">更新する交換ポイント</param>
        public void ChangeSaleParameter(bool isActive, int price, int exchangePoint)
        {
            var view = parentView.GetComponent<ShopSaleView>();
            // Calls must be paired, because each select adds and each deselect subtracts the same
            // price and points. For example, selecting items worth 100 and 250 and then
            // deselecting the first leaves a count of 1 and currency of 250.
            if (isActive)
            {
                view.selectCount.Value++;
                view.getCurrencyNum.Value += price;
                view.getPointNum.Value += exchangePoint;
            }
            else
            {
                view.selectCount.Value--;
                view.getCurrencyNum.Value -= price;
                view.getPointNum.Value -= exchangePoint;
            }
        }

        public void ResetCountNum()
        {
            var view = parentView.GetComponent<ShopSaleView>();
            view.selectCount.Value = 0;
            view.getCurrencyNum.Value = 0;
            view.getPointNum.Value = 0;
        }
    }
}
