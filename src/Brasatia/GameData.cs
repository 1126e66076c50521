/*
 * Holds the player's server-provided data as one process-wide singleton: the home response, one
 * list per kind of owned object, and a few session flags. ChangeData applies a server delta to
 * those lists, removing each listed deletion by id and replacing or appending each listed update,
 * and raises the shared OnUpdated signal after bill updates. The tutorial helpers read and set
 * bits in the tutorial mask inside responseHomeFirst, so that field and its user must be assigned
 * before they are called. Dump writes every list to the Unity log as JSON lines.
 */
using CalbeTia.Object;
using Brasatia.Common;
using Brasatia.Protocol.Home.First;
using Brasatia.Protocol.DataFormat.UserData;
using System;
using System.Collections.Generic;
using System.Linq;
using Brasatia;

using UniRx;

using System.Text;
using CalbeTia.CommunicationProtocol;

namespace Brasatia {
	/// <summary>
	/// Singleton store; the private onUpdated subject behind the public OnUpdated stream is fed
	/// only from ChangeData in this class.
	/// </summary>
	[System.Serializable]
	public class GameData : SingletonObject<GameData> {
		/// <summary>
		/// Public read-only view of onUpdated; subscribers receive a Unit each time a change delta
		/// carries bill updates.
		/// </summary>
		public static readonly System.IObservable<Unit> OnUpdated;
		private static Subject<Unit> onUpdated;

		#region パーサ変換データ
		public ResponseHomeFirst responseHomeFirst;	//Brasatia.Protocol.Home.First.ResponseHomeFirst
		public List<UserCurrency> currency = new List<UserCurrency>();	//Brasatia.Protocol.DataFormat.UserData.UserCurrency
		public List<UserHotoke> hotoke = new List<UserHotoke>();	//Brasatia.Protocol.DataFormat.UserData.UserHotoke
		public List<UserEquip> equip = new List<UserEquip>();	//Brasatia.Protocol.DataFormat.UserData.UserEquip
		public List<UserSeat> seat = new List<UserSeat>();	//Brasatia.Protocol.DataFormat.UserData.UserSeat
		public List<UserBill> bill = new List<UserBill>();	//Brasatia.Protocol.DataFormat.UserData.UserBill
		public List<UserConsumable> consumable = new List<UserConsumable>();	//Brasatia.Protocol.DataFormat.UserData.UserConsumable
		public List<UserFurniture> furniture = new List<UserFurniture>();	//Brasatia.Protocol.DataFormat.UserData.UserFurniture
        public Dictionary<string, SortProperty> sortFilter = new Dictionary<string, SortProperty>();
        #endregion

        public int play_scenario_id;
		public bool IsFirst = false;
		public bool newFriendAccept = false;
		public int jump_gacha_tab;
        public string sid;

        #region tutorial関連
        /// <summary>
        /// Returns 1 while the BATTLE_1 bit is clear, 2 when BATTLE_1 is set but BATTLE_2 is clear,
        /// and 0 once both are set; for example, a mask with only BATTLE_1 set gives 2.
        /// </summary>
        public static int GetBattleTutorialProgress()
        {
            return CheckClearTutorialFlag(Consts.TutorialProgress.BATTLE_1)
                ? CheckClearTutorialFlag(Consts.TutorialProgress.BATTLE_2)
                ? 0
                : 2
                : 1;
        }

        /// <summary>
        /// True when any bit of progress is set in the user's tutorial mask; a null
        /// responseHomeFirst or user throws a NullReferenceException.
        /// </summary>
        public static bool CheckClearTutorialFlag(Consts.TutorialProgress progress)
        {
            return ((Instance.responseHomeFirst.user.tutorial & (int)progress) != 0);
        }

        /// <summary>
        /// ORs the flag into the in-memory mask, so setting a flag that is already set changes
        /// nothing; the method writes only this field.
        /// </summary>
        public static void UpdateUserTutorialFlag(Consts.TutorialProgress frag)
        {
            Instance.responseHomeFirst.user.tutorial = Instance.responseHomeFirst.user.tutorial | (int)frag;
        }
        #endregion

        #region static constructor
        /// <summary>
        /// Publish().RefCount() shares one subscription to the subject among all subscribers; a
        /// Subject does not replay, so a subscriber only sees notifications raised after it
        /// subscribed.
        /// </summary>
        static GameData(){
			onUpdated = new Subject<Unit>();
			OnUpdated = onUpdated.Publish().RefCount();
		}
		#endregion // constructor

		#region Debug
		/// <summary>
		/// Serialises each element with JsonUtility and joins the results with newlines; an empty
		/// collection yields an empty string.
		/// </summary>
		private string CreateDumpString<T>(IEnumerable<T> collection){
			return string.Join( "\n", collection.Select( a => UnityEngine.JsonUtility.ToJson( a ) ).ToArray() );
		}

		public void Dump(){
			var builder = new StringBuilder();
			builder.AppendLine("GameData Dump:");
			builder.AppendFormat("#currency:count={0}\n{1}\n", currency.Count, CreateDumpString(currency) );
			builder.AppendFormat( "#hotoke:count={0}\n{1}\n", hotoke.Count, CreateDumpString( hotoke ) );
			builder.AppendFormat( "#equip:count={0}\n{1}\n", equip.Count, CreateDumpString( equip ) );
			builder.AppendFormat( "#seat:count={0}\n{1}\n", seat.Count, CreateDumpString( seat ) );
			builder.AppendFormat( "#bill:count={0}\n{1}\n", bill.Count, CreateDumpString( bill ) );
			builder.AppendFormat( "#consumable:count={0}\n{1}\n", consumable.Count, CreateDumpString(consumable) );
			builder.AppendFormat( "#furniture:count={0}\n{1}\n", furniture.Count, CreateDumpString( furniture ) );
			UnityEngine.Debug.Log( builder.ToString() );
		}
		#endregion // Dump

