/*
 * Edits a party's slot assignments in place and builds an organize request from them. Each
 * PartySlotData wraps a UserPartySlot object from the party's slot list, so edits made through the
 * wrappers change data.slot and the request built from it. A hotoke_id of 0 marks an empty slot.
 */
using System.Linq;
using System.Collections.Generic;
using Brasatia.Protocol.Party.Organize;
using Brasatia.Protocol.DataFormat.UserData;

namespace Brasatia
{
    public class PartyData
    {
        public class PartySlotData
        {
            public PartySlotData(UserPartySlot value)
            {
                data = value;
            }
            public UserPartySlot data { get; private set; }

            public void RemoveHotokeID()
            {
                data.hotoke_id = 0;
            }
            public void ChangeHotokeID(int id)
            {
                data.hotoke_id = id;
            }
            public bool isFree()
            {
                return data.hotoke_id == 0;
            }
        }

        public List<PartySlotData> partySlotDataList { get; private set; }
        public UserParty data { get; private set; }


        public PartyData(UserParty value = null)
        {
            if (value != null)
            {
                SetData(value);
            }
        }

        public void SetData(UserParty value)
        {
            data = value;
            // An icon of 0 falls back to the party_id; for example, party 3 with icon 0 gets icon
            // 3. This writes into the object that was passed in.
            if (data.icon == 0)
            {
                data.icon = data.party_id;
            }
            SetPartySlotData(data.slot);
        }

        private void SetPartySlotData(List<UserPartySlot> slot)
        {
            // The list is rebuilt on every SetData, so wrappers from a previously set party are
            // discarded.
            partySlotDataList = new List<PartySlotData>();
            for (int i = 0; i < slot.Count; i++)
            {
                partySlotDataList.Add(new PartySlotData(slot[i]));
            }
        }

        public PartySlotData GetSlotData(int slotID)
        {
            // First throws if no slot has this id.
            return partySlotDataList.First(each => each.data.slot_id == slotID);
        }

        public void ChangeLeaderSlot(int leaderSlotNo)
        {
            data.leader_slot = leaderSlotNo;
        }

        public bool ContainsHotokeID(int id)
        {
            // 0 means an empty slot, so it is never reported as contained, even when free slots
            // exist.
            if (id == 0) return false;
            return partySlotDataList.Any(each => each.data.hotoke_id == id);
        }

        public PartySlotData GetSlotDataFromHotokeID(int id)
        {
            return partySlotDataList.Where(each => each.data.hotoke_id == id).First();
        }

        public RequestPartyOrganize GetRequestPartyOrganize()
        {
             return new RequestPartyOrganize
            {
                party_id = data.party_id,
                slot = partySlotDataList.Select(each => each.data).ToList()
            };
        }

        /// <summary>
        /// Keeps each hotoke in at most one slot. If hotokeID already sits in another slot, that
        /// slot takes the target slot's previous occupant, or becomes free if the target was free.
        /// For example, with A in slot 1 and B in slot 2, SetHotokeID(2, A) leaves B in slot 1 and
        /// A in slot 2. Passing 0 clears the slot.
        /// </summary>
        public void SetHotokeID(int slotID, int hotokeID)
        {
            var targetSlotData = GetSlotData(slotID);

            if (ContainsHotokeID(hotokeID)) //対象の神仏がパーティーに編成されていている
            {
                var containsSlotData = GetSlotDataFromHotokeID(hotokeID);
                if (targetSlotData.isFree()) //交換対象の神仏がフリースロットである
                {
                    containsSlotData.RemoveHotokeID();
                }
                else
                {
                    containsSlotData.ChangeHotokeID(targetSlotData.data.hotoke_id);
                }
            }
            targetSlotData.ChangeHotokeID(hotokeID);
        }
    }
}
