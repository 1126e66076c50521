/*
 * Keeps the formation screen's party, hotoke, equipment and seat data and sends the server
 * requests that change them. Initialize has to run first: it sends the party list request and
 * yields until the response handler has saved the party data and the hotoke, equipment and seat
 * data from GameData. The organize, equip and seat methods each have two paths. While the matching
 * tutorial flag is not cleared, they send a tutorial request and mark that step done when it
 * answers. The bulk-equip and remove-all methods block input until their response arrives, then
 * save the updated GameData again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.CommunicationProtocol;

using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Party;
using Brasatia.Protocol.Party.Organize;
using Brasatia.Protocol.Party.Setting;

using CalbeTia.Manager;
using UnityEngine.Events;
using Brasatia.Common.Master;
using UnityEngine;

using Brasatia.Protocol.Equip.Equip;
using Brasatia.Protocol.Seat.Equip;
using Brasatia.Protocol.Equip.Multiequip;
using Brasatia.Protocol.Seat.Castoff;
using Brasatia.Protocol.Equip.Castoff;
using Brasatia.Common;
using static Consts;
using Brasatia.Protocol.Tutorial.Party;
using Brasatia.Protocol.Tutorial.Equip;
using Brasatia.Protocol.Tutorial.Seat;


namespace Brasatia.Formation
{

    /// <summary>
    /// モデル
    /// </summary>
    public class FormationModel : BrasatiaModelBase
    {

        // プロパティ ////////

        /// <summary>
        /// パーティデータ
        /// </summary>
        public ResponseParty PartyData { get; private set; }

        /// <summary>
        /// 初期化されたかどうか
        /// </summary>
        private bool _initialized = false;


        // 公開メソッド ////////

        /// <summary>
        /// 初期化処理（非同期）
        /// </summary>
        /// <returns></returns>
        public IEnumerator Initialize()
        {
            // Resetting the flag here means a repeated call waits for a fresh response instead of
            // returning on the old one.
            _initialized = false;

            // The flag checked below is set only inside ReseivePartyRequest, so the response
            // handler is what ends this coroutine.
            this.SendPartyRequest();

            while (!_initialized)
            {
                // Checks once per frame until the response has been handled.
                yield return null;
            }

            // One extra frame after the data is ready, before the coroutine ends.
            yield return null;
        }

        public void SendPartyRequest()
        {
            // pt一覧取得リクエストの送信
            var request = new RequestParty ();
            // ReseivePartyRequest is the callback and fills PartyData when the response arrives.
            Protocol_Party.Send (request, ReseivePartyRequest, true);
        }

        private void ReseivePartyRequest(ResponseCommon<ResponseParty> res)
        {
            // レスポンスを解析しパーティデータ取得
            this.PartyData = res.data.result;
            // The server's icon list is replaced by every icon_id in the PartyIcon master data, in
            // master order.
            var iconIDs = MasterDataManager.Data.PartyIcon.Select( each => each.icon_id );
            this.PartyData.icon_ids = iconIDs.ToArray();
            // The saves run before the flag is set, so Initialize returns only after the hotoke,
            // party, equipment and seat data have been stored.
            SaveResponseHotoke(GameData.Instance.hotoke);
            SaveResponseParty(res.data.result.party);
            SaveResponsEquip(GameData.Instance.equip);
            SaveResponsSeat(GameData.Instance.seat);
            // Releases the wait loop in Initialize.
            _initialized = true;
        }

        /// <summary>
        /// パーティ編成プロコトル送信処理
        /// </summary>
        /// <param name="party_id">パーティID</param>
        /// <param name="slotID">スロットID</param>
        /// <param name="hotoke_id">御仏ID</param>
        /// <param name="callback">コールバック</param>
        public void SendProtocolPartyOrganize(int party_id, int slotID, int hotoke_id, UnityAction callback)
        {
            // The local party is changed before any request is sent, so the cached data already
            // shows the new slot while the server call is still pending.
            PartyData party = GetPartyData(party_id);
            // A hotoke_id of 0 clears the slot. Any other value places that hotoke in the slot.
            if(hotoke_id != 0)
            {
                GetHotokeData(hotoke_id).IsAssignedAnyParty = true;

            }
            else
            {
                // The current occupant is read here, before SetHotokeID below overwrites the slot.
                // Otherwise the removed hotoke's ID would be lost and it would stay marked as
                // assigned.
                int removeHotokeID = party.GetSlotData(slotID).data.hotoke_id;

                GetHotokeData(removeHotokeID).IsAssignedAnyParty = false;
            }
            // Both branches end up here. Passing 0 writes an empty slot.
            party.SetHotokeID(slotID, hotoke_id);

            // Once the formation tutorial is cleared, only the edited party is sent. Otherwise the
            // remaining slots are filled automatically and sent through the tutorial request.
            if(GameData.CheckClearTutorialFlag(TutorialProgress.FORMATION))
            {
                ///通常処理//
                Protocol_PartyOrganize.Send (party.GetRequestPartyOrganize(),_=>callback(), true);
            }
            else
            {
                ///チュートリアル処理//
                List<HotokeData> changeTargets = GetAllHotokeList().Where(each => each.IsAssignedAnyParty == false).ToList();
                // Index into changeTargets. Each candidate is used at most once.
                int changeHotokeNum = 0;
                // Fills every slot after the edited one, up to slot 6, with the next unassigned
                // hotoke in list order. For example, with slotID 2 and three candidates, slots 3,
                // 4 and 5 are filled and the loop stops.
                for(int Index = slotID+1; Index <= 6; Index ++)
                {
                    party.SetHotokeID(Index, changeTargets[changeHotokeNum].HotokeID);
                    // The candidate is marked as assigned at once, so the local state matches the
                    // slot that was just written.
                    changeTargets[changeHotokeNum].IsAssignedAnyParty = true;
                    changeHotokeNum++;
                    // Stops early when no candidates are left, before the next index would go past
                    // the list.
                    if (changeTargets.Count <= changeHotokeNum)
                    {
                        break;
                    }
                }
                // The slots are taken from the fully filled party, so the tutorial request carries
                // the automatic picks too.
                RequestTutorialParty requestTutorialParty = new RequestTutorialParty
                {
                    flag = 1<<6,
                    slot = party.GetRequestPartyOrganize().slot,
                };
                // The tutorial flag is updated only after the server answers, and before the
                // caller's callback runs.
                Protocol_TutorialParty.Send(requestTutorialParty, _=>
                {
                    GameData.UpdateUserTutorialFlag(TutorialProgress.FORMATION);
                    callback();
                    
                }, true);
                
            }
        }

        /// <summary>
        /// パーティ設定プロコトル送信処理
        /// </summary>
        public void SendProtocolPartySetting(int partyId, string partyName, int selectedSymbolId, UnityAction<ResponseCommon<ResponsePartySetting>> callback)
        {
            // The party's name and icon are sent together in a single request.
            RequestPartySetting request = new RequestPartySetting
            {
                party_id = partyId,
                name = partyName,
                icon = selectedSymbolId,
            };
            Protocol_PartySetting.Send(request, (res) =>
            {
                // is_ngword is converted to bool. Only when it is false does the cached party take
                // the name and icon that the server returned, not the requested ones.
                if (!Convert.ToBoolean(res.data.result.is_ngword))
                {// NG ワード時は更新無し
                    GetPartyData(partyId).data.name = res.data.result.name;
                    GetPartyData(partyId).data.icon = res.data.result.icon;
                }
                // The callback gets the full response in both cases, so the caller can react to a
                // rejected name.
                callback(res);
            }, true);
        }

        /// <summary>
        /// 御装備リクエスト
        /// </summary>
        /// <param name="callback">コールバック</param>
        public void SendProtocolEquipEquip( HotokeData hotokeData, UnityAction callback)
        {
            // On the normal path, hotokeData's equip request is sent. On the tutorial path, only a
            // tutorial flag request is sent and hotokeData is not used.
            if( GameData.CheckClearTutorialFlag(TutorialProgress.EQUIP))
            {

                /// 通常処理 ///
                Protocol_EquipEquip.Send(
                hotokeData.GetRequestEquipEquip(),
                (res) =>
                {
                    // The hotoke data is saved again before UpdatePartyData, and both run before
                    // the callback.
                    SaveResponseHotoke(GameData.Instance.hotoke);
                    UpdatePartyData();
                    callback();
                }, true);
            }
            else
            {
                /// チュートリアル処理///
                RequestTutorialEquip requestTutorialEquip = new RequestTutorialEquip
                {
                    flag = 1<<7
                };
                // Unlike the normal path, this path does not call UpdatePartyData after saving.
                Protocol_TutorialEquip.Send ( requestTutorialEquip, _ =>
                {
                    // Marks the equip tutorial step done locally before saving and calling back.
                    GameData.UpdateUserTutorialFlag(TutorialProgress.EQUIP);
                    SaveResponseHotoke(GameData.Instance.hotoke);
                    callback();
                }, true);
            }

        }

        /// <summary>
        /// 御座装備リクエスト
        /// </summary>
        /// <param name="callback">コールバック</param>
        public void SendProtocolEquipSeat ( HotokeData hotokeData, UnityAction callback)
        {
            // Same split as the equip request: the seat request itself is sent only once the seat
            // tutorial is cleared.
            if(GameData.CheckClearTutorialFlag(TutorialProgress.SEAT))
            {
                /// 通常処理///
                Protocol_SeatEquip.Send ( hotokeData.GetRequestSeatEquip(), (res) =>
                {
                    // Only the hotoke data is saved again. The seat list is left as it is.
                    SaveResponseHotoke(GameData.Instance.hotoke);
                    callback();         
                }, true);
            }
            else
            {
                ///チュートリアル処理///
                RequestTutorialSeat requestTutorialEquip = new RequestTutorialSeat
                {
                    flag = 1<<8
                };
                // Marks the seat tutorial step done locally after the server answers.
                Protocol_TutorialSeat.Send ( requestTutorialEquip, _ =>
                {
                    GameData.UpdateUserTutorialFlag(TutorialProgress.SEAT);
                    SaveResponseHotoke(GameData.Instance.hotoke);
                    callback();
                }, true);
            }
        }

        /// <summary>
        /// まとめて装備リクエスト
        /// </summary>
        /// <param name="callback">コールバック</param>
        public void SendProtocolMultiEquip(List<HotokeData> hotokeList, UnityAction callback)
        {
            // Input stays blocked until the response callback below unblocks it.
            SceneSystemManager.SetInputBlocking(true);
            var info = new RequestEquipMultiequip();
            info.hotoke = new List<RequestEquipMultiequipHotoke>();
            // One entry per hotoke in the list, in list order.
            foreach ( var hotokeData in hotokeList)
            {
                var hotoke = new RequestEquipMultiequipHotoke();
                hotoke.hotoke_id = hotokeData.HotokeID;
                hotoke.equip = new List<RequestEquipMultiequipHotokeSlot>();
                // Every value of EquipSlotID is written, so slots that are empty locally are still
                // sent with whatever serial ID GetEquipSerialID returns for them.
                foreach(HotokeData.EquipSlotID equipSlot in Enum.GetValues(typeof(HotokeData.EquipSlotID)))
                {

                    var slot = new RequestEquipMultiequipHotokeSlot();
                    slot.serial_id = hotokeData.GetEquipSerialID(equipSlot);
                    slot.slot_id = (int) equipSlot;
                    hotoke.equip.Add(slot);
                }


                // Seats are written the same way, one entry per SeatSlotID value.
                hotoke.seat = new List<RequestEquipMultiequipHotokeSlot>();
                foreach(HotokeData.SeatSlotID seatSlot in Enum.GetValues(typeof(HotokeData.SeatSlotID)))
                {
                    var slot = new RequestEquipMultiequipHotokeSlot();
                    slot.serial_id = hotokeData.GetSeatSerialID(seatSlot);
                    slot.slot_id = (int) seatSlot;
                    hotoke.seat.Add(slot);
                }
                info.hotoke.Add(hotoke);
            }
            // Hotoke, equipment and seat data are all saved again before the callback runs.
            Protocol_EquipMultiequip.Send( info, (res) =>
            {
                this.SaveResponseHotoke(GameData.Instance.hotoke);
                SaveResponsEquip(GameData.Instance.equip);
                SaveResponsSeat(GameData.Instance.seat);
                callback();
                // Input is unblocked only after the caller's callback has run.
                SceneSystemManager.SetInputBlocking(false);
            }, true);
        }

        /// <summary>
        /// パーティ一覧からの全解除リクエスト
        /// </summary>
        /// <param name="callback">コールバック</param>
        public void RemoveAllSeat(int partyNo, UnityAction callBack)
        {
            // Removes all seats for the given party; seat and equipment data are both reloaded.
            SceneSystemManager.SetInputBlocking(true);
            // The request holds only the party ID.
            var info = new RequestSeatCastoff();
            info.party_id = partyNo;
            // The response saves hotoke, equipment and seat data, then runs the callback, then
            // unblocks input.
            Protocol_SeatCastoff.Send ( info, res =>
            {
                SaveResponseHotoke(GameData.Instance.hotoke);
                SaveResponsEquip(GameData.Instance.equip);
                SaveResponsSeat(GameData.Instance.seat);
                callBack();
                SceneSystemManager.SetInputBlocking(false);
            }, true);
        }

        /// <summary>
        /// 装備一覧からの全解除リクエスト
        /// </summary>
        /// <param name="callback">コールバック</param>
        public void RemoveAllEquip(int partyNo, UnityAction callBack)
        {
            // Blocks input until the cast-off response has been handled.
            SceneSystemManager.SetInputBlocking(true);
            var info = new RequestEquipCastoff();
            info.party_id = partyNo;
            // Unlike RemoveAllSeat, only hotoke and equipment data are saved again here. Seat data
            // is not.
            Protocol_EquipCastoff.Send ( info, res =>
            {
                SaveResponseHotoke(GameData.Instance.hotoke);
                SaveResponsEquip(GameData.Instance.equip);
                callBack();
                SceneSystemManager.SetInputBlocking(false);
            }, true);
        }
    }
}
