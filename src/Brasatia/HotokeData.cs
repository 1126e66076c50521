/*
 * Wraps one UserHotoke record and derives values from it, combining the record with the matching
 * HotokeMaster entry from MasterDataManager and with the copy held in GameData's hotoke list. The
 * slot methods edit the three equip slots and the three seat slots in place with swap semantics,
 * and the request builders then copy the full slot state into equip and seat requests. Pollution
 * and countdown are computed from polluted_at and the current time, at one point per three
 * minutes. Two coroutines refresh UI texts every frame until the record's taint is full. SetData,
 * or a non-null constructor argument, must come before any member that reads data.
 */
using System;

using System.Collections.Generic;
using System.Linq;


using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Equip.Equip;
using Brasatia.Protocol.Seat.Equip;

using Generic = System.Collections.Generic;
using IEnumerator = System.Collections.IEnumerator;
using EqComparer = System.Collections.Generic.EqualityComparer<int>;
using StringBuilder = System.Text.StringBuilder;

using CalbeTia;
using CalbeTia.Object;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia {

    [System.Serializable]
    public class HotokeData {

        #region local variables
        /// <summary>
        /// Minutes per pollution point in GetCurrentPollution; this is the same period that
        /// TRANCE_TIME_SECOND gives in seconds.
        /// </summary>
        private const int SET_TIME = 3;
        private const int TRANCE_TIME = 60; //残り時間を分換算に導く
        /// <summary>
        /// Seconds per pollution point in GetCountDown: 180 s, equal to SET_TIME minutes.
        /// </summary>
        private const int TRANCE_TIME_SECOND = 180; //残り時間を秒換算に導く
        private const int TIME_HOUR = 3600;
        private const int TIME_MINUTE = 60;
        #endregion

        #region static methods

        /// <summary>
        /// Returns null when no record has the id, and throws InvalidOperationException if more
        /// than one record shares it.
        /// </summary>
        public static UserHotoke GetUserHotoke(int id) {
            return GameData.Instance.hotoke.SingleOrDefault((UserHotoke a) => a.hotoke_id == id);
        }
        #endregion // static methods

        #region variables
        public UserHotoke data { get; private set; }
        #endregion // variables

        #region bases
        /// <summary>
        /// With no argument, data stays null until SetData is called, and every member that reads
        /// data throws a NullReferenceException before then.
        /// </summary>
        public HotokeData(UserHotoke value = null) {
            if (value != null) {
                SetData(value);
            }
        }

        /// <summary>
        /// Sets the data.
        /// </summary>
        /// <param name="value">Value.</param>
        public void SetData(UserHotoke value) {
            // Stores the reference itself, so slot changes made through this wrapper also change
            // that record wherever else it is held.
            this.data = value;
        }
        #endregion // bases

        #region 装備

        public enum EquipSlotID { slotID_1 = 1, slotID_2 = 2, slotID_3 = 3 }

        /// <summary>
        /// Values outside 1..3, which a cast can produce, return 0, the same value as an empty
        /// slot.
        /// </summary>
        public int GetEquipSerialID(EquipSlotID slotID) {
            switch (slotID) {
                case EquipSlotID.slotID_1:
                    return data.equip_slot1;
                case EquipSlotID.slotID_2:
                    return data.equip_slot2;
                case EquipSlotID.slotID_3:
                    return data.equip_slot3;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Hotoke所持の全装備Serial_ID
        /// </summary>
        /// <returns>The equip serial I.</returns>
        public List<int> AllEquipSerialIDList() {
            // Always holds three entries in slot order, with 0 for empty slots, so callers that
            // want only equipped items must filter out zeros.
            var list = new List<int>();
            list.Add(data.equip_slot1);
            list.Add(data.equip_slot2);
            list.Add(data.equip_slot3);
            return list;
        }
        #endregion

        #region 穢れ情報取得

        //現在の穢れの量
        public int GetCurrentPollution(DateTime now) {
            // Reads the entry from GameData's list by id rather than from data, so a record passed
            // to SetData that is not in that list is not used here; Find returns null for an
            // absent id, and the next line then throws.
            var userData = GameData.Instance.hotoke.Find((UserHotoke each) => each.hotoke_id == HotokeID);

            int Current_pollution = userData.CalcCurrentPurity();

            // Example: base value 10, pollution_max 20 and polluted 20 minutes ago give 10 +
            // floor(20/3) = 16, a ratio of 0.8, returned as is; after 70 minutes 10 + 23 = 33
            // passes the cap, so both the return value and the stored pollution become 20.
            if (userData.polluted_at != string.Empty) {
                var tSpan = (now - DateTime.Parse(userData.polluted_at));
                Current_pollution += Mathf.FloorToInt((float)tSpan.TotalMinutes / SET_TIME);

                var fillAmount = (float)Current_pollution / (float)userData.pollution_max;
                if (fillAmount >= 1f) {
                    // Only reaching the cap writes back into the stored record; below the cap the
                    // computed value is returned without being stored.
                    userData.pollution = Current_pollution = userData.pollution_max;
                }
                return Current_pollution;
            }
            // Without a pollution timestamp, the stored pollution field is returned instead of the
            // CalcCurrentPurity value.
            return userData.pollution;
        }
        //現在の穢れ関係の時間関係のデータ取得
        public TimeSpan GetCountDown(DateTime now) {
            // Uses the same base value and record lookup as GetCurrentPollution, but counts whole
            // 180-second periods so the result can include the seconds left in the current period.
            var userData = GameData.Instance.hotoke.Find((UserHotoke each) => each.hotoke_id == HotokeID);
            int Current_pollution = userData.CalcCurrentPurity();

            if (userData.polluted_at != string.Empty) {
                var tSpan = (now - DateTime.Parse(userData.polluted_at));
                Current_pollution += Mathf.FloorToInt((float)tSpan.TotalSeconds / TRANCE_TIME_SECOND);
                var fillanount = (float)Current_pollution / (float)userData.pollution_max;
                if (fillanount >= 1f) {
                    userData.pollution = userData.pollution_max;
                    return new TimeSpan(0, 0, 0);
                }
                // Seconds already spent inside the current 180-second period. Example: base 10,
                // max 20 and 400 s elapsed give 10 + 2 = 12 points and a remainder of 40, so 8 *
                // 180 - 40 = 1400 s, returned as 00:23:20.
                var retSecond = ((int)tSpan.TotalSeconds) % TRANCE_TIME_SECOND;

                var RestTime = (userData.pollution_max - Current_pollution) * TRANCE_TIME_SECOND - retSecond;
                var rTime = System.TimeSpan.FromSeconds(RestTime);

                // Rebuilt from hours, minutes and seconds only, so whole days of remaining time
                // are dropped; 25 hours left is returned as 01:00:00.
                return new TimeSpan(rTime.Hours, rTime.Minutes, rTime.Seconds);
            }
            return new TimeSpan(0, 0, 0);
        }
        #endregion

        #region setter
        /// <summary>
        /// 指定スロットの装備を変更
        /// </summary>
        public void ChangeEquip(EquipSlotID slotID, int serialID) {
            // When serialID already sits in another slot, that slot receives the target slot's old
            // serial, so the two swap rather than duplicate. Example: slots (5, 7, 0) with
            // ChangeEquip(slotID_1, 7) give (7, 5, 0), and with ChangeEquip(slotID_3, 5) give (0,
            // 7, 5). A serialID of 0 skips this block, so clearing touches only the target slot.
            if (IsContainsEquipSerialID(serialID)) {
                var swopSerialID = GetEquipSerialID(slotID);
                if (data.equip_slot1 == serialID) data.equip_slot1 = swopSerialID;
                if (data.equip_slot2 == serialID) data.equip_slot2 = swopSerialID;
                if (data.equip_slot3 == serialID) data.equip_slot3 = swopSerialID;
            }
            // Writes only this record; GetRequestEquipEquip later reads the resulting slots back
            // into a request.
            switch (slotID) {
                case EquipSlotID.slotID_1:
                    data.equip_slot1 = serialID;
                    break;
                case EquipSlotID.slotID_2:
                    data.equip_slot2 = serialID;
                    break;
                case EquipSlotID.slotID_3:
                    data.equip_slot3 = serialID;
                    break;
            }

        }
        #endregion

        #region getter

        public enum SeatSlotID { slotID_1 = 1, slotID_2 = 2, slotID_3 = 3 }
        /// <summary>
        /// Seat counterpart of GetEquipSerialID, returning 0 both for empty slots and for values
        /// outside 1..3.
        /// </summary>
        public int GetSeatSerialID(SeatSlotID slotID) {
            switch (slotID) {
                case SeatSlotID.slotID_1:
                    return data.seat_slot1;
                case SeatSlotID.slotID_2:
                    return data.seat_slot2;
                case SeatSlotID.slotID_3:
                    return data.seat_slot3;
                default:
                    return 0;
            }

        }
        /// <summary>
        /// 指定スロットの装備を外す
        /// </summary>
        public void RemoveEquip(EquipSlotID slotID) {
            // Passing 0 marks the slot empty; 0 is never treated as contained, so no other slot is
            // altered.
            this.ChangeEquip(slotID, 0);
        }

        /// <summary>
        /// 指定スロットの装置を外す
        /// </summary>
        public void RemoveSeat(SeatSlotID slotID) {
            this.ChangeSeat(slotID, 0);
        }

        /// <summary>
        /// 指定スロットの装置を変更
        /// </summary>
        public void ChangeSeat(SeatSlotID slotID, int serialID) {
            // Follows the same swap rule as ChangeEquip: a serial already seated in another slot
            // trades places with the target slot's previous serial.
            if (IsContainsSeatSerialID(serialID)) {
                var swopSerialID = GetSeatSerialID(slotID);
                if (data.seat_slot1 == serialID) data.seat_slot1 = swopSerialID;
                if (data.seat_slot2 == serialID) data.seat_slot2 = swopSerialID;
                if (data.seat_slot3 == serialID) data.seat_slot3 = swopSerialID;
            }
            switch (slotID) {
                case SeatSlotID.slotID_1:
                    data.seat_slot1 = serialID;
                    break;
                case SeatSlotID.slotID_2:
                    data.seat_slot2 = serialID;
                    break;
                case SeatSlotID.slotID_3:
                    data.seat_slot3 = serialID;
                    break;
            }

        }

        /// <summary>
        /// Determines whether this instance is contains equip serial I.
        /// </summary>
        /// <returns><c>true</c> if this instance is contains equip serial I; otherwise, <c>false</c>.</returns>
        public bool IsContainsEquipSerialID(int serialID) {
            // 0 marks an empty slot, so it is never reported as contained, even when some slots
            // are empty.
            if (serialID == 0) {
                return false;
            } else if (serialID == data.equip_slot1 || serialID == data.equip_slot2 || serialID == data.equip_slot3) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Determines whether this instance is contains seat serial I.
        /// </summary>
        /// <returns><c>true</c> if this instance is contains seat serial I; otherwise, <c>false</c>.</returns>
        public bool IsContainsSeatSerialID(int serialID) {
            if (serialID == 0) {
                return false;
            } else if (serialID == data.seat_slot1 || serialID == data.seat_slot2 || serialID == data.seat_slot3) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the master data.
        /// </summary>
        /// <returns>The master data.</returns>
        public HotokeMaster GetMasterData() {
            // First throws InvalidOperationException when master data has no entry for the id, and
            // so do Name, Alias, Element and Type, which call this.
            return MasterDataManager.Data.Hotoke.Where(each => each.hotoke_id == data.hotoke_id).First();
        }
        public static HotokeMaster GetMasterData(int id) {
            return MasterDataManager.Data.Hotoke.Where(each => each.hotoke_id == id).First();
        }

        /// <summary>
        /// Gets the master list.
        /// </summary>
        /// <returns>The master list.</returns>
        public static List<HotokeMaster> GetMasterList() {
            return MasterDataManager.Data.Hotoke.ToList();
        }

        /// <summary>
        /// Gets the I ds.
        /// </summary>
        /// <returns>The I ds.</returns>
        public static List<int> GetIDList() {
            return MasterDataManager.Data.Hotoke.Select( a => a.hotoke_id ).ToList();
        }

        /// <summary>
        /// Gets the request equip.
        /// </summary>
        /// <returns>The request equip.</returns>
        public RequestEquipEquip GetRequestEquipEquip() {
            // All three slots are always sent, empty ones as serial 0, so the request carries the
            // complete slot layout rather than only the changed slot.
            var value = new RequestEquipEquip();
            value.hotoke_id = data.hotoke_id;
            value.slot = new List<RequestEquipEquipSlot>();
            var slot1 = new RequestEquipEquipSlot();
            slot1.slot_id = (int)EquipSlotID.slotID_1;
            slot1.serial_id = this.GetEquipSerialID(EquipSlotID.slotID_1);
            value.slot.Add(slot1);

            var slot2 = new RequestEquipEquipSlot();
            slot2.slot_id = (int)EquipSlotID.slotID_2;
            slot2.serial_id = this.GetEquipSerialID(EquipSlotID.slotID_2);
            value.slot.Add(slot2);

            var slot3 = new RequestEquipEquipSlot();
            slot3.slot_id = (int)EquipSlotID.slotID_3;
            slot3.serial_id = this.GetEquipSerialID(EquipSlotID.slotID_3);
            value.slot.Add(slot3);

            return value;
        }

        public RequestSeatEquip GetRequestSeatEquip() {
            // Uses the same layout as the equip request, built from the seat slots.
            var value = new RequestSeatEquip();
            value.hotoke_id = data.hotoke_id;
            value.slot = new List<RequestSeatEquipSlot>();
            var slot1 = new RequestSeatEquipSlot();
            slot1.slot_id = (int)SeatSlotID.slotID_1;
            slot1.serial_id = this.GetSeatSerialID(SeatSlotID.slotID_1);
            value.slot.Add(slot1);

            var slot2 = new RequestSeatEquipSlot();
            slot2.slot_id = (int)SeatSlotID.slotID_2;
            slot2.serial_id = this.GetSeatSerialID(SeatSlotID.slotID_2);
            value.slot.Add(slot2);

            var slot3 = new RequestSeatEquipSlot();
            slot3.slot_id = (int)SeatSlotID.slotID_3;
            slot3.serial_id = this.GetSeatSerialID(SeatSlotID.slotID_3);
            value.slot.Add(slot3);

            return value;
        }

        private TimeSpan GetCreatedAt(DateTime now) {
            // DateTime.Parse is called without a format or culture, so the current culture's
            // parsing rules apply to created_at.
            var created_At = DateTime.Parse(data.created_at);
            return now - created_At;
        }

        /// <summary>
        /// Whole seconds since creation, truncated by the long cast and measured from
        /// TimeSystemManager's current time.
        /// </summary>
        public long CreatedAt => ((long)GetCreatedAt(TimeSystemManager.Instance.Now).TotalSeconds);

        public string Name {
            get { return GetMasterData().name; }
        }

        public int Level {
            get { return data.level; }
        }

        public int Rarity {
            // A record rarity of 0 falls back to the rarity in the master entry.
            get { return ((this.data == null || this.data.rarity == 0) ? GetMasterData().rarity : this.data.rarity); }
        }

        public int HotokeID {
            get { return data.hotoke_id; }
        }

        public int TotalStatus {
            // Sum of battle HP and the base-plus-bonus totals for attack, defence and critical.
            get { return BattleHP + AtkTotal + DefTotal + CriTotal; }
        }
        public int BattleHP {
            get { return data.battle_hp; }
        }
        public int AtkTotal {
            get { return data.atk + data.atk_plus; }
        }
        public int DefTotal {
            get { return data.def + data.def_plus; }
        }
        public int CriTotal {
            get { return data.cri + data.cri_plus; }
        }
        public int CurrentPollution {
            get {
                // Returns the record's CalcCurrentPurity value alone, without the elapsed-time
                // increase or the cap that GetCurrentPollution applies.
                return data.CalcCurrentPurity();
            }
        }

        public TimeSpan CurrentCountDown {
            get {
                return GetCountDown(TimeSystemManager.Instance.Now);
            }
        }

        public int MandalaProgress{
            get{
                return data.mandala_progress;
            }
        }

        public string Alias {
            get { return GetMasterData().alias; }
        }

        public int Element {
            get { return GetMasterData().element; }
        }

        public int Type {
            get { return GetMasterData().type; }
        }

        public int IsZintuEquip {
            // 1 if any equip slot holds a non-zero serial, otherwise 0.
            get { return (data.equip_slot1 != 0 || data.equip_slot2 != 0 || data.equip_slot3 != 0) ? 1 : 0; }
        }

        public int IsSeatEquip {
            get { return (data.seat_slot1 != 0 || data.seat_slot2 != 0 || data.seat_slot3 != 0) ? 1 : 0; }
        }

        public int IsSetParty {
            // Reflects only the flag assigned through IsAssignedAnyParty; nothing in this class
            // derives it from party data, so it stays 0 until that flag is set.
            get { return IsAssignedAnyParty ? 1 : 0; }
        }
        private bool isAssignedAnyParty;

        public bool IsAssignedAnyParty {
            get {
                return this.isAssignedAnyParty;
            }
            set {
                this.isAssignedAnyParty = value;
            }
        }
		#endregion

		#region コルーチン
		/// <summary>
		/// Sets data to the given record, then writes the remaining countdown to the text each
		/// frame. The countdown comes from GameData's list via HotokeID, while the stop test reads
		/// the passed record; once that record's taint percentage reaches 1, the text is fixed at
		/// 00:00:00 and the coroutine ends.
		/// </summary>
		public IEnumerator UpdateTimePurifiedCountDown(Brasatia.Protocol.DataFormat.UserData.UserHotoke hotoke, Text TimeText){
            SetData(hotoke);
            while (true) {
                TimeText.text = this.CurrentCountDown.ToString();
                if (this.data.GetTaintPercentage() >= 1f)
                {
                    TimeText.text = "00:00:00";
                    break;
                }
                yield return null;
            }
            yield return null;
        }

        /// <summary>
        /// Runs the same per-frame loop as the countdown but writes the record's taint amount text;
        /// the final write after the check shows the value at full taint before the coroutine ends.
        /// </summary>
        public IEnumerator UpdateTaintAmountText(Brasatia.Protocol.DataFormat.UserData.UserHotoke hotoke, Text TaintAmountText)
        {
            SetData(hotoke);
            while (true)
            {
                TaintAmountText.text = this.data.GetTaintAmountText();
                if (this.data.GetTaintPercentage() >= 1f)
                {
                    TaintAmountText.text = this.data.GetTaintAmountText();
                    break;
                }
                yield return null;
            }
            yield return null;
        }

		#endregion

		#region デバッグ実行時用

        public static int GetRandomHotokeID()
        {
            var hotokeList = MasterDataManager.Data.Hotoke;
            var idNum = hotokeList.Count;
            // Random.Range with int arguments excludes the maximum, so the index falls in
            // 0..count-1; an empty master list makes the indexing on the next line throw.
            var randomIndex = UnityEngine.Random.Range(0, idNum);
            // Looks the chosen id up again with Single, which returns the same id but throws if
            // master data holds that id more than once.
            var randomID = MasterDataManager.Data.Hotoke.Single(a => a.hotoke_id == hotokeList[randomIndex].hotoke_id).hotoke_id;
            return randomID;
        }
        #endregion
    }
}
