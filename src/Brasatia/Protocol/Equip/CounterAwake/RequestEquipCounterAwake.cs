/*
 * Counter-awake request body naming one equip by serial_id.
 */
using System;

namespace Brasatia.Protocol.Equip.CounterAwake
{
    [Serializable]
    public partial class RequestEquipCounterAwake
    {
		public int serial_id;
    }
}
