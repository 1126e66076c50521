/*
 * Holds the Text references that CollectInfoController.SetUp writes into; each receives a
 * "count/total" or "count/limit" string and has no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Profile
{
    public class CollectInfoView : MonoBehaviour
    {
        public Text hotokeType1;

        public Text hotokeType2;

        public Text hotokeType3;

        public Text hotokeType4;

        public Text totalHotokeNum;

        public Text zintuCollectedCount;

        public Text seatCollectedCount;

        public Text storyCount;

        public Text sceneryCount;

        public Text titleCount;

        public Text zintuCount;

        public Text seatCount;
    }
}
