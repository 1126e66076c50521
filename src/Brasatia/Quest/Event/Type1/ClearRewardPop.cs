/*
 * Popup listing event clear rewards; lastClearQuestID is set before UpdateElement because the
 * list's override reads it to mark cleared entries.
 */
using System.Collections.Generic;
using Brasatia.Common;
using EventQuestClearRewardMaster = Brasatia.Common.Master.EventQuestClearRewardMaster;

namespace Brasatia.Quest.Event.Type1
{
    public class ClearRewardPop : CommonPopup
    {
        public EventQuestClearRewardNodeList elementList;

        public void Show(int lastClearQuestID, List<EventQuestClearRewardMaster> list)
        {
            elementList.lastClearQuestID = lastClearQuestID;
            elementList.UpdateElement(list);
        }
    }
}
