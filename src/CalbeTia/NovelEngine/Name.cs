/*
 * Looks up display names in a name table that is loaded once into a static dictionary and returns
 * the entry for the requested language.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CalbeTia.NovelEngine
{
	public class Name
	{
		private static Dictionary<string, string[]> masterData;

		public Name ()
		{
		}

		private static void LoadData()
		{
			if (masterData == null)
			{
				masterData = Text.Loader.IndexedTab("data", "name", 0);
			}
		}

		
		public static string GetText(string textId, SystemLanguage lang)
		{
			LoadData();
			if (! masterData.ContainsKey(textId))
			{
				DebugUtil.LogError(string.Format("not found textId. textId={0},lang={1}", textId, lang));
				// An unknown id is logged and returned unchanged as the display text.
				return textId;
			}

			var lidx = Localization.LangToIndex(lang);

			// When the row has too few entries for the language, it falls back to index 1, the
			// row's first entry.
			if (masterData[textId].Length < lidx)
			{
				DebugUtil.LogError(string.Format("unsupported language. textId={0},lang={1}", textId, lang));
				lidx = 1;
			}

			return masterData[textId][lidx - 1];
		}
	}
}
