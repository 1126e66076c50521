/*
 * Loads a scenario's rows through the ScenarioImpl singleton, keyed by character, story and
 * scenario ids passed as strings.
 */
using UnityEngine;

using System.Collections.Generic;

using CalbeTia.Object;

namespace CalbeTia.NovelEngine.MasterEx
{
	// --- Scenario.cs ---
	public class Scenario : SingletonObject<ScenarioImpl>
	{
		public static List<string[]> Load(int charId, int storyId, int scenarioId)
		{
			return Instance.Load(new string[] { charId.ToString(), storyId.ToString(), scenarioId.ToString() });
		}
	}
}
