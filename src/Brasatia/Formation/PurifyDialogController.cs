/*
 * Drives the purification dialog. Show stores the party number and model, then starts a coroutine
 * that builds the view, fills one member view per party slot and wires every button. The player
 * picks one member in Single mode or switches to Overall mode. The purify button runs a
 * mode-specific precheck that either opens an informational dialog or opens a confirmation popup.
 * Confirming sends a hotoke or party purify request, and the response callback shows a status
 * dialog, refreshes the item windows and fires PurifyAction once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using CalbeTia;
using CalbeTia.Manager;
using UniRx;
using CalbeTia.CommunicationProtocol;
using System;
using System.Linq;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Purify;
using Brasatia.Protocol.Purify.Hotoke;
using Brasatia.Protocol.Purify.Party;
using Brasatia.Item;
using System.Collections.Generic;
using Brasatia.Common;
using System.Collections;
using DarkTonic.MasterAudio;
using CalbeTia.MVC;

namespace Brasatia.Formation
{
    /// <summary>
    /// 清心設定ダイアログを管理する
    /// </summary>
    public class PurifyDialogController : MonoBehaviour
    {
        /// <summary>
        /// ダイアログのビュー
        /// </summary>
        [SerializeField]
        PurifyDialogView view;

        /// <summary>
        /// パーティー番号
        /// </summary>
        int partyNo = 0;

        /// <summary>
        /// 選択したほとけのID
        /// </summary>
        int select_hotoke_id = 0;

        /// <summary>
        /// Model
        /// </summary>
        FormationModel model;

        /// <summary>
        /// ほとけの清心ダイアログのデータ
        /// </summary>
        ShowPurifyDialog dialog;

        /// <summary>
        /// 浄化実行前に表示される確認ダイアログのGameObject
        /// </summary>
        public GameObject purifyConfirmDialogGObjOriginal;

        /// <summary>
        /// ほとけの浄化が実行され、正常に終了していたら呼ばれる処理。
        /// </summary>
        public UnityAction PurifyAction = null;

        /// <summary>
        /// 表示時の呼び出し
        /// </summary>
        /// <param name="partyNo">対象となるパーティ番号</param>
        public void Show(int partyNo, FormationModel model)
        {
            // These are stored before the coroutine starts because Initialize, the prechecks and
            // the party request all read partyNo and model later.
            this.partyNo = partyNo;
            this.model = model;
            StartCoroutine(Initialize());
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        private IEnumerator Initialize()
        {
            // Input stays blocked until every button is wired at the end of this coroutine, so no
            // click can arrive before its subscription exists.
            SceneSystemManager.SetInputBlocking(true);
            // Every informational dialog goes through this object, so it must exist before any
            // precheck or response callback runs.
            dialog = new ShowPurifyDialog(null);

            // Viewを初期化する
            yield return StartCoroutine(view.DoInitialize());

            // パーティメンバービューを初期化する
            var purifyMemberCount = view.purifyMemberViews.Count;
            // Member view index i maps to party slot i + 1 because slots are 1-based.
            for (var i = 0; i < purifyMemberCount; i++)
            {
                var hotokeSlotData = model.GetPartyData(partyNo).GetSlotData(i + 1).data;
                // A hotoke_id of 0 marks an empty slot. Its data object is hidden and no click
                // handler is attached, so that view can never be selected by a click.
                if (hotokeSlotData.hotoke_id == 0)
                {
                    view.purifyMemberViews[i].hotokeDataObject.SetActive(false);
                    view.purifyMemberViews[i].UpdateActiveWindow();
                    continue;
                }

                var hotokeID = hotokeSlotData.hotoke_id;

                // leader_slot is a 1-based slot number, so it is compared against i + 1.
                var isLeader = model.GetPartyData(partyNo).data.leader_slot == i + 1;
                view.purifyMemberViews[i].partyLeaderIcon.gameObject.SetActive(isLeader);
                view.purifyMemberViews[i].SetHotokeIcon(hotokeID);
                // Clicks select a member only in Single mode; in Overall mode they are ignored.
                // hotokeID is a fresh local on each iteration, so each handler selects its own
                // member.
                view.purifyMemberViews[i].onClick.Subscribe(_ =>
                {
                    if (view.purifyMode == PurifyDialogView.PurifyMode.Single)
                    {
                        CalbeTia.SoundConfigure.Play(SeId.ID_00003_SELECT);
                        select_hotoke_id = hotokeID;
                        SetSelectFrame(select_hotoke_id);
                    }
                });
                view.purifyMemberViews[i].Refresh(hotokeID);
            }

            // 清心ボタンを設定する
            view.purifyButton.SetPlaySE(SeId.ID_00001_CONFIRM);

            // 部隊全員／単体それぞれの切りかえボタン
            view.entireSingleButton.SetPlaySE(SeId.ID_00003_SELECT);
            view.entirePartyButton.SetPlaySE(SeId.ID_00003_SELECT);

            // ショップボタンを設定する
            view.shopButton.SetPlaySE(SeId.ID_00001_CONFIRM);

            view.purifyButton.OnClickAsObservable().Subscribe(_ =>
            {
                PlayPurify();
            });

            view.entirePartyButton.OnClickAsObservable().Subscribe(_ => { SwitchPurifyMode(PurifyDialogView.PurifyMode.Overall); });

            view.entireSingleButton.OnClickAsObservable().Subscribe(_ => { SwitchPurifyMode(PurifyDialogView.PurifyMode.Single); });

            // 閉じるボタンを設定する
            view.closeButton.OnClickAsObservable().Subscribe(_ =>
            {
                Hide();
            });

            // キャンセルボタンを設定する
            view.cancelButton.OnClickAsObservable().Subscribe(_ =>
            {
                Hide();
            });

            // 浄化お呪い屋ボタンを設定する
            view.shopButton.OnClickAsObservable().Subscribe(_ =>
            {
                ChengeShop();
            });

            // 描画を行う
            view.canvas.enabled = true;

            SceneSystemManager.SetInputBlocking(false);
        }

        /// <summary>
        /// Sets the mode and redraws the selection frames. In Single mode only the view whose
        /// non-zero hotokeID equals select_hotoke_id is framed; in Overall mode every view with a
        /// non-zero hotokeID is framed. For example, with select_hotoke_id 0, switching to Single
        /// frames nothing. The view then updates the mode buttons and item windows.
        /// </summary>
        public void SwitchPurifyMode(PurifyDialogView.PurifyMode switchMode)
        {
            view.purifyMode = switchMode;

            var purifyMemberCount = view.purifyMemberViews.Count;
            var isSelect = false;

            for (int i = 0; i < purifyMemberCount; i++)
            {
                switch (view.purifyMode)
                {
                    case PurifyDialogView.PurifyMode.Single:
                        // select_hotoke_id is not cleared by a mode switch, so going to Overall
                        // and back to Single reframes the member picked earlier.
                        isSelect = select_hotoke_id == view.purifyMemberViews[i].hotokeID && view.purifyMemberViews[i].hotokeID != 0;
                        break;
                    case PurifyDialogView.PurifyMode.Overall:
                        isSelect = view.purifyMemberViews[i].hotokeID != 0;
                        break;
                }
                view.purifyMemberViews[i].SelectMemberView(isSelect);
            }
            view.ModeButtonUpdate();
            view.SetUpdateItemWindow();
        }

        /// <summary>
        /// Frames the views that show the given hotoke and unframes all others; the Single-mode
        /// click handler uses this.
        /// </summary>
        private void SetSelectFrame(int hotokeID)
        {
            var memberCount = view.purifyMemberViews.Count;
            for (int i = 0; i < memberCount; i++)
            {
                view.purifyMemberViews[i].SelectMemberView(view.purifyMemberViews[i].hotokeID == hotokeID);
            }
        }

        /// <summary>
        /// 非表示時の呼び出し
        /// </summary>
        public void Hide()
        {
            CalbeTia.SoundConfigure.Play(SeId.ID_00002_CANCEL);
            // Destroying this GameObject also destroys any open confirmation popup, because popups
            // are parented under it.
            Destroy(gameObject);
        }

        /// <summary>
        /// 浄化モードにより、浄化処理を切り替える
        /// </summary>
        public void PlayPurify()
        {
            switch (view.purifyMode)
            {
                case PurifyDialogView.PurifyMode.Single:
                    SinglePurifyCace();
                    break;
                case PurifyDialogView.PurifyMode.Overall:
                    OverallPurifyCace();
                    break;
            }
        }

        /// <summary>
        /// 単体を浄化
        /// </summary>
        private void SinglePurifyCace()
        {
            // 0 means nothing is selected. The hotoke is looked up only when an ID is set, so
            // hotoke is null exactly when the first branch is taken.
            bool isSelect = select_hotoke_id != 0;
            UserHotoke hotoke = isSelect ? HotokeData.GetUserHotoke(select_hotoke_id) : null;

            // True only when all three single windows have an amount of 0; any non-zero amount
            // counts as a chosen item.
            bool isNotUseItems = view.singleItemWindows.All(valueChecker => valueChecker.useAmount.Value == 0);
            // The checks run in order (selection, item amount, then pollution), so only the first
            // failing condition is reported.
            if (!isSelect)
            {
                /// ほとけを選択していない場合のダイアログ
                dialog.ShowNotSelectHotokeDialog();
            }
            else if (isNotUseItems)
            {
                /// 浄化アイテムの使用個数を選択していない場合のダイアログ
                dialog.ShowNotSelectPurifyItemDialog();
            }
            else
            {
                // The confirmation is offered only when the selected hotoke's pollution differs
                // from pollution_max.
                if (hotoke.pollution == hotoke.pollution_max)
                {
                    /// 清心力が最大の場合のダイアログ
                    dialog.ShowPollutionMaxDialog();
                }
                else
                {
                    ShowOncePurifyConfirmDialog(ExecutePurify);
                }
            }
        }

        /// <summary>
        /// 全体を浄化
        /// </summary>
        private void OverallPurifyCace()
        {
            // Holds one flag per occupied slot, true when that hotoke's pollution has reached or
            // passed pollution_max.
            var isAllMaxPollution = new List<bool>();
            var partyData = model.GetPartyData(partyNo);

            var partyCount = partyData.partySlotDataList.Count;
            for (int i = 0; i < partyCount; i++)
            {
                var hotokeID = partyData.partySlotDataList[i].data.hotoke_id;

                // Empty slots add no flag.
                if (hotokeID == 0) continue;

                var hotoke = HotokeData.GetUserHotoke(hotokeID);

                isAllMaxPollution.Add(hotoke.pollution >= hotoke.pollution_max);
            }

            // Enumerable.All returns true on an empty list. A party with no members therefore
            // counts as fully purified and, once items pass the checks below, gets the max dialog.
            var isAllOverPollutionMax = isAllMaxPollution.All(maxFlag => true == maxFlag);

            // The Overall prechecks run in order: no item owned, no amount chosen, then every
            // member already at maximum.
            if (view.overallItemWindow.itemCount == 0)
            {
                /// 所持品が無い場合のダイアログ
                dialog.ShowNotHavePurifyItemDialog();
            }
            else if (view.overallItemWindow.useAmount.Value == 0)
            {
                /// 浄化アイテムの使用個数を選択していない場合のダイアログ
                dialog.ShowNotSelectPurifyItemDialog();
            }
            else
            {
                if (isAllOverPollutionMax)
                {
                    /// 清心力が最大の場合のダイアログ
                    dialog.ShowPollutionMaxDialog();
                }
                else
                {
                    ShowAllPurifyConfirmDialog(ExecutePurify);
                }
            }
        }

        /// <summary>
        /// シーンを浄化お呪い屋に切り替え
        /// </summary>
        private void ChengeShop()
        {
            Hide();
            // Hide runs first, so the cancel sound plays and this dialog is destroyed before the
            // scene change is requested.
            SceneSystemManager.ChangeScene(SceneID.SHOP);
        }

        /// <summary>
        /// 清心を実執行する
        /// </summary>
        private void ExecutePurify()
        {
            // Branches on the mode that is current when the confirm button is pressed.
            switch (view.purifyMode)
            {
                case PurifyDialogView.PurifyMode.Single:
                    /// 単体の清心ダイアログ起動後の浄化処理
                    RequestPurifyHotoke request = new RequestPurifyHotoke();
                    request.hotoke_id = select_hotoke_id;
                    // Amounts are read by index from the single windows. Their order follows
                    // PurifyItemID.GetItemsID: SUGI at 0, HINOKI at 1, HOO at 2.
                    request.sugi = view.singleItemWindows[PurifyItemID.SugiIndex].useAmount.Value;
                    request.hinoki = view.singleItemWindows[PurifyItemID.HinokiIndex].useAmount.Value;
                    request.hoo = view.singleItemWindows[PurifyItemID.HooIndex].useAmount.Value;

                    // Input stays blocked until the response callback runs, so no second request
                    // can be started meanwhile.
                    SceneSystemManager.SetInputBlocking(true);
                    Protocol_PurifyHotoke.Send(request, (response) =>
                    {
                        SceneSystemManager.SetInputBlocking(false);

                        // Each UpdateCount re-reads the owned count and resets the window's amount
                        // to 0, so another purification needs a fresh selection.
                        DoneShowDialog(response.status);
                        view.singleItemWindows[PurifyItemID.SugiIndex].UpdateCount();
                        view.singleItemWindows[PurifyItemID.HinokiIndex].UpdateCount();
                        view.singleItemWindows[PurifyItemID.HooIndex].UpdateCount();

                        // PurifyAction runs after the first response, whatever its status. It is
                        // then cleared, so later purifications in this dialog do not call it
                        // again.
                        if(PurifyAction != null)
                        {
                            PurifyAction();
                            PurifyAction = null;
                        }
                    });
                    break;
                case PurifyDialogView.PurifyMode.Overall:
                    /// 全体の清心ダイアログ起動後の浄化処理
                    RequestPurifyParty RequestPurifyParty = new RequestPurifyParty();
                    // The party request carries only the party number.
                    RequestPurifyParty.party_id = partyNo;

                    SceneSystemManager.SetInputBlocking(true);
                    Protocol_PurifyParty.Send(RequestPurifyParty, (response) =>
                    {
                        SceneSystemManager.SetInputBlocking(false);

                        DoneShowDialog(response.status);
                        view.overallItemWindow.UpdateCount();

                        if (PurifyAction != null)
                        {
                            PurifyAction();
                            PurifyAction = null;
                        }
                    });
                    break;
            }
        }

        /// <summary>
        /// Maps a response status to a dialog: 1 shows completion, 7 reuses the pollution-max
        /// dialog, and any other value goes to the error dialog.
        /// </summary>
        private void DoneShowDialog(int status)
        {
            if (status == 1)
            {
                /// 浄化完了のダイアログ
                dialog.ShowPurifyComplete();
            }
            else if (status == 7)
            {
                dialog.ShowPollutionMaxDialog();
            }
            else
            {
                dialog.ShowErrorDialog(status);
            }
        }

        /// <summary>
        /// 清心前に開かれる確認ダイアログ
        /// </summary>
        /// <param name="executePurifyAction">確認ダイアログ起動後に実行される浄化メソッド</param>
        /// <param name="purifyDescriptionText">確認ダイアログに表示されるテキスト</param>
        private void ShowPurifyConfirmDialog(UnityAction executePurifyAction, string purifyDescriptionText)
        {
            // A fresh copy of the popup template is made for each confirmation; the template
            // itself is never shown.
            var purifyConfirmGObj = Instantiate(purifyConfirmDialogGObjOriginal);
            // The copy is parented under this dialog so Hide also removes it. SetParent keeps the
            // world position, which InitRectTransformStretch then resets.
            purifyConfirmGObj.gameObject.transform.SetParent(gameObject.transform);

            var purifyConfirmDialog = purifyConfirmGObj.GetComponent<PurifyConfirmDialog>();
            purifyConfirmDialog.Initialize();
            InitRectTransformStretch(purifyConfirmGObj.GetComponent<RectTransform>());
            purifyConfirmDialog.descriptionText.text = purifyDescriptionText;

            // 閉じるボタンを押したら
            UnityAction closeAction = () =>
            {
                // Close, the outside area and confirm all end here, so the popup is destroyed the
                // same way in every case.
                Destroy(purifyConfirmGObj.gameObject);
            };
            purifyConfirmDialog.closeButton.onClick.AsObservable().Subscribe((_) =>
            {
                closeAction();
            });

            // 画面外の閉じるボタンを押したら閉じる
            purifyConfirmDialog.closeSquareButton.onClick.AsObservable().Subscribe((_) =>
            {
                closeAction();
            });

            // 実行するボタンを押したら実行し、その後閉じる
            purifyConfirmDialog.confrimButton.onClick.AsObservable().Subscribe((_) =>
            {
                // The purify action is invoked before the popup is destroyed.
                executePurifyAction();
                closeAction();
            });
        }

        /// <summary>
        /// 単体浄化ダイアログ
        /// </summary>
        /// <param name="executePurifyAction">確認ダイアログ起動後の浄化メソッドを引数に与える</param>
        public void ShowOncePurifyConfirmDialog(UnityAction executePurifyAction)
        {
            var consumable = PurifyItemID.PurifyItemMaster;
            // Items flagged IS_ALL count as 0. BYAKUDAN is flagged IS_ALL, so singleItemWindows is
            // never indexed with Byakudan (3), which lies past the three single windows.
            var useByakudan = consumable[ItemID.ID_01_BYAKUDAN].IS_ALL ? 0 : view.singleItemWindows[PurifyItemID.Byakudan].useAmount.Value;
            var useHoo = consumable[ItemID.ID_02_HOO].IS_ALL ? 0 : view.singleItemWindows[PurifyItemID.HooIndex].useAmount.Value;
            var useHinoki = consumable[ItemID.ID_03_HINOKI].IS_ALL ? 0 : view.singleItemWindows[PurifyItemID.HinokiIndex].useAmount.Value;
            var useSugi = consumable[ItemID.ID_04_SUGI].IS_ALL ? 0 : view.singleItemWindows[PurifyItemID.SugiIndex].useAmount.Value;

            string equalPollution;
            // This is reached only after SinglePurifyCace has confirmed that a hotoke is selected.
            var getHotokeName = HotokeData.GetMasterData(select_hotoke_id).name;

            // Any used item flagged IS_COMPLETE_PURIFY switches the message to full recovery. With
            // the master table, choosing one HOO does this.
            var isAllPurify = (useByakudan > 0 && consumable[ItemID.ID_01_BYAKUDAN].IS_COMPLETE_PURIFY) || (useHoo > 0 && consumable[ItemID.ID_02_HOO].IS_COMPLETE_PURIFY) || (useHinoki > 0 && consumable[ItemID.ID_03_HINOKI].IS_COMPLETE_PURIFY) || (useSugi > 0 && consumable[ItemID.ID_04_SUGI].IS_COMPLETE_PURIFY);

            if (isAllPurify)
            {
                // 浄化灸 全回復
                equalPollution = "浄化灸を使い、" + getHotokeName + " の清心力を全回復します。\nよろしいですか？";
            }
            else
            {
                // 値に対応した浄化灸置き換えする
                var pollution = consumable[ItemID.ID_04_SUGI].PURIFY_VALLUE * useSugi + consumable[ItemID.ID_03_HINOKI].PURIFY_VALLUE * useHinoki + consumable[ItemID.ID_02_HOO].PURIFY_VALLUE * useHoo + consumable[ItemID.ID_01_BYAKUDAN].PURIFY_VALLUE * useByakudan;
                // The amount is the sum of PURIFY_VALLUE times the amount used. For example, 2
                // SUGI and 1 HINOKI give 10*2 + 50*1 = 70.
                equalPollution = "浄化灸を使い、" + getHotokeName + " の清心力を " + pollution + " 回復します。\nよろしいですか？";
            }

            ShowPurifyConfirmDialog(executePurifyAction, equalPollution);
        }

        /// <summary>
        /// 全体浄化のダイアログ
        /// </summary>
        /// <param name="executePurifyAction">確認ダイアログ起動後の浄化メソッドを引数に与える</param>
        public void ShowAllPurifyConfirmDialog(UnityAction executePurifyAction)
        {
            // The Overall message is fixed and does not depend on the amount chosen in the overall
            // window.
            var paramPurifyConfiigtext = "浄化灸を使い、部隊全員の清心力を全回復します。" + "\n" + "よろしいですか？";

            ShowPurifyConfirmDialog(executePurifyAction, paramPurifyConfiigtext);
        }

        /// <summary>
        /// Fits the popup to its new parent by setting offsetMin to zero, offsetMax to (1,1), scale
        /// to one and local position to zero. This undoes the scale and offset picked up from the
        /// world-position-preserving SetParent.
        /// </summary>
        private void InitRectTransformStretch(RectTransform rectTransform)
        {
            rectTransform.offsetMax = Vector2.one;
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.localScale = Vector3.one;
            rectTransform.localPosition = Vector3.zero;
        }
    }
}
