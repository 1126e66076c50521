/*
 * A list of reward elements fed with RewardInfo; all behavior comes from ElementList.
 */
using Brasatia.Common;
using Brasatia.Protocol.DataFormat.Common;
using UnityEngine;

namespace Brasatia.Battle
{
    public class RewardElementList : ElementList<ResultRewardElement, RewardInfo>
    {
    }

}
