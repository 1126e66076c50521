/*
 * Popup for renaming a party and choosing its symbol. SetSymbolIds has to be called before
 * Initialize, because Initialize reads the party ID to prefill the name field and sorts the given
 * symbol IDs before laying them out. Symbols are split into horizontal rows using the serialized
 * per-category counts. Tapping a symbol makes it the selected one and refreshes the check marks.
 * Both the internal setting button and Confrim send the name and the selected symbol while input
 * is blocked. The response either shows a rejected-word dialog and keeps the popup open, or closes
 * and destroys it.
 */
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.Manager;
using CalbeTia.Object;
using Brasatia.Common;
using Brasatia.Protocol.Party.Setting;
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Brasatia.Formation
{
    /// <summary>
    /// 編成一覧の編成名変更ポップアップ.
    /// </summary>
    public class PartyNameChangePopup : CommonPopup
    {
        public FormationModel model;

        public PartySymbol partySymbolPref;
        public GameObject horizontalCategoryRect;
        public GameObject partySymbolHolder;
        public Button nameChangeButton;
        public WebGLNativeInputField inputPartyNameField;
        public Button internalSettingButton;

        private System.Collections.Generic.List<PartySymbol> partySymbolBuffer;

        private int partyId;

        private int selectedSymbolId;

        private int[] symbolIds;

        // シンボル一覧
        private System.Collections.Generic.List<GameObject> categoryList;

        // カテゴリごとのシンボル数をいれる, 最初の数がカテゴリごとの一個めのインデックスとみなす
        [SerializeField]
        private System.Collections.Generic.List<int> categoryNumbers;

        // 現在のカテゴリごとの基準となるインデックス
        private System.Collections.Generic.List<int> cumulativeNumber;

        private CommonPopup nGWordPopup;

        /// <summary>
        /// 正しくない名前が入力された場合の表示.
        /// </summary>
        private const string ErrorMessageNgWord = "名前に使用できない文言が含まれています。";

        public void SetSymbolIds(int partyIdValue, int symbolIdValue, int[] symbolIdsValue)
        {
            this.partyId = partyIdValue;
            this.selectedSymbolId = symbolIdValue;
            this.symbolIds = symbolIdsValue;
        }

        public override void Initialize()
        {
            base.Initialize();

            CategoryInit();

            this.inputPartyNameField.text = model.GetPartyData(this.partyId).data.name;

            partySymbolBuffer = new System.Collections.Generic.List<PartySymbol>();
            categoryList = new System.Collections.Generic.List<GameObject>();
            

            // Sorted ascending so the row assignment below follows symbol ID order.
            symbolIds = Enumerable.OrderBy(symbolIds, id => id).ToArray();

            var total = cumulativeNumber.Count;

            // Creates one row object per category, under partySymbolHolder.
            for (int i = 0; i < total; i++)
            {
                var symbolGroup = Object.Instantiate(horizontalCategoryRect, partySymbolHolder.transform);
                categoryList.Add(symbolGroup);
            }

            int currentCategoryArrayIndex = 0;
            int symbolCount = symbolIds.Length;
            Debug.Log("symbolIds.Length = " + symbolCount);

            for (int i = 0; i < symbolCount; i++)
            {
                // Moves to the next row once the symbol index reaches the current row's running
                // total. With totals [4, 7, 12], indices 0 to 3 go to row 0, 4 to 6 go to row 1,
                // and 7 onward go to row 2. Any symbols past the last total stay in the last row.
                if (!CurrentCategoryIndex(i, currentCategoryArrayIndex) && currentCategoryArrayIndex < total - 1)
                {
                    currentCategoryArrayIndex++;
                }

                var p = Object.Instantiate(this.partySymbolPref, categoryList[currentCategoryArrayIndex].transform);
                partySymbolBuffer.Add(p);
                p.SetSymbolID(symbolIds[i]);
                // p is declared inside the loop, so each listener selects its own symbol.
                p.checkCircle.onClick.AddListener(() => SelectSymbol(p));

                Debug.Log("partySymbol = " + p.name);
            }

            UpdatePartySymbol();

            nameChangeButton.onClick.AddListener(FourcusInputPartyNameField);
                
            // Sends the entered name with the selected symbol ID.
            internalSettingButton.OnClickAsObservable().Subscribe(_ =>
            {
                // Input stays blocked until ReceiveProtocolPartySetting handles the response.
                SceneSystemManager.SetInputBlocking(true);
                model.SendProtocolPartySetting(this.partyId, this.inputPartyNameField.text, this.selectedSymbolId, ReceiveProtocolPartySetting);
            });
        }


        /// <summary>
        /// Turns the per-category counts into running totals, e.g. [4, 3, 5] becomes [4, 7, 12];
        /// each total is the first symbol index of the next category.
        /// </summary>
        void CategoryInit()
        {
            cumulativeNumber = new System.Collections.Generic.List<int>();

            var categoryCount = categoryNumbers.Count;

            Debug.Log("categoryNumbers.Count = " + categoryCount);

            var cumulative = 0;
            for (int i = 0; i < categoryCount; i++)
            {
                cumulative += categoryNumbers[i];
                cumulativeNumber.Add(cumulative);
            }
        }


        /// <summary>
        /// True while the symbol index is still below the running total of the given category,
        /// meaning the symbol belongs in that row or an earlier one.
        /// </summary>
        bool CurrentCategoryIndex(int currentSymbolIdx, int categoryIdx = 0)
        {
            var currentCategoryIdx = cumulativeNumber[categoryIdx];

            return currentCategoryIdx > currentSymbolIdx ? true : false;
        }

        /// <summary>
        /// シンボル選択.
        /// </summary>
        /// <param name="partySymbol">タップされたシンボル.</param>
        private void SelectSymbol(PartySymbol partySymbol)
        {
            selectedSymbolId = partySymbol.SymbolID;
            UpdatePartySymbol();
        }

        /// <summary>
        /// 入力フィールドタップ時のフォーカスボタン.
        /// </summary>
        private void FourcusInputPartyNameField()
        {
            this.inputPartyNameField.ActivateInputField();
        }

        protected override void Confrim()
        {
            SceneSystemManager.SetInputBlocking(true);
            model.SendProtocolPartySetting(partyId, this.inputPartyNameField.text, this.selectedSymbolId, ReceiveProtocolPartySetting);
        }

        private void ReceiveProtocolPartySetting(ResponseCommon<ResponsePartySetting> res)
        {

            // Input is released before either outcome, so the dialog and the popup can both be
            // used again.
            SceneSystemManager.SetInputBlocking(false);
            // The popup stays open when the name was rejected, and a dialog is shown.
            if (Convert.ToBoolean(res.data.result.is_ngword))
            {
                CommonDialog.ShowConfirmDialog(ErrorMessageNgWord);
                return;
            }
            
            Close();
        }

        protected override void Close()
        {
            base.Close();

            // Destroys the popup's own GameObject after the base close, so a fresh instance is
            // needed the next time the popup is shown.
            Destroy(this.gameObject);
        }

        private void UpdatePartySymbol()
        {
            // Only the symbol whose ID matches the selection gets CircleCheck(true), which hides
            // its toggle image and disables its button; all others get false.
            partySymbolBuffer.ForEach(p => p.CircleCheck(p.SymbolID == this.selectedSymbolId));
        }
    }
}
