/*
 * Maps each RestrictedAge to the purchase cap that UnderageConfirmWindow displays.
 */
using System.Collections.Generic;

namespace Brasatia.Shop
{
	/// <summary>
	/// サーバに定義されているのと同じ
	/// </summary>
	public class ShopConsts
	{
        /// <summary>
        /// Indexing an age missing from this map throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<RestrictedAge, int> maxAmounts = new Dictionary<RestrictedAge, int>
        {
            { RestrictedAge.MIN_AGE_16, 5000 },
            { RestrictedAge.UNDER_19, 20000 },
            { RestrictedAge.OVER_20, -1 }
        };
    }
}
