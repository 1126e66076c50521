/*
 * Loads a story table for a character and story, finds the row whose first column equals a
 * scenario id, and wraps that row in StoryInfo. StoryInfo parses a row with six fixed columns
 * followed by one column per language. It then evaluates the '|'-separated "lower/upper/nextId"
 * conditions against a favorability value, checks items that unlock the story, and lists the
 * prerequisite scenarios.
 */
using UnityEngine;

using System.Collections.Generic;

using CalbeTia.Object;
using CalbeTia.NovelEngine.MasterEx;

namespace CalbeTia.NovelEngine.MasterEx
{
	public class StoryImpl : Base {}
	
	public class Story : SingletonObject<StoryImpl>
	{
		public static List<string[]> Load(int charId, int storyId)
		{
			return Instance.Load(new string[] { charId.ToString(), storyId.ToString() });
		}

		public static StoryInfo Get(int charId, int storyId, int scenarioId)
		{
			var scenarioIdStr = scenarioId.ToString();
			// The table is reloaded on every call and searched linearly.
			var datas = Load(charId, storyId);
			foreach (var data in datas)
			{
				if (data[0] == scenarioIdStr)
				{
					return new StoryInfo(data);
				}
			}
			// A missing scenario throws instead of returning null.
			throw new UnityException(string.Format("not found story. charId={0},storyId={1},scenarioId={2}", charId, storyId, scenarioId));
		}
	}

	public class StoryInfo
	{
		public int storyId;

		public string conditions;

		public string beforeIds;

		public string[] title;

		public string[] header;

		public string file;

		public string[] openItems;

		public int afterFlag;

		public StoryInfo(string[] data)
		{
            storyId = int.Parse(data[0]);
			file = data[1];
			openItems = data[2].Split('|');
			conditions = data[3];
			beforeIds = data[4];

			// Columns 0 to 5 are fixed and the language columns start at 6; for example, an
			// 8-column row gives two languages, and a row with exactly six columns throws.
			var num = data.Length - 6;

			if (num == 0)
			{
				throw new UnityException("no lang data. " + string.Join(" ", data));
			}

			header = new string[num];
            title = new string[num];
			for (int i = 0; i < num; ++i)
            {
				var t = data[6+i].Split('|');
				// A language cell without '|' is a bare title with an empty header, while "h|t"
				// splits into a header and a title.
				if (t.Length == 1)
				{
					header[i] = string.Empty;
					title[i] = t[0];
				}
				else
				{
					header[i] = t[0];
					title[i] = t[1];
				}
            }

			afterFlag = int.Parse(data[5]);

		}

		public string Header(SystemLanguage lang)
		{
			int lidx = Localization.LangToIndex(lang);

			// The language index is 1-based, so index 1 maps to column 6.
			if (lidx < 1 || lidx > header.Length)
			{
				throw new UnityException("not found lang. value=" + lang);
			}

			return header[lidx-1];
		}

		public string Title(SystemLanguage lang)
		{
			int lidx = Localization.LangToIndex(lang);

			if (lidx < 1 || lidx > title.Length)
			{
				throw new UnityException("not found lang. value=" + lang);
			}

			return title[lidx-1];
		}

		public bool IsOpen(string[] items)
		{
			// The single value "none" unlocks the story without any items.
			if (openItems.Length == 1 && openItems[0] == "none")
			{
				return true;
			}

			foreach (var item in items)
			{
				foreach (var id in openItems)
				{
					if (item == id)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// 次のナンバーを取得する。
		/// </summary>
		/// <param name="friendly"></param>
		/// <returns></returns>
		public int Next(int friendly)
		{
			// The first matching entry in order wins, and a 0/0 entry matches any value. For
			// example, "0/10/2|11/99/3" with friendly 15 returns 3, and a value matching no entry
			// throws.
			var conditionsArray = conditions.Split('|');
			foreach (var condition in conditionsArray)
			{
				var data = condition.Split('/');
				var lowerConFri = int.Parse(data[0]); //好感度下限値
				var upperConFri = int.Parse(data[1]); //好感度上限値
				var nextId      = int.Parse(data[2]); // 読むことができるストーリー

				// 最初の一回
				if (lowerConFri == 0 && upperConFri == 0)
				{
					return nextId;
				}

				if (lowerConFri <= friendly && friendly <= upperConFri)
				{
					return nextId;
				}
			}

			throw new UnityException(string.Format("scenario bad condition. friendly={0},condition={1}", friendly, conditions));
		}

		public bool CanRead(int nextId, int friendly)
		{
			var conditionsArray = conditions.Split('|');
			foreach (var condition in conditionsArray)
			{
				var data = condition.Split('/');
				var lowerConFri = int.Parse(data[0]); //好感度下限値
				var upperConFri = int.Parse(data[1]); //好感度上限値
				var id      	= int.Parse(data[2]); // 読むことができるストーリー

				// nextIdと違うのはスキップ
				if (id != nextId)
				{
					continue;
				}

				// 最初の一回
				if (lowerConFri == 0 && upperConFri == 0)
				{
					return true;
				}

				// Unlike Next, this also accepts a value above the upper bound: with "0/10/2",
				// CanRead(2, 15) is true while Next(15) throws.
				if ((lowerConFri <= friendly && friendly <= upperConFri) || upperConFri < friendly)
				{
					return true;
				}
			}

			return false;
		}

		public List<int[]> Before()
		{
			var list = new List<int[]>();

			// Each '|'-separated entry must be "charId/storyId/scenarioId" with three integers, or
			// int.Parse throws.
			var beforeIdsArray = beforeIds.Split('|');
			foreach (var beforeId in beforeIdsArray)
			{
				var data = beforeId.Split('/');
				var charId = int.Parse(data[0]);
				var storyId = int.Parse(data[1]);
				var scenarioId = int.Parse(data[2]);

				var arr = new int[] { charId, storyId, scenarioId };
				list.Add(arr);
			}

			return list;
		}

		/// <summary>
		/// 次のシナリオにいけるかどうかチェックするために、次に行くことができる回数を取得する。
		/// </summary>
		/// <returns></returns>
		public int GetNextCount()
		{
			var availableScenarios = new List<string>();

			var conditionsArray = conditions.Split('|');
			foreach (var condition in conditionsArray)
			{
				var data = condition.Split('/');
				var lowerConFri = int.Parse(data[0]); //好感度下限値
				var upperConFri = int.Parse(data[1]); //好感度上限値
				var nextId      = int.Parse(data[2]); // 読むことができるストーリー

				// Every entry except "0/0/0" is counted.
				if (lowerConFri != 0 || upperConFri != 0 || nextId != 0)
				{
					availableScenarios.Add(condition);
				}
			}

			return availableScenarios.Count;
		}
	}
}
