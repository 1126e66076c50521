/*
 * Tracks one scenario's read lines and its status, which starts at CLOSE, and is keyed by
 * scenarioId; charId and storyId record which character and story it belongs to.
 */
using System;

namespace CalbeTia.NovelEngine.Data
{
	[Serializable]
	public class ScenarioData : ISerializableScenarioData<int> , IScenarioProgress
	{
		public int charId;
        public int storyId;
		public int scenarioId;
		
		/// <summary>
		/// 既読行
		/// </summary>
		public ReadLinesData readLines;

		/// <summary>
		/// スクリプトの状態
		/// </summary>
		public ScenarioProgress status;

		public ScenarioData(int charId, int storyId, int scenarioId)
		{
			this.charId = charId;
            this.storyId = storyId;
			this.scenarioId = scenarioId;

			readLines = new ReadLinesData();
			status = ScenarioProgress.CLOSE;
        }

		public void AddReadLine(int line)
		{
			// A line that is already recorded is skipped, so each line number is stored once; the
			// check scans the whole list.
			if (readLines.lines.Contains(line) == false)
			{
				readLines.lines.Add(line);
			}
		}

		public bool IsReadLine(int line)
		{
			return readLines.lines.Contains(line);
		}

		public int GetPrimaryKey()
		{
			return scenarioId;
		}

		public ScenarioProgress GetProgressStatus()
		{
			return status;
		}
	}
}
