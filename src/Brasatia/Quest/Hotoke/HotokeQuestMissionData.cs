/*
 * Mission state paired with the master row it was built from.
 */
using UnityEngine;
using Brasatia.Common.Master;

namespace Brasatia.Quest.Hotoke
{
    public class HotokeQuestMissionData : AbstractQuestMissionData
    {
        public HotokeQuestMissionMaster master;
    }
}
