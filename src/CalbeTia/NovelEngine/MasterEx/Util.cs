/*
 * Splits text into lines, trims spaces and CR/LF, skips empty lines and lines starting with '#',
 * then unescapes backslash sequences and splits on tabs. One variant returns the rows in order,
 * and the other keys each row by the integer in its first column.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace CalbeTia.NovelEngine.MasterEx
{
	public class Util
	{
		/// <summary>
		/// 文字列をタブ区切りとしてレコードの配列に変換
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static List<string[]> ParseTSV(string s)
		{
			var ws = new char[]{' ', '\n', '\r'};
			var lines = s.Split('\n');
			var rows = new List<string[]>(lines.Length);

			for(int i = 0; i < lines.Length; i++)
			{
				lines[i] = lines[i].Trim(ws);
				if(lines[i].Length == 0 || lines[i][0] == '#')continue;
				lines[i] = Regex.Unescape(lines[i]);
				var items = lines[i].Split('\t');
				rows.Add(items);
			}
			return rows;
		}

		public static Dictionary<int, string[]> ParseTSVtoIntKeyDictionary(string s)
		{
			var ws = new char[]{' ', '\n', '\r'};
			var lines = s.Split('\n');
			var rows = new Dictionary<int, string[]>(lines.Length);

			for(int i = 0; i < lines.Length; i++)
			{
				lines[i] = lines[i].Trim(ws);
				if(lines[i].Length == 0 || lines[i][0] == '#')continue;
				lines[i] = Regex.Unescape(lines[i]);
				var items = lines[i].Split('\t');
				// A non-numeric first column makes int.Parse throw, and a repeated key makes
				// Dictionary.Add throw.
				rows.Add(int.Parse(items[0]), items);
			}
			return rows;
		}
	}
}
