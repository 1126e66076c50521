/*
 * Holds the hotoke picker's scene references: the view of the selected member, the prefab it is
 * created from, and its parent object.
 */
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Common;

namespace Brasatia.Formation
{
    public class HotokeListView : HotokeListViewBase
    {
        /// <summary>
        /// 選択中御仏
        /// </summary>
        public PartyMemberView targetHotokeMemberView;

        public PartyMemberView partyMemberViewPref;

        public GameObject targetHotokeMemberHolder;
    }
}
