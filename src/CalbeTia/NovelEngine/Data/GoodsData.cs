/*
 * Marks one acquired item by its id, which is also its key, and stamps it at construction with the
 * local time as a formatted string.
 */
using CalbeTia;
using System;

namespace CalbeTia.NovelEngine.Data
{
	[Serializable]
	public class GoodsData : ISerializableScenarioData<string>
	{
		public string goods;
		public string date;
		public GoodsData(string id)
		{
			goods = id;
			date = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
		}

		public string GetPrimaryKey()
		{
			return goods;
		}
	}
}
