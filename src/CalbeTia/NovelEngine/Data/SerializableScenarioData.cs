/*
 * Converts keyed dictionaries to plain lists for serialization and back. ToSerializable keeps only
 * the values. FromDeserializable rekeys each value by its GetPrimaryKey, so a round trip keeps an
 * entry under the same key only if its dictionary key equalled its primary key, and duplicate
 * primary keys make Dictionary.Add throw ArgumentException.
 */
using System;
using System.Collections.Generic;

namespace CalbeTia.NovelEngine.Data
{
	public static class SerializableScenarioData
	{
		public static List<TValue> ToSerializable<TKey, TValue>(Dictionary<TKey, TValue> dataList) where TValue : ISerializableScenarioData<TKey>
		{
			// List<T> の要素数を確定して生成
			List<TValue> d = new List<TValue>(dataList.Count);

			foreach (KeyValuePair<TKey, TValue> data in dataList)
			{
				d.Add(data.Value);
			}

			return d;
		}

		public static Dictionary<TKey, TValue> FromDeserializable<TKey, TValue>(List<TValue> dataValues) where TValue : ISerializableScenarioData<TKey>
		{
			Dictionary<TKey, TValue> d = new Dictionary<TKey, TValue>(dataValues.Count);

			for (int i = 0; i < dataValues.Count; i++)
			{
				d.Add(dataValues[i].GetPrimaryKey(), dataValues[i]);
			}

			return d;
		}
	}

}
