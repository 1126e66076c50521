/*
 * Reply pairing an OtherUser profile with one UserHotoke and one UserEquip.
 */
using System;
using Brasatia.Protocol.DataFormat.Common;
using Brasatia.Protocol.DataFormat.UserData;

namespace Brasatia.Protocol.User.Get
{
    [Serializable]
    public partial class ResponseUserGet
    {
		public OtherUser user;
		public UserHotoke hotoke;
		public UserEquip equip;
    }
}
