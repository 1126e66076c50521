/*
 * Holds one hotoke's server response together with the focus master row active right now and the
 * active quest built from that response.
 */
using System.Collections.Generic;
using CalbeTia.Manager;
using Brasatia.Protocol.HotokeQuest;
using UnityEngine;
using CalbeTia;
using System;
using Brasatia.Common.Master;

namespace  Brasatia.Quest.Hotoke
{
    public class HotokeData
    {
        private HotokeFocusMaster master;
        private HotokeQuestActiveData hotokeQuest;

        public HotokeData(int hotoke_id, ResponseHotokequest data)
        {
            this.HotokeID = hotoke_id;
            this.Data = data;

            var now = CalbeTia.Object.SingletonMonoBehaviour<TimeSystemManager>.Instance.Now;
            // Keeps only a focus row whose start_at to end_at window includes now, with both ends
            // inclusive, and leaves master null when none matches.
            this.master = MasterDataManager.Data.HotokeFocus.Find(a => a.hotoke_id == hotoke_id && (DateTime.Parse(a.start_at) <= now && DateTime.Parse(a.end_at) >= now));

            SetActiveQuest(this.Data.active);
        }
        public int HotokeID { get; private set; }
        public ResponseHotokequest Data { get; private set; }
        public HotokeFocusMaster FocusMaster { get {  return master; } }
        public HotokeQuestActiveData HotokeQuest { get {  return hotokeQuest; } }

        private void SetActiveQuest(List<ResponseHotokequestActive> res)
        {
            // The response must contain an entry with this hotoke id that has at least one quest.
            // Only the first quest is used, and the quest id is fixed at 1.
            this.hotokeQuest = new HotokeQuestActiveData(this.HotokeID, 1, res.Find(a => a.hotoke_id == this.HotokeID).quest[0]);
        }
    }
}
