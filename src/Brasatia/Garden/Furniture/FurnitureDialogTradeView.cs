/*
 * Drives a buy or sell dialog through three stages (trade, confirm and result). Each stage first
 * hides every button through SetDefaultView, then turns back on only the buttons that stage needs.
 * Bind has to run before the dialog is used: it links the plus and minus buttons to the quantity
 * ReactiveProperty and refreshes the price, quantity and total labels whenever price or quantity
 * changes. SetTradeViewMode stores the quantity cap that the plus button enforces.
 * IsEnoughCoinForBuy compares the coin balance with price times quantity.
 */
using System.Collections;
using CalbeTia;
using CalbeTia.MVC;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden.Furniture
{


    public class FurnitureDialogTradeView : ViewBase
    {
        /// <summary>
        /// Chooses which mode name goes into the format strings and whether the buy or the sell
        /// button is shown.
        /// </summary>
        public enum ViewMode
        {
            BUY,
            SELL,
        }


        public Button buyButton;
        public Button confirmButton;
        public Button cancelButton;
        public Button minusButton;
        public Button plusButton;
        public Button sellButton;
        public Text countLabel;
        public Text currencyQuantityText;
        public Text headerText;
        public Text priceLabel;
        public Text priceText;
        public Text totalPriceText;
        public Text tradeQuantityText;
        /// <summary>
        /// Upper bound used by the plus button. Unity does not serialize it, so it stays 0 until
        /// SetTradeViewMode sets it, and at 0 the plus button never raises quantity.
        /// </summary>
        [System.NonSerialized]
        public int tradeQuantityLimit;

        /// <summary>
        /// Mode names that GetModeName returns and that replace {0} in the label and header formats
        /// below.
        /// </summary>
        public const string TEXT_BUY = "購入";
        public const string TEXT_SELL = "売却";
        public const string TEXT_PRICE = "{0}価格";
        public const string TEXT_QUANTITY = "{0}数";
        public const string TEXT_HEADER_TRADE = "以下のアイテムを{0}しますか？";
        public const string TEXT_HEADER_CONFIRM = "以下のアイテムを{0}します\nよろしいですか？";
        public const string TEXT_HEADER_RESULT = "アイテムを{0}しました";

        /// <summary>
        /// Once Bind has subscribed, assigning either Value reruns UpdateView.
        /// </summary>
        public ReactiveProperty<int> quantity = new ReactiveProperty<int>();
        public ReactiveProperty<int> price = new ReactiveProperty<int>();


        private string GetModeName(ViewMode viewMode)
        {
            // Any value other than BUY, including SELL, gives the sell text.
            return viewMode == ViewMode.BUY ? TEXT_BUY : TEXT_SELL;
        }

        /// <summary>
        /// 表示を切り替える
        /// </summary>
        /// <param name="viewMode"></param>
        public void SetTradeViewMode(ViewMode viewMode, int tradeQuantityLimit)
        {
            var modeName = GetModeName(viewMode);

            // Clears every button and relabels price and count first, so the lines below only need
            // to turn on what the trade stage uses.
            SetDefaultView(modeName);

            headerText.text = string.Format(TEXT_HEADER_TRADE, modeName);
            plusButton.gameObject.SetActive(true);
            minusButton.gameObject.SetActive(true);
            SetTradeButton(viewMode);
            cancelButton.gameObject.SetActive(true);

            // Stored last; only the plus button handler reads this cap.
            this.tradeQuantityLimit = tradeQuantityLimit;
        }

        /// <summary>
        /// 表示を切り替える
        /// </summary>
        /// <param name="viewMode"></param>
        public void SetConfirmViewMode(ViewMode viewMode)
        {
            var modeName = GetModeName(viewMode);

            SetDefaultView(modeName);

            headerText.text = string.Format(TEXT_HEADER_CONFIRM, modeName);
            // The confirm stage shows the trade button again but not plus or minus, so the
            // quantity can no longer change here.
            SetTradeButton(viewMode);
            cancelButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// 表示を切り替える
        /// </summary>
        /// <param name="viewMode"></param>
        public void SetResultViewMode(ViewMode viewMode)
        {
            var modeName = GetModeName(viewMode);

            SetDefaultView(modeName);

            headerText.text = string.Format(TEXT_HEADER_RESULT, modeName);
            // The result stage leaves only the confirm button visible; trade, cancel, plus and
            // minus stay hidden from SetDefaultView.
            confirmButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// Shared reset for all three stages: relabels price and count for the mode and hides all
        /// six buttons.
        /// </summary>
        private void SetDefaultView(string modeName)
        {
            priceLabel.text = string.Format(TEXT_PRICE, modeName);
            countLabel.text = string.Format(TEXT_QUANTITY, modeName);

            plusButton.gameObject.SetActive(false);
            minusButton.gameObject.SetActive(false);
            confirmButton.gameObject.SetActive(false);
            cancelButton.gameObject.SetActive(false);
            buyButton.gameObject.SetActive(false);
            sellButton.gameObject.SetActive(false);
        }

        private void SetTradeButton(ViewMode viewMode)
        {
            if (viewMode == ViewMode.BUY)
            {
                buyButton.gameObject.SetActive(true);
            }
            else
            {
                sellButton.gameObject.SetActive(true);
            }
        }

        private void UpdateView()
        {
            this.priceText.text = this.price.ToString();
            this.tradeQuantityText.text = this.quantity.ToString();
            // Total is price times quantity; for example, price 150 and quantity 4 shows 600.
            this.totalPriceText.text = (this.price.Value * this.quantity.Value).ToString();
        }


        public bool IsEnoughCoinForBuy
        {
            // Equal counts as enough; for example, a balance of 600 with price 150 and quantity 4
            // returns true, and 599 returns false.
            get { return Brasatia.Furniture.GetCoinQuantity() >= price.Value * quantity.Value; }
        }


        public void CreateNotEnoughCoinDialog()
        {
            CommonDialog.ShowConfirmDialog(
                    "所持家具銭が足りないため購入できません。",
                    null
                );
        }


        // ------------------------------
        // ViewBase
        // ------------------------------

        public void Bind()
        {
            // ReactiveProperty sends its current value as soon as it is subscribed, so the labels
            // fill the moment Bind runs. Each call to Bind adds another set of subscriptions.
            this.price.Subscribe(_ =>
            {
                UpdateView();
            });

            this.quantity.Subscribe(_ =>
            {
                UpdateView();
            });


            minusButton.SetPlaySE(SeId.ID_00003_SELECT);
            minusButton.OnClickAsObservable().Subscribe(_ =>
            {
                // This button never takes quantity below 1. A quantity of 0 stays 0 because the
                // decrement needs a value above 1.
                if (this.quantity.Value > 1)
                {
                    this.quantity.Value--;
                }
            });

            plusButton.SetPlaySE(SeId.ID_00003_SELECT);
            plusButton.OnClickAsObservable().Subscribe(_ =>
            {
                // Increments only while under the cap; for example, with a limit of 3 the quantity
                // stops at 3.
                if (this.tradeQuantityLimit > this.quantity.Value)
                {
                    this.quantity.Value++;
                }
            });
        }

        /// <summary>開始時の処理</summary>
        protected override IEnumerator Initialize()
        {
            yield return null;
        }

        /// <summary>UIのテキストの更新</summary>
        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        /// <summary>現在使われているリソースの開放</summary>
        protected override void Release()
        {
        }
    }
}
