/*
 * Builds the scenario rows the novel engine plays: when the static isDebug flag is set it parses a
 * tab-separated text asset from Resources, otherwise it asks Scenario.Load for story 1, scenario
 * 1, character 1.
 */
using System;
using System.Collections.Generic;
using CalbeTia.MVC;
using CalbeTia.NovelEngine;
using CalbeTia.NovelEngine.MasterEx;
using UnityEngine;
using System.Linq;
using System.Text.RegularExpressions;

namespace Brasatia.BattleAdv
{
	public class BattleAdvModel : ModelBase
	{
		public List<string[]> scenarioData;
		public static bool isDebug = true;
		
		protected override void Release()
		{
		}
		
		#region シナリオデータの作成

		public static BattleAdvModel CreateScenarioData()
		{
			BattleAdvModel model = new BattleAdvModel();
			if (isDebug)
			{
				TextAsset t = Resources.Load("balloon_test") as TextAsset;
				string loadString = t.text;
				string[] line = loadString.Split('\n');
	 
				List<string[]> data = new List<string[]>(line.Length+1);
				for (int i = 0; i < line.Length; ++i)
				{
					// Each line becomes one row of columns, e.g. "a\tb \r" gives ["a","b"]; an
					// empty line yields the one-element row [""].
					data.Add(line[i].Trim(' ', '\r').Split('\t'));
				}
				
				model.scenarioData = data;
			}
			else
			{
				int storyId = 1;
				int scenarioId = 1;
				int charId = 1;

				model.scenarioData = Scenario.Load(storyId, scenarioId, charId);
			}
			
			return model;
		}
		#endregion
		
		private static string CurrentDirectory()
		{
			return Environment.CurrentDirectory;
		}
		
		/// <summary>
		/// Drops empty lines and unescapes the rest; returns the raw split when it has at most one
		/// piece or when no line survives.
		/// </summary>
		private static string[] SplitData(string str)
		{
			var data = str.Split('\n');
			if (data.Length <= 1)
			{
				return data;
			}
			
			List<string> subData = new List<string>();
			for (int i = 0; i < data.Length; ++i)
			{
				if (data[i].Length != 0)
				{
					subData.Add(Regex.Unescape(data[i]));
				}
				
			}
			if (subData.Count == 0)
			{
				return data;
			}
			
			return subData.ToArray();
			
		}
	}
}
