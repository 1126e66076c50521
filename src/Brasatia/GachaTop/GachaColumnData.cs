/*
 * Holds one gacha's master row, its payment rows and the server response, with read-only shortcuts
 * over them. The shortcuts based on resp fall back to 0 or an empty string when resp is null.
 * gachaId, category and type read master directly, so master must be set before they are used.
 */
namespace Brasatia.GachaTop
{
    using System.Collections.Generic;
    using CalbeTia.CommunicationProtocol;
    using Brasatia.Common.Master;
    using Brasatia.Protocol.Gacha;
    using UnityEngine;

    /// <summary>
    /// GachaColumn の毎回作り直しの代わりに一個使いまわすためのクラス
    /// </summary>
    public class GachaColumnData
    {
        public ResponseGachaGetGacha resp;
        public GachaMaster master;
        public List<GachaPaymentMaster> payments;

        public bool isAvailable = true;

        #region util
        public int gachaId { get { return master.gacha_id; } }
        public int totalCount { get { return resp == null ? 0 : resp.total_count; } }

        public int dailyCount { get { return resp == null ? 0 : resp.daily_count; } }

        public GachaCategory category { get { return (GachaCategory)master.category; } }
        public GachaType type { get { return (GachaType)master.type; } }

        public int stepup { get { return resp == null ? 0 : resp.step; } }
        public string stepupAt { get { return resp == null ? string.Empty : resp.step_expire_at; } }
        #endregion
    }
}
