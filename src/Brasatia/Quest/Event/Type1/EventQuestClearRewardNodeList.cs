/*
 * Clear reward list that, after the base update, shows clearMark on each element whose quest_id is
 * at most lastClearQuestID; for example, 5 marks the rewards for quests 1 to 5.
 */
using System.Collections.Generic;
using Brasatia.Common;
using Brasatia.Common.Master;

namespace Brasatia.Quest.Event.Type1
{
    public class EventQuestClearRewardNodeList : ElementList<EventQuestClearRewardNodeElement, EventQuestClearRewardMaster>
    {
        //前回クリアしたクエストID(+これ以下のゲート)をアクティブ化するため
        public int lastClearQuestID;

        public override void UpdateElement(List<EventQuestClearRewardMaster> list, bool refreshSelect = true)
        {
            base.UpdateElement(list, refreshSelect);

            for (int i = 0; i < elementBuffer.Count; i++)
            {
                elementBuffer[i].clearMark.SetActive(elementBuffer[i].Data.quest_id <= lastClearQuestID);
            }
        }
    }
}
