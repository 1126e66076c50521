/*
 * Holds one daily-quest area. The constructor creates its single NORMAL-grade DailyQuestData, and
 * SetReqponse stores a response and passes it on, so GetQuestList reflects the last response
 * given. GetMaster looks up and caches the area's master row.
 */
using System.Collections.Generic;
using Brasatia;
using Brasatia.Common.Master;
using Brasatia.Protocol.Quest;

namespace Brasatia.Quest
{
	public class DailyAreaData
	{
		public int AreaID { get; private set; }
		public ResponseQuestDaily Response { get; private set; }

		private DailyQuestData areaQuest;
		private AreaMaster areaMaster;

		public DailyAreaData(int areaID)
		{
			AreaID = areaID;
			SetQuest();
		}

		public void SetReqponse(ResponseQuestDaily response){
			Response = response;
			areaQuest.SetResponceData(Response);
		}
		
		private void SetQuest()
		{
			areaQuest = new DailyQuestData(AreaID, (int) AbstractQuestData.QuestGrade.NORMAL);
        }

        public List<QuestData> GetQuestList()
		{
			return areaQuest.QuestList;
		}


		public AreaMaster GetMaster() {
			if (areaMaster == null) {
				areaMaster = MasterDataManager.Data.QuestArea.Find(each => each.area_id == AreaID);
			}

			return areaMaster;
		}
	}
}
