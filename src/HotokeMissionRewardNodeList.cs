using Brasatia.Common;
using UnityEngine;

/// <summary>
/// Element list of mission rows (HotokeMissionRewardNode) built from the hotoke quest's missions.
/// </summary>
public class HotokeMissionRewardNodeList : ElementList<HotokeMissionRewardNode, Brasatia.Quest.Hotoke.HotokeQuestMissionData>
{
}
