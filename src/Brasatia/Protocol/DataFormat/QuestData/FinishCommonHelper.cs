/*
 * Helper section of FinishCommon: two int fields plus an OtherUser profile.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class FinishCommonHelper
    {
		public int is_friend;
		public int is_requestable;
		public Common.OtherUser info;
    }
}
