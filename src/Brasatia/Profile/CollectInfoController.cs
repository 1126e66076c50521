/*
 * Fills the collection tab's text fields with "owned/total" pairs. It compares the player's cached
 * data in GameData and the profile response held by model against counts from master data. SetUp
 * must run only after model has stored its profile response, because several counts read
 * model.ResponseProfileData.
 */
using CalbeTia.Object;
using Brasatia.Protocol.DataFormat.UserData;
using System.Linq;
using UnityEngine;

namespace Brasatia.Profile
{
    public class CollectInfoController : MonoBehaviour
    {
        public ProfileModel model;

        public CollectInfoView view;

        public void SetUp()
        {
            // Each call counts the owned hotoke of one type against the master hotoke of that
            // type; for example, 2 owned of type 1 out of 8 in master data gives "2/8".
            SetHotokeCollectInfo(view.hotokeType1, 1);
            SetHotokeCollectInfo(view.hotokeType2, 2);
            SetHotokeCollectInfo(view.hotokeType3, 3);
            SetHotokeCollectInfo(view.hotokeType4, 4);
            view.totalHotokeNum.text = GameData.Instance.hotoke.Count() + "/" + MasterDataManager.Data.Hotoke.Count();
            // Distinct ids count kinds, not copies: three copies of equip 7 plus one of equip 9
            // count as 2 here, while zintuCount below shows 4 against max_equip.
            view.zintuCollectedCount.text = GameData.Instance.equip.Select(each => each.equip_id).Distinct().Count() + "/" + MasterDataManager.Data.Equip.Select(each => each.equip_id).Distinct().Count();
            view.seatCollectedCount.text = GameData.Instance.seat.Select(each => each.seat_id).Distinct().Count() + "/" + MasterDataManager.Data.Seat.Select(each => each.seat_id).Distinct().Count();
            view.zintuCount.text = GameData.Instance.equip.Count() + "/" + GameData.Instance.responseHomeFirst.user.max_equip;
            view.seatCount.text = GameData.Instance.seat.Count() + "/" + GameData.Instance.responseHomeFirst.user.max_seat;
            view.sceneryCount.text = model.ResponseProfileData.stats.scenery_count + "/" + MasterDataManager.Data.Scenery.Count();
            view.storyCount.text = model.ResponseProfileData.stats.scene_count.ToString() + "/" + MasterDataManager.Data.Scene.Count().ToString();
            // Only missions with status 3 are counted, and the total is the number of master
            // missions with id 100001 or above, the same range the model keeps in its list.
            view.titleCount.text = model.ResponseProfileData.mission.Count(each => each.status == 3).ToString() + "/" + MasterDataManager.Data.Mission.Count(each => each.mission_id >= 100001).ToString();
        }

        private void SetHotokeCollectInfo(UnityEngine.UI.Text text, int type)
        {
            var hotokeUserdataList = SingletonObject<GameData>.Instance.hotoke;
            // Owned hotoke are matched to master rows by hotoke_id to read their type, and the
            // denominator counts the master rows of that type.
            text.text = hotokeUserdataList.Count(hotokeData => MasterDataManager.Data.Hotoke.Find(master => master.hotoke_id == hotokeData.hotoke_id).type == type) + "/" + MasterDataManager.Data.Hotoke.Count(each => each.type == type);
        }
    }
}
