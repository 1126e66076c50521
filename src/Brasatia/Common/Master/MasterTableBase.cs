/*
 * Parses comma-separated master text into instances of T, and fills each one through
 * MasterBase.Load with a dictionary that maps column names to cells. Both loaders set hasHeaders
 * to false and build the column list from T's public property names in reflection order, then call
 * GetText. GetText normalizes line endings, splits the text into lines and passes each non-empty
 * line to ParseLine. Results collect in the static masterList and masters, which every GetText
 * call replaces; these statics are separate for each closed type T.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// クライ案でExcelに入力したマスタデータをComma separated valuesに対応したマスタデータクラス
    /// </summary>
    public class MasterTableBase<T> where T : MasterBase, new()
    {
        /// <summary>
        /// Starts as true, but both loaders set it to false, so a first-line header is used only
        /// when GetText is called directly after it is set back to true.
        /// </summary>
        protected static bool hasHeaders = true;

        private static string header = string.Empty;

        public static bool HasHeaders
        {
            get
            {
                return hasHeaders;
            }
            set
            {
                hasHeaders = value;
            }
        }

        public static string Header
        {
            get
            {
                return header;
            }
            set
            {
                header = value;
            }
        }

        public static List<object> masterList;

        public static Dictionary<string, List<object>> masters;

        /// <summary>
        /// Joins T1's public property names with commas. Public fields are left out, which matches
        /// MasterBase.SetField, since it only sets properties.
        /// </summary>
        public static string GetHedders<T1>()
        {
            string header = string.Empty;
            var type = typeof(T1);
            var infos = type.GetProperties();
            foreach(var info in infos)
            {
                if (header != string.Empty)
                {
                    header += ",";
                }
                header += info.Name;
            }
            return header;
        }

        //アサートバンドルからロード
        public static void LoadFromAssetPath(Dictionary<string,Object> masterdataDic,string assetPath)
        {
            // 1行目にヘッダーがあってもなくても対応できるように
            HasHeaders = false;
            Header = GetHedders<T>();
            string newPath = "Brasatia/Master/Bin/" + assetPath + ".dat";
            string text = string.Empty;
            // The key is Brasatia/Master/Bin/<assetPath>.dat. A missing key throws, and an entry
            // that is not a TextAsset makes data null.
            var data = masterdataDic[newPath] as TextAsset;
            text += System.Text.Encoding.UTF8.GetString(data.bytes);

            GetText(text);
        }

        //ローカルから編集用スプレットシートCSVを利用
        public static void LoadFromMasterDataCSV(string MasterDataCSV)
        {
            // 1行目にヘッダーがあってもなくても対応できるように
            HasHeaders = false;

            Header = GetHedders<T>();

            GetText(MasterDataCSV);
        }

        public static void GetText(string Text)
        {
            // 行末の"\r"を取り除く
            Text = Text.Trim().Replace("\r", string.Empty) + "\n";

            var lineArray = Text.Split('\n').ToList();

            string[] headerElements;
            if (hasHeaders)
            {
                headerElements = lineArray[0].Split(',');
                lineArray.RemoveAt(0);
            }
            else
            {
                headerElements = Header.Split(',');
            }

            // Fresh collections on each call discard the rows from any earlier load of the same T.
            masters = new Dictionary<string, List<object>>();
            masterList = new List<object>();

            foreach (var line in lineArray)
            {
                if(line == null || line == string.Empty)
                {
                    continue;
                }
                ParseLine(line, headerElements);
            }
        }

        /// <summary>
        /// クエストリストのjsonを書く時用
        /// </summary>
        /// <param name="line"></param>
        /// <param name="headerElements"></param>
        private static void ParseLine(string line, string[] headerElements)
        {
            var isJson = false;
            var jsonText = string.Empty;
            // Only the first bracketed segment is kept. For example, a,[1,2],b gives jsonText
            // [1,2] and the line a,json,b, so the commas inside the brackets do not split columns,
            // and the cell is restored after the split.
            if (line.Contains("["))  // jsonあり
            {
                // 無理やりjsonに[ ]が含まれていたら、改行コードを入れていても含める
                jsonText = "[" + line.Split('[')[1].Split(']')[0] + "]";

                // 文字列データで送られてくるのが改行コードを[]内に含んだものでは
                // 改行コード自体は文字列データと認識されずそのままの文字列となるのでエラーになってしまう。
                if (jsonText != string.Empty)
                {   
                    line = line.Replace(jsonText, "json");
                    isJson = true;
                }
            }

            var lineElements = line.Split(',');
            // A row with no comma gives one element and is skipped.
            if (lineElements.Length == 1)
            {
                // 1項目だけの行は単なる改行コードだけと判断してスキップ
                return;
            }

            // 要素が足りない時はカンマを補う(空欄はnullとして渡される)
            if (lineElements.Length != headerElements.Length)
            {
                for (var i = 0; i < headerElements.Length - lineElements.Length - 1; i++)
                {
                    line += ",";
                }
                lineElements = line.Split(',');
            }

            // key, valueでparamを作成
            var param = new Dictionary<string, string>();
            // Cells beyond the header count are dropped. Columns with no cell get no entry and
            // keep T's default value.
            for (var i = 0; i < lineElements.Length && i < headerElements.Length; i++)
            {
                if (isJson && lineElements[i].Contains("json"))
                {
                    lineElements[i] =  lineElements[i].Replace("json", jsonText);
                }
                param.Add(headerElements[i], lineElements[i]);
            }

            // The new() constraint lets each row be created here; Load then sets only the
            // properties whose names match a column.
            var masterObject = new T();
            masterObject.Load(param);
            //マスターリスト
            masterList.Add(masterObject);

            var type = typeof(T);
            // Every row goes into the same masterList, so masters holds a single entry keyed by
            // T's name that refers to that list.
            if (!masters.ContainsKey(type.Name))
            {
                masters.Add(type.Name, masterList);
            }
        }
    }
}
