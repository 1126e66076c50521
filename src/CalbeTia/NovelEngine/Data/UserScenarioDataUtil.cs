/*
 * Aggregates child statuses: an empty dictionary gives CLOSE, any OPEN returns OPEN at once, all
 * COMPLETE gives COMPLETE, and any other mix gives UNREAD; e.g. {COMPLETE, CLOSE} yields UNREAD.
 */
using System.Collections.Generic;

namespace CalbeTia.NovelEngine.Data
{
	public static class UserScenarioDataUtil
	{
		public static ScenarioProgress GetProgressStatus<T>(Dictionary<int, T> dataList) where T : IScenarioProgress
		{
			if (dataList.Count == 0)
			{
				return ScenarioProgress.CLOSE;
			}

			bool all_complete = true;
			foreach (KeyValuePair<int, T> d in dataList)
			{
				ScenarioProgress s = d.Value.GetProgressStatus();
				if (s == ScenarioProgress.OPEN)
				{
					return ScenarioProgress.OPEN;
				}
				else if (s != ScenarioProgress.COMPLETE)
				{
					all_complete = false;
				}
			}

			return all_complete ? ScenarioProgress.COMPLETE : ScenarioProgress.UNREAD;
		}
	}
}
