/*
 * A currency_id with its quantity, listed in ResponseUserData.currency.
 */
using System;

namespace Brasatia.Protocol.DataFormat.UserData
{
    [Serializable]
    public partial class UserCurrency
    {
		public int currency_id;
		public int quantity;
    }
}
