/*
 * A bill_id with its quantity, listed in ResponseUserData.bills.
 */
using System;

namespace Brasatia.Protocol.DataFormat.UserData
{
    [Serializable]
    public partial class UserBill
    {
		public int bill_id;
		public int quantity;
    }
}
