/*
 * Builds an in-memory table of login campaigns from the master data: the model's constructor reads
 * every LoginBonusCampaignMaster row, copies it into a LoginBonusCampaignData and stores it under
 * its campaign id, so callers look a campaign up by id through loginBonus.
 */
using System.Collections.Generic;
using CalbeTia.MVC;
using Brasatia.Common.Master;

namespace Brasatia.Bonus
{
    /// <summary>
    /// ログインキャンペーンのMasterデータを扱うデータクラス
    /// </summary>
    public class LoginBonusCampaignData
    {
        public int campaign_id;
        public string title;
        public int is_loop;
        public int total_count;
        public string start_at;
        public string end_at;

        /// <summary>
        /// Copies the master row field by field; start_at and end_at stay as strings and are parsed
        /// only where the login bonus view shows the period.
        /// </summary>
        public LoginBonusCampaignData(LoginBonusCampaignMaster master)
        {
            campaign_id = master.login_campaign_id;
            title = master.title;
            is_loop = master.is_loop;
            total_count = master.total_count;
            start_at = master.start_at;
            end_at = master.end_at;
        }
    }

    /// <summary>
    /// ログインキャンペーンのMasterデータを保持するクラス
    /// </summary>
    public class LoginBonusCampaignModel : ModelBase
    {
        public LoginBonusCampaignModel()
        {
            _loginBonus = new Dictionary<int, LoginBonusCampaignData>();

            List<LoginBonusCampaignMaster> campainMaster = MasterDataManager.Data.LoginBonusCampaing;

            foreach (LoginBonusCampaignMaster master in campainMaster)
            {
                LoginBonusCampaignData data = new LoginBonusCampaignData(master);
                // Dictionary.Add throws if two master rows share a campaign id.
                _loginBonus.Add(data.campaign_id, data);
            }

        }

        private Dictionary<int, LoginBonusCampaignData> _loginBonus;

        public Dictionary<int, LoginBonusCampaignData> loginBonus { get { return _loginBonus; } }

        protected override void Release()
        {

        }
    }
}
