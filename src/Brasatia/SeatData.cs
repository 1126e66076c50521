/*
 * Wraps one owned seat: the server's UserSeat row plus its SeatMaster, looked up by seat_id on
 * first need and kept until SetData replaces the row. Serial and seat ids come straight from the
 * row, name and rarity from the master, and the two equip properties scan every hotoke in the
 * GameData singleton on each read.
 */
using System;
using System.Linq;
using CalbeTia.Object;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;

namespace Brasatia
{
    /// <summary>
    /// 所持している神坐１件分　UserSeatとSeatMasterをまとめる（EquipDataと同じ作り）
    /// </summary>
    [System.Serializable]
    public class SeatData
    {
        /// <summary>
        /// Cached on first use and reset by SetData.
        /// </summary>
        SeatMaster master;

        public SeatData(UserSeat value = null)
        {
            // With no argument, data stays null, so SetData must run before any property is read.
            if (value != null)
            {
                SetData(value);
            }
        }

        public UserSeat data { get; private set; }

        public void SetData(UserSeat value)
        {
            data = value;
            // Clearing the cache makes the next GetMasterData look up the new row's seat_id.
            master = null;
        }

        public SeatMaster GetMasterData()
        {
            if (master == null)
            {
                master = MasterDataManager.Data.Seat.Find(each => each.seat_id == data.seat_id);
            }

            return master;
        }

        /// <summary>ドロップに必要・画像に必要</summary>
        public int SerialID
        {
            get { return data.serial_id; }
        }

        public int SeatID
        {
            get { return data.seat_id; }
        }

        public string Name
        {
            get { return GetMasterData().name; }
        }

        public int Rarity
        {
            get { return GetMasterData().rarity; }
        }

        /// <summary>今IsProtectedされているか。</summary>
        public int IsProtected
        {
            get { return data.is_protected; }
        }

        /// <summary>
        /// 1 when any hotoke has this serial in one of its three seat slots, else 0.
        /// </summary>
        public int IsEquip
        {
            get
            {
                // Example: serial 12 in seat_slot2 of any hotoke gives 1; the answer is recomputed
                // on every read, never stored.
                return SingletonObject<GameData>.Instance.hotoke.Any(each => each.seat_slot1 == this.SerialID || each.seat_slot2 == this.SerialID || each.seat_slot3 == this.SerialID) ? 1 : 0;
            }
        }

        /// <summary>
        /// 装着している仏のID　どの仏も装着していない場合は0
        /// </summary>
        public int EquippedHotokeId
        {
            get
            {
                // When several hotoke hold the serial, the first one in GameData's list is the one
                // returned.
                var hotoke = SingletonObject<GameData>.Instance.hotoke.FirstOrDefault(each => each.seat_slot1 == this.SerialID || each.seat_slot2 == this.SerialID || each.seat_slot3 == this.SerialID);
                return hotoke == null ? 0 : hotoke.hotoke_id;
            }
        }
    }
}
