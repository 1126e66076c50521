/*
 * Holds one story's scenarios, keyed by scenario id, and its branch choices, keyed by branch id.
 * Scenario creates any missing ScenarioData tagged with this story's character and story ids, and
 * the branch methods write, toggle and read BranchData entries. Progress is aggregated from the
 * scenarios, friendliness is computed from the branches by Branch.GetTotalPoint, and both
 * dictionaries are mirrored into lists for serialization.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalbeTia.NovelEngine.Data
{
	[Serializable]
	public class StoryData : ISerializableScenarioData<int>, IScenarioProgress, ISerializationCallbackReceiver
	{
		public int charId;
        public int storyId;
		public Dictionary<int, ScenarioData> scenario;
        
		/// <summary>
		/// 分岐
		/// 
		/// 分岐項目->結果
		/// 
		/// Key=分岐名 Obj=選択したラベル
		/// </summary>
		public Dictionary<string, BranchData> branch;
        
        public StoryData(int charId, int storyId)
		{
			this.charId = charId;
            this.storyId = storyId;
			this.scenario = new Dictionary<int, ScenarioData>();
            branch = new Dictionary<string, BranchData>();
        }

        public ScenarioData Scenario(int scenarioId)
        {
            if(!scenario.ContainsKey(scenarioId))
            {
                scenario.Add(scenarioId, new ScenarioData(this.charId,this.storyId , scenarioId));
            }
            return scenario[scenarioId];
        }
        public void SetBranchResult(string branchId, int result, bool status = true)
        {
            if (branch.ContainsKey(branchId))
            {
                // The entry is replaced with a new BranchData rather than edited, so any earlier
                // enabled flag is overwritten by status.
                branch[branchId] = new BranchData(branchId, result, status);
            } else {
                branch.Add(branchId, new BranchData(branchId, result, status));
            }
        }
        public void SetBranchStatus(string branchId, bool status)
        {
            // Unknown ids are ignored, and no entry is created.
            if (branch.ContainsKey(branchId))
            {
                branch[branchId].enabled = status;
            }
        }
        public int GetBranchResult(string branchId)
        {
            if (!branch.ContainsKey(branchId))
            {
                return 0;
            }

            // Returns 0 for an unknown or disabled branch, which cannot be told apart from a
            // stored result of 0; e.g. after SetBranchResult("a", 2) and SetBranchStatus("a",
            // false) this returns 0, and re-enabling returns 2 again because result is kept.
            return branch[branchId].enabled ? branch[branchId].result : 0;
        }
		public int GetPrimaryKey()
		{
			return this.storyId;
		}

		public ScenarioProgress GetProgressStatus()
		{
			return UserScenarioDataUtil.GetProgressStatus(scenario);
		}

		/// <summary>
		/// 親密度
		/// </summary>
		/// <returns></returns>
		public int GetFriendly()
		{
			return Branch.GetTotalPoint(branch);
		}

		// Dictionary<,>はSerializableじゃないので変換して管理
		[SerializeField]
		private List<BranchData> branchValues;
		[SerializeField]
		private List<ScenarioData> scenarioValues;

		public void OnBeforeSerialize()
		{
			branchValues = SerializableScenarioData.ToSerializable(branch);
			scenarioValues = SerializableScenarioData.ToSerializable(scenario);
		}

		public void OnAfterDeserialize()
		{
			branch = SerializableScenarioData.FromDeserializable<string, BranchData>(branchValues);
			scenario = SerializableScenarioData.FromDeserializable<int, ScenarioData>(scenarioValues);
		}
	}
}
