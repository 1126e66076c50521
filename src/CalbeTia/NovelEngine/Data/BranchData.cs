/*
 * Records one branch choice: its id, which is also the key used to rebuild dictionaries after
 * deserialization, the chosen result, and whether that result currently counts.
 */
using System;

namespace CalbeTia.NovelEngine.Data
{
	[Serializable]
    public class BranchData : ISerializableScenarioData<string>
    {
        public string branchId;
        public int result;
        public bool enabled;
        public BranchData(string branchId, int result , bool enabled)
        {
            this.branchId = branchId;
            this.result = result;
            this.enabled = enabled;
        }

		public string GetPrimaryKey()
		{
			return branchId;
		}
    }
}
