/*
 * Entry of ResponseUserData.mandala, which nests rarity boards, which in turn nest circles of
 * square ids.
 */
using System;
using System.Collections.Generic;

namespace Brasatia.Protocol.DataFormat.MandalaData
{
    [Serializable]
    public partial class MandalaStatus
    {
		public int mandala_id;
		public int is_got_bonus;
		public List<MandalaRarityBoard> rarity_boards;
    }
}
