/*
 * Turns tab-separated text, read from an asset bundle or a file path, into a dictionary from one
 * column's value to that row's full array of fields. Both IndexedTab overloads split the text on
 * newlines and pass the lines to TSVToDictonary. That method skips the first ignoreLine lines and
 * any blank lines, unescapes each row, and keys it by column 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;
using System.Text.RegularExpressions;

namespace CalbeTia.Text
{
	public class Loader
	{
		public Loader()
		{}


        /// <summary>
        /// TSVからDictonaryを生成する
        /// 先頭行をインデックスとして扱うため、2行目からをインデックス付き配列に格納
        /// 0行目をDictonary内の配列に格納
        /// </summary>
        /// <params name="assetbundle名"></params>
        /// <params name="ファイル名(拡張子はTSV固定)"></params>
        /// <params name="無視する行数(コメント行数だが必ず0行目を無視する。片方が常に0の為、整理の為にこちらに寄せている)"></params>
        /// <return type='Dictornary'>
        /// 返却値はDictionaryの構成を取る。
        /// キーは先頭行の各要素内の最初の文字列
        /// 値は先頭行の要素数文の配列。
        /// 先頭行に空白がある場合、一番最初の空白要素までの文字列とする。
        /// </returns>
        public static Dictionary<string, string[]> IndexedTab(string assetBundle, string assetName, int ignoreLine = 0)
        {
            // A missing asset gives an empty dictionary instead of an exception.
            if (!AssetBundleManager.Contains(assetBundle, assetName))
            {
                return new Dictionary<string,string[]>();
            }
            TextAsset tab = AssetBundleManager.LoadAsset<TextAsset>(assetBundle, assetName);
            string[] data = tab.text.Split( '\n' );
            if ( data.Length <= 0 ) {
                return new Dictionary<string,string[]>();
            }
            return TSVToDictonary( data, 0, ignoreLine );
		}

		/// <summary>
		/// 内部記述の__Resources以下のTSVパスを直接指定する
		/// Streaming化の予定がある為、お勧めしない。
		/// </summary>
		/// <returns>The tab.</returns>
		/// <param name="file">Path.</param>
		public static Dictionary<string, string[]> IndexedTab(string file, int ignoreLine = 0)
		{
			// A missing file throws from StreamReader rather than returning an empty dictionary.
			StreamReader sr = new StreamReader(file);
			 string[] data = sr.ReadToEnd().Split( '\n' );
			sr.Close();
			if ( data.Length <= 0 ) {
				return new Dictionary<string,string[]>();
			}
			return TSVToDictonary( data, 0, ignoreLine );
		}

        /// <summary>
        /// 配列によるDictonary展開
        /// </summary>
        /// <param name="data"></param>
        /// <param name="indexColumn"></param>
        /// <param name="ignoreLine"></param>
        /// <returns></returns>
        public static Dictionary<string, string[]> TSVToDictonary( string[] data, int indexColumn = 0, int ignoreLine = 0 )
        {
            Dictionary<string, string[]> dict = new Dictionary<string, string[]>();
            // With ignoreLine 0, the first line is stored as an entry too, keyed by its own first
            // column.
            for ( int i = ignoreLine ; i < data.Length ; i++ ) {
                // Trim also removes the carriage return left behind when CRLF text is split on
                // '\n'.
                string record = data[ i ].Trim();
                if ( record.Length == 0 ) {
                    //空行
                    continue;
                }
                // Regex.Unescape turns escape sequences written in the text, such as a backslash
                // followed by n, into real characters.
                string line = Regex.Unescape( record );
                // For example, the row ID01<tab>Hello<tab>World gives key ID01 and the value
                // {ID01, Hello, World}. A repeated key throws an exception naming the key.
                var items = line.Split( '\t' );
                if(dict.ContainsKey( items[indexColumn] )){
                    throw new Exception( "duplicate key. value=" + items[indexColumn] );
                }
                dict.Add( items[indexColumn], items );
            }
            return dict;
        }
	}
}
