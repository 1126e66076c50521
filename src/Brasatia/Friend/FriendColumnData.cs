/*
 * Turns one OtherUser from the server into the fields a friend-list row and its confirm dialog
 * read, tagged with the list it came from. The constructor copies fields straight across; only the
 * last-login text is derived.
 */
using System;
using Brasatia.Protocol.DataFormat.Common;

namespace Brasatia.Friend
{
    /// <summary>
    /// フレンド一覧の1ユーザー分のデータ
    /// </summary>
    public class FriendColumnData
    {
        public ListType type;           // どの一覧のデータか
        public string userId;
        public string name;
        public int hotokeId;            // パートナーの神仏
        public int equipmentId;         // お気に入りの仏具
        public int userLevel;
        public string lastLogin;        // 最終ログインの表示文言
        public TimeSpan span;           // 最終ログインからの経過時間
        public string createdAt;        // フレンド登録日時
        public string comment;
        public int mainTitle;
        public int subTitle;
        public OtherUser otherUser;     // 元のユーザー情報（庭園訪問用）

        /// <summary>
        /// The last-login span must be computed before its text, because LastLoginDiffStr is given
        /// that span. Swapping the two lines would format a zero TimeSpan. The whole OtherUser is
        /// also kept, so a garden visit can use more than the copied fields.
        /// </summary>
        public FriendColumnData(ListType type, OtherUser user)
        {
            this.type = type;
            this.otherUser = user;
            this.userId = user.user_id;
            this.name = user.name;
            this.hotokeId = user.partner_id;
            this.equipmentId = user.favorite_equip_id;
            this.userLevel = user.level;
            this.span = FriendUtil.LoginDiffTime(user.last_login_at);
            this.lastLogin = FriendUtil.LastLoginDiffStr(this.span);
            this.createdAt = user.created_at;
            this.comment = user.introduction;
            this.mainTitle = user.title_id1;
            this.subTitle = user.title_id2;
        }
    }
}
