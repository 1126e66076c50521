/*
 * Serializable list of read line numbers, filled by ScenarioData.AddReadLine.
 */
using System;
using System.Collections.Generic;

namespace CalbeTia.NovelEngine.Data
{
	[Serializable]
	public class ReadLinesData
	{
		public List<int> lines = new List<int>();
	}
}
