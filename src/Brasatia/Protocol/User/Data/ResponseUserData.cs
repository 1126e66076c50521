/*
 * Full user data reply as twelve lists, one per kind: hotokes, equips, seats, parties, mandala
 * status, enhance materials, mailbox, consumables, furniture, currency, bills and mission rewards.
 * Element types come from the UserData and MandalaData formats.
 */
using System;
using System.Collections.Generic;
using Brasatia.Protocol.DataFormat.Common;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.DataFormat.MandalaData;

namespace Brasatia.Protocol.User.Data
{
    [Serializable]
    public partial class ResponseUserData
    {
		public List<UserHotoke> hotokes;
		public List<UserEquip> equips;
		public List<UserSeat> seats;
		public List<UserParty> parties;
		public List<MandalaStatus> mandala;
		public List<UserEnhanceMaterial> enhance_materials;
		public List<UserMailbox> mailbox;
		public List<UserConsumable> consumables;
		public List<UserFurniture> furniture;
		public List<UserCurrency> currency;
		public List<UserBill> bills;
		public List<UserMissionReward> mission_rewards;
    }
}
