/*
 * Row that shows another user's partner hotoke, name, level and last-login text; a click on
 * inputImage invokes OnClick.
 */
using UnityEngine;
using UnityEngine.UI;

using UniRx;
using UniRx.Triggers;

using Brasatia.Protocol.DataFormat.Common;
using Brasatia.Friend;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using System;


namespace Brasatia.Garden
{
    public class OtherUserInfoSmall : MonoBehaviour
    {
        public Action OnClick;

        public bool isClick;
        [SerializeField] FriendHotokeIcon hotokeIcon;
        public Image inputImage;
        public Text userNameText;
        public Text userRankText;
        public Text lastLoginTimeText;


        void Start()
        {
            // OnClick is called without a null check, so the owner must set it before the row can
            // be clicked.
            inputImage.OnPointerClickAsObservable().Subscribe(_ => OnClick());
        }

        public void SetData(OtherUser otherUser)
        {
            var data = new FriendHotokeData(otherUser.partner_id);
            this.hotokeIcon.Load(data);
            this.userNameText.text = otherUser.name;
            this.userRankText.text = otherUser.level.ToString();
            this.lastLoginTimeText.text = User.GetLastLoginTimeText(otherUser.last_login_at);
        }
    }
}