		#region Function
		/// <summary>
		/// Appends without checking ids, so callers must first remove existing entries with the
		/// same id, as ChangeData does, or duplicates accumulate.
		/// </summary>
		void UpdateData<T>( List<T> newData, List<T> collection ){
			collection.AddRange( newData );
		}
		#endregion // Function

		#region オブジェクト別
		
		public void UpdateData(ResponceUpdate data){
		}

		#region 独自パース
		/// <summary>
		/// Handles each kind in turn, deletions before updates, so an id that appears in both lists
		/// ends up with the updated record. Each kind's delta object must be non-null even when its
		/// lists are null. Updated records are appended at the end, so list order changes: currency
		/// ids [1,2,3] with an update for 2 become [1,3,2].
		/// </summary>
		public void ChangeData(ResponceChange data)
        {
            if (data.currency.delete != null)
            {
                // Every deleted id must already be in the list: FindIndex returns -1 otherwise,
                // and RemoveAt(-1) throws ArgumentOutOfRangeException, which stops the rest of the
                // delta from being applied.
                foreach (var each in data.currency.delete)
                    currency.RemoveAt(currency.FindIndex((UserCurrency each_currency) => each_currency.currency_id == each.currency_id));
            }

            if (data.currency.update != null)
            {
                foreach (var each in data.currency.update)
                {
                    // Removes the existing entry with this id, if any, so the AddRange below acts
                    // as replace-or-insert.
                    var index = currency.FindIndex(each_currency => each_currency.currency_id == each.currency_id);
                    if (index >= 0)
                        currency.RemoveAt(index);
                }
                UpdateData<UserCurrency>(data.currency.update, currency);
            }

            //hotoke
            if (data.hotoke.delete != null)
            {
                foreach (var each in data.hotoke.delete)
                    hotoke.RemoveAt(hotoke.FindIndex((UserHotoke each_hotoke) => each_hotoke.hotoke_id == each.hotoke_id));
            }

            if (data.hotoke.update != null)
            {
                foreach (var each in data.hotoke.update)
                {
                    var index = hotoke.FindIndex(each_hotoke => each_hotoke.hotoke_id == each.hotoke_id);
                    if (index >= 0)
                        hotoke.RemoveAt(index);
                }
                UpdateData<UserHotoke>(data.hotoke.update, hotoke);
            }

            //equip
            if (data.equip.delete != null)
            {
                foreach (var each in data.equip.delete)
                    equip.RemoveAt(equip.FindIndex((UserEquip each_equip) => each_equip.serial_id == each.serial_id));
            }

            if (data.equip.update != null)
            {
                foreach (var each in data.equip.update)
                {
                    var index = equip.FindIndex(each_equip => each_equip.serial_id == each.serial_id);
                    if (index >= 0)
                        equip.RemoveAt(index);
                }
                UpdateData<UserEquip>(data.equip.update, equip);
            }

            //seat
            if (data.seat.delete != null)
            {
                foreach (var each in data.seat.delete)
                    seat.RemoveAt(seat.FindIndex((UserSeat each_seat) => each_seat.serial_id == each.serial_id));
            }

            if (data.seat.update != null)
            {
                foreach (var each in data.seat.update)
                {
                    var index = seat.FindIndex(each_seat => each_seat.serial_id == each.serial_id);
                    if (index >= 0)
                        seat.RemoveAt(index);
                }
                UpdateData<UserSeat>(data.seat.update, seat);
            }

            //bill
            if (data.bill.delete != null)
            {
                foreach (var each in data.bill.delete)
                    bill.RemoveAt(bill.FindIndex((UserBill each_bill) => each_bill.bill_id == each.bill_id));
            }

            if (data.bill.update != null)
            {
                foreach (var each in data.bill.update)
                {
                    var index = bill.FindIndex(each_bill => each_bill.bill_id == each.bill_id);
                    if (index >= 0)
                        bill.RemoveAt(index);
                }
                UpdateData<UserBill>(data.bill.update, bill);

                // Raised after the bill list has been rewritten, so subscribers read the new
                // bills; it is not raised for bill deletions alone or for any other kind.
                onUpdated.OnNext(Unit.Default);  // 請求情報の更新を通知
            }

            //item
            if (data.item.delete != null)
            {
                // The delta's item section maps onto the consumable list and is matched by
                // consumable_id.
                foreach (var each in data.item.delete)
                    consumable.RemoveAt(consumable.FindIndex((UserConsumable each_item) => each_item.consumable_id == each.consumable_id));
            }

            if (data.item.update != null)
            {
                foreach (var each in data.item.update)
                {
                    var index = consumable.FindIndex(each_item => each_item.consumable_id == each.consumable_id);
                    if (index >= 0)
                        consumable.RemoveAt(index);
                }
                UpdateData<UserConsumable>(data.item.update, consumable);
            }

            //furniture
            if (data.furniture.delete != null)
            {
                foreach (var each in data.furniture.delete)
                    furniture.RemoveAt(furniture.FindIndex((UserFurniture each_furniture) => each_furniture.furniture_id == each.furniture_id));
            }

            if (data.furniture.update != null)
            {
                foreach (var each in data.furniture.update)
                {
                    var index = furniture.FindIndex(each_furniture => each_furniture.furniture_id == each.furniture_id);
                    if (index >= 0)
                        furniture.RemoveAt(index);
                }
                UpdateData<UserFurniture>(data.furniture.update, furniture);
            }
        }
        #endregion
        #endregion
    }
}
