/*
 * Per-character data held in GlobalData and keyed by charId; AddSteel appends a steel id only when
 * it is absent, so each id appears once in the list.
 */
using System;
using System.Collections.Generic;

namespace CalbeTia.NovelEngine.Data
{
	[Serializable]
	public class CharacterGlobalData : ISerializableScenarioData<int>
	{
		public int charId;
		public List<string> steelId;

        public CharacterGlobalData(int charId)
        {
            this.charId = charId;
            steelId = new List<string>();
        }

        public void AddSteel(string id)
        {
            if (steelId.Contains(id))
            {
                return;
            }
            steelId.Add(id);
        }

		public int GetPrimaryKey()
		{
			return charId;
		}
	}
}
