/*
 * Castoff request body naming one party by party_id.
 */
using System;

namespace Brasatia.Protocol.Equip.Castoff
{
    [Serializable]
    public partial class RequestEquipCastoff
    {
		public int party_id;
    }
}
