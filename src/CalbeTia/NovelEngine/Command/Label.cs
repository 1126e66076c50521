/*
 * Marks a named jump target in a script. It does nothing at run time, and Collect builds the map
 * from label to line.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalbeTia.NovelEngine.Command
{
	public class Label : AbstractCommand
	{
		public override void Validate()
		{
			if (this.parameters.Length != 2)
			{
				throw new UnityException("invalid parameters : " + string.Join("\t", this.parameters));
			}
		}

		public override void CommandExecute()
		{
		}

		/// <summary>
		/// Scans every row. For each row whose first cell is the label command name, it maps the
		/// trimmed label to the row's index; a repeated label throws with its line and value. Empty
		/// input gives an empty map.
		/// </summary>
		public static Dictionary<string, int> Collect(List<string[]> data)
		{
			Dictionary<string, int> result = new Dictionary<string, int>();
			int count = data.Count;
			for (int i = 0; i < count; i++)
			{
				if (!(data[i][0] != "ラベル"))
				{
					if (result.ContainsKey(data[i][1]))
					{
						throw new UnityException(string.Format("duplicate label. line={0},value={1}", i, data[i][1]));
					}
					result.Add(data[i][1].Trim(), i);
				}
			}
			return result;
		}
	}
}
