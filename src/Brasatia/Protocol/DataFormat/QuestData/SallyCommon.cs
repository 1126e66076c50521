/*
 * Route and guest ids, a scene int array, and a battle part holding member info.
 */
using System;

namespace Brasatia.Protocol.DataFormat.QuestData
{
    [Serializable]
    public partial class SallyCommon
    {
		public int route_id;
		public int guest_id;
		public int[] scene;
		public SallyCommonBattle battle;
    }
}
