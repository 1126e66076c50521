/*
 * Drives the hotoke picker that opens from a party slot. SetUp stores the slot and party, shows
 * the slot's current hotoke, draws the icon list and wires the return button to close the picker.
 * Each icon refresh marks the hotoke already in the party and grays out the one in the selected
 * slot. Picking an icon changes the stored party locally, sends the organize request directly, and
 * closes the picker when the response arrives.
 */
using System.Collections.Generic;
using Brasatia.Protocol.Party.Organize;
using UniRx;
using CalbeTia.CommunicationProtocol;
using UnityEngine;
using Brasatia.Common;

namespace Brasatia.Formation
{
    public class HotokeListViewController : HotokeListViewControllerBase<HotokeListView>
    {
        /// <summary>
        /// 対象スロット
        /// </summary>
        private PartyMemberView targetSlot;
        /// <summary>
        /// The party being edited. The picker changes this object directly before the request is
        /// sent.
        /// </summary>
        private PartyData partyData;
        public FormationModel model;

        /// <summary>
        /// 呼び出し時に必要なデータをセットアップ
        /// </summary>
        /// <param name="hotokeListData">御仏一覧データ</param>
        /// <param name="selectSlot">パーティ中からのどの項目からの呼び出しかを渡す</param>
        /// <param name="partyData">パーティデータ</param>
        public void SetUp (List<HotokeData> hotokeListData, PartyMemberView selectSlot, PartyData partyData)
        {
            // 初期化
            OnCloseList = new Subject<int> ();
            // The slot is stored before SetTargetHotokeMemberView and the icon marks, which both
            // read it.
            this.targetSlot = selectSlot;
            this.partyData = partyData;

            // 選択中の御仏のセッティング
            this.SetTargetHotokeMemberView(this.targetSlot);

            this.UpdateHotokeIcon (hotokeListData);
            // Each call to SetUp adds a listener that closes the picker.
            this.hotokeListView.returnButton.onClick
                .AddListener (() =>
                {
                    this.Close ();
                });

        }

        public override void UpdateHotokeIcon(List<HotokeData> hotokeListData)
        {
            // The base refresh runs first, so the two marks below apply to the icons it leaves in
            // hotokeIconBuffer.
            base.UpdateHotokeIcon(hotokeListData);
            this.MarkInsidePartyIcons();
            this.MarkTargetHotokeIcons();
        }

        private void MarkInsidePartyIcons()
        {
            this.hotokeListView.hotokeIconBuffer.ForEach((each) =>
            {
                // Flags each icon whose hotoke ID appears in any slot of the stored party.
                each.SetInsideParty(this.partyData.ContainsHotokeID(each.hotokeData.data.hotoke_id));
            });
        }
        private void MarkTargetHotokeIcons()
        {
            this.hotokeListView.hotokeIconBuffer.ForEach((each) =>
            {
                // Grays out only the icon matching the hotoke in the selected slot. When the slot
                // is empty, no icon is grayed out.
                each.SetGrayOut(this.targetSlot.hotokeData != null && this.targetSlot.hotokeData.data.hotoke_id == each.hotokeData.data.hotoke_id);
            });
        }
        /// <summary>
        /// 選択している御仏のセッティング
        /// </summary>
        /// <param name="member">パーティメンバービュー</param>
        private void SetTargetHotokeMemberView(PartyMemberView member)
        {
            // The member view is created once under its holder and then reused by every later
            // SetUp.
            if (this.hotokeListView.targetHotokeMemberView == null)
                this.hotokeListView.targetHotokeMemberView = GameObject.Instantiate<PartyMemberView>(this.hotokeListView.partyMemberViewPref, this.hotokeListView.targetHotokeMemberHolder.transform);

            // A filled slot shows its hotoke with all equipment and seats from the model. An empty
            // slot shows the unset state.
            if (member.hotokeData != null)
            {
                this.hotokeListView.targetHotokeMemberView.SetHotokeData(member.hotokeData, this.model.GetAllEquipList(), this.model.GetAllSeatList());
            }
            else
            {
                this.hotokeListView.targetHotokeMemberView.DisplayUnset();
            }
        }

        protected override void SelectIcon(HotokeData hotokeData)
        {
            // The request is sent before the base selection handling runs.
            this.SendPartyOraganizeRequest(hotokeData);
            base.SelectIcon(hotokeData);
        }

        /// <summary>
        /// 御仏一覧アイコンを選択したときにパーティ編成リクエストを送信する
        /// </summary>
        /// <param name="replace">入れ替え対象</param>
        private void SendPartyOraganizeRequest(HotokeData replace)
        {
            // Picking the hotoke that is already in the slot empties the slot. Any other pick puts
            // that hotoke in the slot.
            if(this.partyData.GetSlotData(this.targetSlot.slotID).data.hotoke_id == replace.data.hotoke_id)
            {
                this.partyData.GetSlotData(this.targetSlot.slotID).RemoveHotokeID();
            }
            else
            {
                this.partyData.SetHotokeID(this.targetSlot.slotID, replace.data.hotoke_id);
            }

            // The response handler only closes the picker.
            Protocol_PartyOrganize.Send(this.partyData.GetRequestPartyOrganize(), ResponsePartyOraganizeRequest, true);
        }

        /// <summary>
        /// 御仏一覧アイコンを選択したときのレスポンス
        /// </summary>
        /// <param name="res"></param>
        private void ResponsePartyOraganizeRequest(ResponseCommon<ResponsePartyOrganize> res)
        {
            this.Close();
        }
    }
}
