/*
 * Create reply with two int fields, tut1_3 and tut2_3.
 */
using System;

namespace Brasatia.Protocol.User.UserCreate
{
    [Serializable]
    public partial class ResponseUserCreate
    {
		public int tut1_3;
		public int tut2_3;
    }
}
