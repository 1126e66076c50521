/*
 * Describes a sort key: which property to compare, how to compare it, and optionally the allowed
 * values per property used for filtering.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brasatia.Common
{
	[System.Serializable]
	public class SortProperty
	{
		public enum OrderBy
		{
			ascending,
			deascending,
		}

		public enum PropertyType
		{
			numeric_int,
			jp_name,
			time_long,
		}

		public PropertyType propertyType;
		public string propertyName;
		public Dictionary<string, List<int>> filter;
	}
}
