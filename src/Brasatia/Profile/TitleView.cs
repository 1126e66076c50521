/*
 * Holds the inspector references for the title screen, which TitleViewController creates, fills
 * and reads. These are the equipped main and sub title images with their empty-slot placeholders,
 * the achieved count text, the filter tab, the title list, the popup prefabs and the live popup
 * instances.
 */
using UnityEngine;
using Brasatia.Common;
using Brasatia.Common.Master;
using UniRx;
using System.Linq;
using UnityEngine.UI;

namespace Brasatia.Profile
{
    public class TitleView : MonoBehaviour
    {
        public ProfileModel model;

        //現在選択している称号
        public TitleImage maintTitle;
        public TitleImage subtTitle;

        //枠だけでセットされていない場合のセットしていない
        public GameObject maintTitleUnset;
        public GameObject subtTitleUnset;

        public Text titleCount;

        public TabController filterTab;
        public TitleElementList titleElementList;

        public TitleSelectPopup titleSelectPopupPref;
        public TitleMissionSelectPopup titleMissionPopupPref;
        
        //インスタンス化したプレファブを所持する
        public TitleSelectPopup titleSelectPopup;
        /// <summary>
        /// Each popup field is overwritten whenever a new instance is created, so only the latest
        /// popup of each kind is reachable here.
        /// </summary>
        public TitleMissionSelectPopup titleMissionPopup;
        
        //報酬ポップアップのプレファブ
        public RewardPopup rewardPopupPref;

        //インスタンス化されたポップアップ
        public RewardPopup rewardPopup;
        
        public void Initialize()
        {
            filterTab.Initialize();
            titleElementList.Initialize();
        }

        /// <summary>
        /// Builds the count as closed user missions over master missions with id 100001 or above,
        /// so 4 closed of 20 gives 4/20, then loads both equipped titles; unlike the controller's
        /// SetUp it does not toggle the empty-slot placeholders.
        /// </summary>
        public void SetUp()
        {
            titleCount.text = model.ResponseProfileData.mission.Count((each) =>
            {
                return each.status == (int) MasterData.MissionStatus.CLOSE;
            }).ToString() + "/" + MasterDataManager.Data.Mission.Count((each) =>
            {
                return each.mission_id >= 100001;
            }).ToString();

            maintTitle.titleID = GameData.Instance.responseHomeFirst.user.title_id1;
            maintTitle.Load();
            subtTitle.titleID = GameData.Instance.responseHomeFirst.user.title_id2;
            subtTitle.Load();
        }

    }
}
