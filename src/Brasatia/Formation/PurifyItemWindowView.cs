/*
 * Shows one purification item with plus and minus buttons and keeps its chosen amount within a
 * cap. Initialize maps slotID to an item ID, loads the icon, name, summary and owned count, then
 * subscribes to useAmount. Every change refreshes the texts, sets the buttons and runs IsOrganize.
 * IsOrganize clamps the amount and, in the HOO window, locks the SUGI and HINOKI windows found
 * through the shared itemList while HOO is chosen.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

using UnityEngine;
using UnityEngine.UI;
using CalbeTia;
using CalbeTia.MVC;

using UniRx;
using Brasatia.Common;

using Brasatia.Item;

namespace Brasatia.Formation
{
    /// <summary>
    /// 浄化アイテムのViewを管理する
    /// </summary>
    public class PurifyItemWindowView : ViewBase
    {
        /// <summary>
        /// ウィンドウの背景
        /// </summary>
        public Image windowImage;

        /// <summary>
        /// オンの時に表示する画像
        /// </summary>
        [SerializeField]
        Sprite onImage;

        /// <summary>
        /// オフの時に表示する画像
        /// </summary>
        [SerializeField]
        Sprite offImage;

        /// <summary>
        /// アイテムの中身
        /// </summary>
        public GameObject contents;

        /// <summary>
        /// 加算ボタン
        /// </summary>
        public Button plusButton;

        /// <summary>
        /// 減算ボタン
        /// </summary>
        public Button minusButton;

        /// <summary>
        /// 浄化アイテムのアイコン
        /// </summary>
        public PurifyItemIconImage itemIcon;

        /// <summary>
        /// アイテム名のテキスト
        /// </summary>
        public Text itemName;

        /// <summary>
        /// アイテム効果説明のテキスト
        /// </summary>
        public Text itemDescription;

        /// <summary>
        /// 所持数のテキスト
        /// </summary>
        public Text possessionNumText;

        /// <summary>
        /// 使用アイテム数のテキスト
        /// </summary>
        public Text useAmountText;

        /// <summary>
        /// 指定アイテムの現在使用値
        /// </summary>
        public readonly ReactiveProperty<int> useAmount = new ReactiveProperty<int>(0);

        /// <summary>
        /// ItemIDに対するViewの現在ID
        /// </summary>
        [NonSerialized]
        public int thisID;

        /// <summary>
        /// ItemIDに対する現在所持数
        /// </summary>
        [NonSerialized]
        public int itemCount;

        /// <summary>
        /// Viewの列番号
        /// </summary>
        private int _slotID;

        /// <summary>
        /// [private] Viewの列番号
        /// </summary>
        public int slotID { get { return _slotID; } set { _slotID = value; } }

        /// <summary>
        /// 持つ浄化アイテムのリスト
        /// </summary>
        [NonSerialized]
        public List<PurifyItemWindowView> itemList = new List<PurifyItemWindowView>();

        private bool _enabledWindow = true;

        /// <summary>
        /// ウィンドウがtrueならオンの画像、falseならオフの画像になる
        /// </summary>
        public bool enabledWindow
        {
            get { return _enabledWindow; }
            set
            {
                _enabledWindow = value;
                // Setting the property swaps the background sprite, so windowImage must be
                // assigned before the first set.
                windowImage.sprite = _enabledWindow ? onImage : offImage;
            }
        }

        /// <summary>
        /// slotID must be assigned before this runs. Slot 0 gives SUGI and slot 3 gives BYAKUDAN.
        /// </summary>
        protected override IEnumerator Initialize()
        {
            // 浄化アイテム一覧からIDを指定提供する
            thisID = PurifyItemID.GetItemsID[slotID];

            // アイテムの画像
            itemIcon.itemID = thisID;
            itemIcon.Load();

            // アイテム名
            itemName.text = PurifyItemID.ItemName(thisID);

            // アイテム説明
            itemDescription.text = PurifyItemID.ItemSummary(thisID);

            // 所有量を取得
            UpdateCount();

            // 浄化アイテム毎の使用制限
            var max = SelectMaxValue(thisID, itemCount);
            // The plus button is set once here. The subscription below also fires at once with the
            // current value and recomputes it.
            var upperLimit = useAmount.Value >= max;
            SetActivePlusButton(!upperLimit);

            // アイテム使用量のバインド
            useAmount.Subscribe(amount =>
            {
                // The cap is recomputed on each change because UpdateCount may have reloaded
                // itemCount.
                max = SelectMaxValue(thisID, itemCount);
                upperLimit = useAmount.Value >= max;

                // テキストの反映
                possessionNumText.text = itemCount.ToString();
                useAmountText.text = amount.ToString();

                // プラスボタンの上限
                SetActivePlusButton(!upperLimit);
                // Minus is disabled at 0, so the buttons cannot take the amount below zero.
                SetActiveMinusButton(amount > 0);

                // IsOrganize may set useAmount again. A different value re-enters this handler; an
                // equal value does not notify.
                IsOrganize();
            });

            //  ボタン関連の設定
            plusButton.SetPlaySE(SeId.ID_00003_SELECT);
            minusButton.SetPlaySE(SeId.ID_00003_SELECT);
            plusButton.OnClickAsObservable().Subscribe(_ =>
            {
                // Plus is disabled at the cap, so clicks cannot raise the amount past it.
                useAmount.Value++;
            });
            minusButton.OnClickAsObservable().Subscribe(_ =>
            {
                useAmount.Value--;
            });

            yield return null;
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release() { }

        /// <summary>
        /// [public] 所持品数の追従
        /// </summary>
        public void UpdateCount()
        {
            // Yields 0 when the user has no entry for this item.
            itemCount = PurifyItemID.RetrieveItemCount(thisID);
            // Publishes even if the value is already 0 so the subscription always reruns.
            useAmount.SetValueAndForceNotify(0);
        }

        /// <summary>
        /// プラスボタンON/OFF
        /// </summary>
        private void SetActivePlusButton(bool value)
        {
            plusButton.interactable = value;
        }

        /// <summary>
        /// マイナスボタンON/OFF
        /// </summary>
        private void SetActiveMinusButton(bool value)
        {
            //awake時使用注意
            minusButton.interactable = value;
        }

        /// <summary>
        /// 水準器の内容物がダブらないように制限
        /// </summary>
        private void IsOrganize()
        {
            var setMaxVelue = SelectMaxValue(thisID, itemCount);
            var isUpperLimit = this.UpperLimit();

            // Amounts at or above the cap are pinned to the cap. For example, with 3 HOO owned the
            // cap is 1, so any value of 1 or more is held at 1.
            useAmount.Value = isUpperLimit ? setMaxVelue : useAmount.Value;
            SetActivePlusButton(!isUpperLimit);

            // Only the HOO window affects other windows; the other IDs just clamp themselves.
            switch (thisID)
            {
                case PurifyItemID.HOO:
                    // If no HOO is owned, the SUGI and HINOKI windows are left unchanged.
                    if (itemCount == 0) break;
                    // Both lookups search the shared itemList, where SUGI and HINOKI each appear
                    // exactly once.
                    var sugi = itemList.SingleOrDefault(item => item.thisID == PurifyItemID.SUGI);
                    var hinoki = itemList.SingleOrDefault(item => item.thisID == PurifyItemID.HINOKI);
                    // =true: 上限値になる
                    var Sugi = useAmount.Value > 0 ? isUpperLimit : sugi.UpperLimit();
                    // While HOO's amount is positive, the flag equals HOO being at its cap. For
                    // example, with 3 HOO owned and 1 chosen, SUGI is zeroed and its plus button
                    // disabled, so HOO cannot be combined with it. With HOO at 0, the flag falls
                    // back to SUGI's own cap.
                    sugi.useAmount.Value = Sugi ? 0 : sugi.useAmount.Value;
                    sugi.SetActivePlusButton(!Sugi);

                    // The same rule applies to HINOKI.
                    var Hinoki = useAmount.Value > 0 ? isUpperLimit : hinoki.UpperLimit();
                    hinoki.useAmount.Value = Hinoki ? 0 : hinoki.useAmount.Value;
                    hinoki.SetActivePlusButton(!Hinoki);

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 水準器の内容物をIDの値から変える
        /// </summary>
        private int SelectMaxValue(int itemID, int itemCount)
        {
            // Uses the same caps as PurifyItemExtention.SelectMaxValue.
            switch (itemID)
            {
                case PurifyItemID.HOO:
                case PurifyItemID.BYAKUDAN:
                    return itemCount == 0 ? itemCount : 1;
                default:
                    return itemCount;
            }
        }
    }
}
