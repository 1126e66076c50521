/*
 * One mission row in PointQuestMissionView's list. SetData stores the mission as the element's
 * Data; Clear empties the common icon's image only when one is set, so a row without a loaded icon
 * clears without error.
 */
using UnityEngine;
using UnityEngine.UI;

using Brasatia.Common;
using Brasatia.Quest.Point;
using UniRx;

namespace Brasatia.Quest
{
    public class PointMissionRewardNode : Element<PointQuestMissionData>
    {
        public Image statusImage;
        public Text missionTitle;

        public GameObject RewardIconHolder;
        public Text rewardHolder;

        public Sprite clearStatus;
        public Sprite lockStatus;
        public CommonIconImageAttacher commonIconAttacer;

        public override void Clear()
        {
            if (commonIconAttacer.image != null)
            {
                commonIconAttacer.image.Clear();
            }
        }

        public override void SetData(PointQuestMissionData data)
        {
            Data = data;
        }
    }
}
