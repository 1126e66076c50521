using Brasatia.Common;
using UnityEngine;

/// <summary>
/// Element list of mission rows (MissionRewardNode) built from the quest's missions.
/// </summary>
public class MissionRewardNodeList : ElementList<MissionRewardNode, Brasatia.Quest.QuestMissionData>
{
}
