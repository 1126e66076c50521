/*
 * Pairs a consumable_id with a quantity, both ints.
 */
using System;

namespace Brasatia.Protocol.User.Point
{
    [Serializable]
    public partial class RequestUserPoint
    {
		public int consumable_id;
		public int quantity;
    }
}
