/*
 * Daily quest list screen with one tab per weekday. Each tab shows the icon of the first reward of
 * that day's lowest quest_id quest, and the current tab's icon follows the reward of the selected
 * quest.
 */
using Brasatia.Common;
using Brasatia.Common.Master;
using CalbeTia.Object;
using System.Linq;
using CalbeTia;

namespace Brasatia.Quest
{
    public class DailyQuestList : QuestList
    {
        public TabController daySymbol;

        /// <summary>
        /// Icon inside the selected tab's contents; SetArea assigns it and SelectElement reloads
        /// it.
        /// </summary>
        CommonIconImageAttacher todaySymbol;

        public override void SetArea(AreaData areaData,int questID = 0,int grade = 1)
        {
            // Tab i stands for the weekday whose DayOfWeek value is i (Sunday 0 to Saturday 6), so
            // today's tab is selected before the loop.
            daySymbol.TabSelect((int)SingletonMonoBehaviour<TimeSystemManager>.Instance.Now.DayOfWeek);

            for (int i = 0; i < daySymbol.tabs.Count; i++)
            {
                int areaID = MasterDataManager.Data.QuestArea
                     .Find(each=> each.open_day == model.GetOpenDayNum((System.DayOfWeek)i)).area_id;

                var questList = MasterDataManager.Data.Quest
                    .FindAll((QuestMaster each) => each.area_id == areaID)
                    .OrderBy(each => each.quest_id).ToList();

                // First item of the lowest quest_id quest in that day's area.
                var item = questList.First().GetItemList.Value.list.First();

                if (daySymbol.CurrentSelectIndex == i)
                {
                    todaySymbol = daySymbol.tabs[i].selectedContens.GetComponentInChildren<CommonIconImageAttacher>();
                }
                else
                {
                    daySymbol.tabs[i].tab.gameObject.GetComponentInChildren<CommonIconImageAttacher>().Load(item.object_id, item.object_type, AssetBundleLoadImage.Size.small);
                }
            }

            // Called after the loop, so todaySymbol is already set if the base class selects an
            // element.
            base.SetArea(areaData, questID, grade);
        }

        protected override void SelectElement(QuestNode node)
        {
            base.SelectElement(node);
            QuestMaster.Item item = node.Data.GetItemList().Value.list.First();
            todaySymbol.Load(item.object_id, item.object_type,AssetBundleLoadImage.Size.medium);
        }
    }
}
