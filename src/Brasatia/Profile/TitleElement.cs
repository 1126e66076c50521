/*
 * One entry in the title list, showing a mission's reward title image with attention and set
 * markers. SetData takes the title id from the mission's object_type 10 reward row, and Clear
 * resets the image, both markers and TitleID.
 */
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia.Object;

namespace Brasatia.Profile
{
    public class TitleElement : Element<UserMission>
    {
        public int TitleID { get; private set; }
        public TitleImage titleImage;
        public GameObject attentionSymbol;
        public GameObject setSymbol;

        public override void Clear()
        {
            titleImage.Clear();
            TitleID = 0;
            attentionSymbol.SetActive(false);
            setSymbol.SetActive(false);
        }

        public override void SetData(UserMission data)
        {
            Data = data;
            // 報酬の称号のobject_idを取得
            TitleID = MasterDataManager.Data.MissionReward.Find(each => each.mission_id == data.mission_id && each.object_type == 10).object_id;
            // Status 1 loads title id 0 instead of the mission's title, so that title's image is
            // not shown yet.
            if (data.status != 1)
            {
                titleImage.titleID = TitleID;
            }
            else
            {
                titleImage.titleID = 0;
            }
            titleImage.Load();
            attentionSymbol.SetActive(data.status == 2);
            // The set marker needs status 3 and the title in either of the user's two title slots;
            // for example, title_id2 12 with TitleID 12 turns it on.
            setSymbol.SetActive(data.status == 3 && (GameData.Instance.responseHomeFirst.user.title_id1 == TitleID || GameData.Instance.responseHomeFirst.user.title_id2 == TitleID));
        }
    }
}
