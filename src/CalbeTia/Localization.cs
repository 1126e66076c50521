/*
 * Keeps a table of languages by 1-based index and a text table loaded once from a tab-separated
 * asset bundle file. Each line of that file holds an id followed by one column per language, in
 * index order. GetText loads the table on first use, maps the language to its index and returns
 * that column of the id's row. Languages must be added before the first load, because each line's
 * column count is checked against them.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace CalbeTia {
	public class Localization {
		private struct LocalizationItem {
			public SystemLanguage	language;
			public string			shortName;  // ID
			public string 			localName;  // NATIVE NAME
		}

		private static Dictionary<int, LocalizationItem> items = new Dictionary<int, LocalizationItem>();
		private static Dictionary<string, string[]> localizeText;
		
		public static int Count {
			get { return items.Count; }
		}
		
		public static void AddLanguage(int index, SystemLanguage lang, string shortName, string localName) {
			// Indexes run from 1 to Count + 1. With two languages, 1 and 2 replace an entry, 3
			// adds one and 4 throws.
			if (index < 1 || index - 1 > items.Count) {
				throw new UnityException("invalid language index. value = " + index);
			}
			var item = new LocalizationItem() {
				language  = lang,
				shortName = shortName,
				localName = localName
			};
			if (items.ContainsKey(index)) {
				items[index] = item;
			} else {
				items.Add(index, item);
			}
		}
		
		public static void RemoveLanguage(int index) {
			if (items.ContainsKey(index)) {
				items.Remove(index);
			}
		}
		
		public static SystemLanguage IndexToLang(int index) {
			if (items.ContainsKey(index)) {
				return items[index].language;
			}
			throw new UnityException("invalid language index. value=" + index);
		}
		
		public static int LangToIndex(SystemLanguage lang) {
			foreach (var item in items) {
				if (item.Value.language == lang) {
					return item.Key;
				}
			}
			// 0 means not found, and it is also the id column in the text table.
			return 0;
		}
		
		public static string LangToShort(SystemLanguage lang) {
			foreach (var item in items) {
				if (item.Value.language == lang) {
					return item.Value.shortName;
				}
			}
			return null;
		}

		public static string GetCurretLangAsShort() {
			return LangToShort(ApplicationUtility.systemLanguage);
		}
		
		public static int LoadTextData() {
			// Once loaded, the table is never reloaded, even when it was left empty because the
			// asset was missing.
			if (localizeText != null) {
				return localizeText.Count;
			}
			
			localizeText = new Dictionary<string, string[]>();
			
			if (!AssetBundleManager.Contains(FrameworkConfigure.LOCALIZATION_ASSET_BUNDLE_NAME, FrameworkConfigure.LOCALIZATION_ASSET_NAME)) {
				return 0;
			}
			
			var textAsset = AssetBundleManager.LoadAsset<TextAsset>(FrameworkConfigure.LOCALIZATION_ASSET_BUNDLE_NAME, FrameworkConfigure.LOCALIZATION_ASSET_NAME);
			var fileText = textAsset.text;
			var lines = fileText.Split('\n');
			if (lines.Length <= 0) {
				return 0;
			}
			
			for (var i = 0; i < lines.Length; i++) {
				if (lines[i].Length == 0) {
					continue;
				}
				
				// Unescape turns escape sequences written in the file, such as \n, into the
				// characters they stand for.
				var line = Regex.Unescape(lines[i]);
				var words = line.Split('\t' );
				// With two languages, a line must split into 3 fields, for example id, Japanese
				// text and English text.
				if (words.Length != items.Count + 1) {
					throw new UnityException($"invalid localize text data. line={i}, items={words.Length}");
				}
				
				// A repeated id throws, as Dictionary.Add rejects duplicate keys.
				localizeText.Add(words[0], words);
			}
			
			return localizeText.Count;
		}
		
		public static string GetText(string id) {
			return GetText(id, ApplicationUtility.systemLanguage);
		}
		
		public static string GetText(string id, SystemLanguage lang) {
			LoadTextData();
			// index is never null here; an unregistered language yields 0, so the id itself is
			// returned.
			int? index = LangToIndex(lang);
			if (!localizeText.ContainsKey(id) || index == null) {
				throw new UnityException($"not found text. id={id},lang={lang}");
			}
			
			return localizeText[id][index.Value];
		}

	}
}
