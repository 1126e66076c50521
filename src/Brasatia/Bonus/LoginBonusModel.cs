/*
 * Holds the per-day rewards of one login campaign. The id constructor keeps only master rows whose
 * campaign id matches and stores each as a LoginBonusData keyed by its day count; loginNum is set
 * from outside and is what the view compares those days against.
 */
using System.Collections.Generic;
using CalbeTia.MVC;
using Brasatia.Helper.Icon;
using Brasatia.Common.Master;
using UnityEngine;

namespace Brasatia.Bonus
{
    /// <summary>
    /// ログインボーナスのMasterデータを扱うデータクラス
    /// </summary>
    public class LoginBonusData
    {
        public int campaign_id; 
        public int day;
        public GameEntityID type;
        public int itemId;
        public int num;
        public Sprite icon;

        public LoginBonusData(LoginBonusMaster master)
        {
            campaign_id = master.login_campaign_id;
            day = master.count;
            type = (GameEntityID)master.object_type;
            itemId = master.object_id;
            num = master.object_quantity;
            // The M-size icon sprite is resolved once, when the row is converted, from the entity
            // type and item id.
            icon = IconImage.GetSprite(type, itemId, IconSize.M);
        }
    }

    /// <summary>
    /// ログインボーナスのMasterデータを保持するクラス
    /// </summary>
    public class LoginBonusModel : ModelBase
    {
        public LoginBonusModel(int id)
        {
            _loginBonus = new Dictionary<int, LoginBonusData>();

            List<LoginBonusMaster> masterList = MasterDataManager.Data.LoginBonus;

            foreach (LoginBonusMaster master in masterList)
            {
                if (master.login_campaign_id != id)
                    continue;

                LoginBonusData data = new LoginBonusData(master);
                // Keyed by day, so two rows of the same campaign with the same count make Add
                // throw.
                _loginBonus.Add(data.day, data);
            }
        }

        /// <summary>
        /// Leaves the reward table empty, so loginBonus yields no days.
        /// </summary>
        public LoginBonusModel()
        {
            _loginBonus = new Dictionary<int, LoginBonusData>();
        }

        private int _loginNum;

        private Dictionary<int, LoginBonusData> _loginBonus;

        public int loginNum { get { return _loginNum; } set { _loginNum = value; } }

        public Dictionary<int, LoginBonusData> loginBonus { get { return _loginBonus; } }

        protected override void Release()
        {

        }
    }
}
