/*
 * Builds the data behind the gacha list screen from cached user data, master tables and a server
 * response. The constructor runs Init, which reads the paid and free currency and the bill
 * quantities from GameData. Init then sorts the gacha masters that are open right now into one
 * list per GachaCategory, each entry paired with its payment options. SendGachaList asks the
 * server for per-gacha play state. ReceiveResponseGachaList attaches each returned entry to its
 * matching column, writes a copy back into GameData and raises isInit.
 */
using CalbeTia.CommunicationProtocol;
using CalbeTia.Object;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Gacha;
using Brasatia.Protocol.Home.First;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brasatia.GachaTop
{
    public class GachaListModel : BrasatiaModelBase
    {
        /// <summary>
        /// Init leaves this false; only ReceiveResponseGachaList sets it, even when the result is
        /// null, and Release clears it. So isInit means a reply was handled, not that data arrived.
        /// </summary>
        private bool _isInit = false;
        private bool _isUpdate = false;

        /// <summary>
        /// Maps bill id to owned quantity. It stays null when GameData has no bill list, and then
        /// GetHasBill returns 0.
        /// </summary>
        private Dictionary<int, int> _hasBillTable = null;

        /// <summary>
        /// Init always fills all eight category keys, even when a category gets no gachas, so the
        /// list accessors below never hit a missing key.
        /// </summary>
        private Dictionary<GachaCategory, List<GachaColumnData>> _gachaTable = null;
        private Action<GachaCategory> _onUpdateGachaList = null;

        public GachaListModel()
        {
            Init();
        }

        public bool isInit
        {
            get
            {
                return _isInit;
            }
        }

        /// <summary>
        /// If GameData has no currency list, chargeCurrency and freeCurrency keep their old values,
        /// which is null on first construction. friendPoint behaves the same way when there is no
        /// bill list.
        /// </summary>
        public string chargeCurrency { get; private set; }
        public string freeCurrency { get; private set; }
        public string friendPoint { get; private set; }
        /// <summary>
        /// An unknown bill id also returns 0, so a bill the user does not have and a bill held at
        /// zero look the same.
        /// </summary>
        public int GetHasBill(int billId)
        {
            if(_hasBillTable != null && _hasBillTable.ContainsKey(billId))
            {
                return _hasBillTable[billId];
            }
            return 0;
        }

        /// <summary>
        /// Returns the live dictionary, so callers see the responses that ReceiveResponseGachaList
        /// attaches later.
        /// </summary>
        public Dictionary<GachaCategory, List<GachaColumnData>> gachaTable
        {
            get
            {
                return _gachaTable;
            }
        }
        public List<GachaColumnData> targetList
        {
            get
            {
                return _gachaTable[GachaCategory.TARGET];
            }
        }
        public List<GachaColumnData> limitedList
        {
            get
            {
                return _gachaTable[GachaCategory.LIMITED_CHARA];
            }
        }
        public List<GachaColumnData> rareCharaList
        {
            get
            {
                return _gachaTable[GachaCategory.RARE_CONFIRM_CHARA];
            }
        }
        public List<GachaColumnData> rareEquipList
        {
            get
            {
                return _gachaTable[GachaCategory.RARE_CONFIRM_EQUIP];
            }
        }
        public List<GachaColumnData> nomalList
        {
            get
            {
                return _gachaTable[GachaCategory.NOMAL];
            }
        }
        public List<GachaColumnData> ticketList
        {
            get
            {
                return _gachaTable[GachaCategory.TICKET];
            }
        }
        public List<GachaColumnData> biginnerList
        {
            get
            {
                return _gachaTable[GachaCategory.BEGINNER];
            }
        }
        public List<GachaColumnData> hojuList
        {
            get
            {
                return _gachaTable[GachaCategory.HOJU];
            }
        }

        /// <summary>
        /// The reply arrives through ReceiveResponseGachaList, so callers should poll isInit rather
        /// than read response data right after this returns.
        /// </summary>
        public void SendGachaList()
        {
            _isUpdate = false;
            var request = new RequestGachaGet();
            Protocol_GachaGet.Send(request, ReceiveResponseGachaList, true);
        }

        /// <summary>
        /// This is public and rebuilds every table from scratch, so calling it again throws away
        /// any responses already attached to the columns.
        /// </summary>
        public void Init()
        {
            if(SingletonObject<GameData>.Instance.currency != null)
            {
                UserCurrency chargeCur = SingletonObject<GameData>.Instance.currency.Find(
                    cur =>
                    {
                        return cur.currency_id == (int)Currency.PAID_CURRENCY;
                    }
                );
                UserCurrency freeCur = SingletonObject<GameData>.Instance.currency.Find(
                    cur =>
                    {
                        return cur.currency_id == (int)Currency.FREE_CURRENCY;
                    }
                );
                // A currency that is missing from the list shows as the string "0" rather than
                // null.
                chargeCurrency = (chargeCur != null) ? chargeCur.quantity.ToString() : "0";
                freeCurrency = (freeCur != null) ? freeCur.quantity.ToString() : "0";
            }

            if (SingletonObject<GameData>.Instance.bill != null)
            {
                UserBill friendPointBill = SingletonObject<GameData>.Instance.bill.Find(
                    a =>
                    {
                        return a.bill_id == (int)Bill.FRIEND_POINT;
                    }
                );
                friendPoint = (friendPointBill != null) ? friendPointBill.quantity.ToString() : "0";

                List<UserBill> users = SingletonObject<GameData>.Instance.bill;
                // Dictionary.Add throws if the bill list holds the same bill_id twice.
                _hasBillTable = new Dictionary<int, int>();
                foreach (UserBill usr in users)
                {
                    _hasBillTable.Add(usr.bill_id, usr.quantity);
                }
            }
            _gachaTable = new Dictionary<GachaCategory, List<GachaColumnData>>
            {
                { GachaCategory.TARGET, new List<GachaColumnData>() },
                { GachaCategory.LIMITED_CHARA, new List<GachaColumnData>() },
                { GachaCategory.RARE_CONFIRM_CHARA, new List<GachaColumnData>() },
                { GachaCategory.RARE_CONFIRM_EQUIP, new List<GachaColumnData>() },
                { GachaCategory.NOMAL, new List<GachaColumnData>() },
                { GachaCategory.TICKET, new List<GachaColumnData>() },
                { GachaCategory.BEGINNER, new List<GachaColumnData>() },
                { GachaCategory.HOJU, new List<GachaColumnData>() },
            };

            // Master rows whose category is not one of the eight keys are dropped. The same
            // happens to rows that fail SearchGachaMaster.
            List<GachaMaster> masterList = GetGachaMasterList();
            foreach (GachaMaster master in masterList)
            {
                var category = (GachaCategory)master.category;
                if (!_gachaTable.ContainsKey(category)) continue;

                var data = new GachaColumnData();
                data.master = master;
                // Each column keeps every payment row with a matching gacha_id; that list is empty
                // if there are none.
                data.payments = GetGachaPaymentMasterList(master.gacha_id);
                _gachaTable[category].Add(data);
            }
        }

        private List<GachaMaster> GetGachaMasterList()
        {
            List<GachaMaster> masters = MasterDataManager.Data.Gacha.FindAll(
                a =>
                {
                    return SearchGachaMaster(a);
                }
            );
            return masters;
        }
        private List<GachaPaymentMaster> GetGachaPaymentMasterList(int gachaId)
        {
            List<GachaPaymentMaster> masters = MasterDataManager.Data.GachaPayment.FindAll(
                a =>
                {
                    return a.gacha_id == gachaId;
                }
            );
            return masters;
        }
        /// <summary>
        /// A missing start_at means no lower bound and a missing end_at means no upper bound.
        /// DateTime.Parse throws on text it cannot read.
        /// </summary>
        private bool SearchGachaMaster(GachaMaster master)
        {
            bool startAtNull = string.IsNullOrEmpty(master.start_at);
            bool endAtNull = string.IsNullOrEmpty(master.end_at);
            DateTime? startTime = (!startAtNull) ? DateTime.Parse(master.start_at) : default(DateTime?);
            DateTime? endTime = (!endAtNull) ? DateTime.Parse(master.end_at) : default(DateTime?);

            if (startTime.HasValue)
            {
                // The compare is strict, so a gacha whose start equals Now is already shown. For
                // example, a start of 10:00 with Now at 09:59 hides it.
                if (startTime.HasValue && startTime.GetValueOrDefault() > SingletonMonoBehaviour<CalbeTia.TimeSystemManager>.Instance.Now)
                {
                    return false;
                }
            }
            if (endTime.HasValue)
            {
                // Likewise a gacha is still shown at the exact instant of end_at and is hidden
                // from the next tick.
                if(endTime.HasValue && SingletonMonoBehaviour<CalbeTia.TimeSystemManager>.Instance.Now > endTime.GetValueOrDefault())
                {
                    return false;
                }
            }

            if (master.category == (int)GachaCategory.BEGINNER)
            {
                // The cast to int truncates the elapsed time since the account was created. For
                // example, 47.9 hours becomes 47, and the beginner gacha stays while 47 is below
                // GachaLimit.BEGINNER_LIMIT.
                int loginHour = (int)(SingletonMonoBehaviour<CalbeTia.TimeSystemManager>.Instance.Now - DateTime.Parse(SingletonObject<GameData>.Instance.responseHomeFirst.user.created_at)).TotalHours;
                if(loginHour >= GachaLimit.BEGINNER_LIMIT)
                {
                    return false;
                }
            }
            return true;
        }

        private void ReceiveResponseGachaList(ResponseCommon<ResponseGachaGet> response)
        {
            Debug.Log("ReceiveResponseGachaList result : " + ((response.data.result == null) ? " is null" : " not null"));

            // isInit is still raised here so that anything waiting on it does not wait forever. No
            // column gets a response in this case.
            if(response.data.result == null)
            {
                Debug.LogError("ReceiveResponseGachaList is null !!");
                _isInit = true;
                return;
            }
            // The cache is rebuilt from this reply alone. It replaces the whole gacha list in
            // GameData, including entries that match no shown column.
            var cacheData = new List<ResponseHomeFirstGacha>();
            foreach (ResponseGachaGetGacha gachaResp in response.data.result.gacha)
            {
                var apiData = new ResponseHomeFirstGacha();
                apiData.gacha_id = gachaResp.gacha_id;
                apiData.total_count = gachaResp.total_count;
                apiData.daily_count = gachaResp.daily_count;
                apiData.step = gachaResp.step;
                apiData.step_expire_at = gachaResp.step_expire_at;
                apiData.latest_at = gachaResp.latest_at;
                cacheData.Add(apiData);

                // Each category list is searched because the entry's category is not known from
                // the response. A gacha id not in any list is cached but attached nowhere.
                foreach (var list in _gachaTable.Values)
                {
                    GachaColumnData data = list.Find(a => a.master.gacha_id == gachaResp.gacha_id);
                    if(data != null)
                    {
                        data.resp = gachaResp;
                    }
                }
            }
            SingletonObject<GameData>.Instance.responseHomeFirst.gacha = cacheData;
            _isInit = true;
            _isUpdate = true;
        }
        public void SendGachaPlay(int gachaId, int paymentId, int playNum)
        {
        }

        /// <summary>
        /// Only the ready flag is reset; the tables and amounts stay until Init runs again.
        /// </summary>
        protected override void Release()
        {
            _isInit = false;
        }

        private void DebugMasterLog(GachaMaster master)
        {
            string text = "master.gacha_id => " + master.gacha_id + "\n";
            text += "master.category => " + master.category + "\n";
            text += "master.type => " + master.type + "\n";
            text += "master.title => " + master.title + "\n";
            text += "master.box_id => " + master.box_id + "\n";
            text += "master.daily_count => " + master.daily_count + "\n";
            text += "master.total_count => " + master.total_count + "\n";
            text += "master.description => " + master.description + "\n";
            text += "master.is_exclude => " + master.is_exclude + "\n";
            text += "master.step_duration => " + master.step_duration + "\n";
            text += "master.step_playtimes => " + master.step_playtimes + "\n";
            text += "master.step_rate => " + master.step_rate + "\n";
            text += "master.start_at => " + master.start_at + "\n";
            text += "master.end_at => " + master.end_at + "\n";

            Debug.Log(text);
        }
    }
}
