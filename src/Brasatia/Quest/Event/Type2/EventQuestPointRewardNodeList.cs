/*
 * Reward list that, after the base class fills its rows, marks each row whose required points the
 * player has reached.
 */
using System.Collections.Generic;
using Brasatia.Common;
using Brasatia.Common.Master;

namespace Brasatia.Quest.Event.Type2
{
    public class EventQuestPointRewardNodeList : ElementList<EventQuestPointRewardNodeElement, EventPointRewardMaster>
    {
        public int playerEventPoint = 0;

        public override void UpdateElement(List<EventPointRewardMaster> list, bool refreshSelect = true)
        {
            base.UpdateElement(list, refreshSelect);
            for (int i = 0; i < elementBuffer.Count; ++i)
            {
                // A reward counts as reached when its point is at most playerEventPoint, e.g. 500
                // needed with 500 held shows the mark; playerEventPoint must be set before
                // UpdateElement.
                elementBuffer[i].clearMark.SetActive(elementBuffer[i].Data.point <= playerEventPoint);
            }
        }
    }
}
