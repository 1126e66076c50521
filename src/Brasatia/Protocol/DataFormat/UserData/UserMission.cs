/*
 * A mission_id with status, numerator and progress, all ints.
 */
using System;

namespace Brasatia.Protocol.DataFormat.UserData
{
    [Serializable]
    public partial class UserMission
    {
		public int mission_id;
		public int status;
		public int numerator;
		public int progress;
    }
}
