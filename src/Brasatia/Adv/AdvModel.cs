/*
 * Builds the scenario as rows of tab-separated cells. In debug mode it reads bundled test text;
 * otherwise it reads downloaded external data for the scene selected in GameData. The static flags
 * choose the source, and scenarioData stays null until CreateScenarioData completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CalbeTia;
using CalbeTia.MVC;
using CalbeTia.Manager;

namespace Brasatia.Adv
{
		public class AdvModel : ModelBase
		{

				public static bool isDebugList = false;
				public static bool isDebug = false;
				public static String changeSceneId = null;

				#region 台本 
				public List<string[]> scenarioData;
				#endregion

				

				#region Model初期化

				//現状は実質的なModelは無い

				#endregion

				#region Model：実装破棄（ModelBase.Releaseの実装しなくちゃいけないっぽかった）

				protected override void Release ()
				{
				}

				#endregion

				#region	台本データ作成

				/// <summary>
				/// Debug mode picks scenario_test, or balloon_test when isDebugList is set.
				/// Otherwise the scene whose scene_id equals play_scenario_id names the file, which
				/// is downloaded if required and loaded as text. First throws if no scene matches.
				/// </summary>
				public IEnumerator CreateScenarioData ()
				{
					string[] data;
					if (isDebug) {
						if (!isDebugList) {
							// ADV台本
							TextAsset textAsset = Resources.Load ("scenario_test", typeof(TextAsset)) as TextAsset;
							data = textAsset.text.Split ('\n');
						} else {
							//吹き出しテスト
							TextAsset textAsset = Resources.Load ("balloon_test", typeof(TextAsset)) as TextAsset;
							data = textAsset.text.Split ('\n');
						}
						var tmpScenarioData = new List<string[]> (data.Length + 1);
						for (int i = 0; i < data.Length; i++) {
							// Unescaping happens before the tab split, so a written \t in the text
							// also becomes a cell break, and a written \n becomes a real newline
							// inside a cell. Trim then drops a trailing CR from CRLF lines.
							data [i] = System.Text.RegularExpressions.Regex.Unescape (data [i]);
							tmpScenarioData.Add (data [i].Trim ().Split ('\t'));
						}

						scenarioData = tmpScenarioData;
					} else {
						string fileName = MasterDataManager.Data.Scene.First (a => a.scene_id == CalbeTia.Object.SingletonObject<GameData>.Instance.play_scenario_id).scene_file;
						string advDataId = ExternalDataId.ADV_SCENARIO (fileName);
						yield return ExternalData.DownloadIfRequired (new string[] {
										advDataId
								});

						data = ExternalData.LoadAsString (advDataId).Split ('\n');

						var tmpScenarioData = new List<string[]> (data.Length + 1);
						for (int i = 0; i < data.Length; i++) {
								data [i] = System.Text.RegularExpressions.Regex.Unescape (data [i]);
								tmpScenarioData.Add (data [i].Trim ().Split ('\t'));
						}

						scenarioData = tmpScenarioData;
					}
				}

				/// <summary>
				/// Splits the data.
				/// 改行コードを変更して再 split（データファイル改行コードが CR+LF の場合、正常に分割できないため）
				/// </summary>
				/// <returns>The data.</returns>
				/// <param name="str">String.</param>
				private static string[] SplitData (String str)
				{
						// Returns the plain split when there is at most one part or every part is
						// empty; otherwise it drops empty lines and unescapes the rest.
						var ss = str.Split ('\n');
						if (ss.Length <= 1) {
								return ss;
						}
						
						var sList = new List<String> ();
						for (int j = 0; j < ss.Length; j++) {
								if (ss [j].Length == 0) {
										continue;
								}

								// replace "\\n" into "\n"
								sList.Add (System.Text.RegularExpressions.Regex.Unescape (ss [j]));
								
						}
						
						if (sList.Count == 0) {
								return ss;
						}

						return sList.ToArray ();
				}

				/// <summary>
				/// 現在のフォルダ情報の取得
				/// </summary>
				/// <returns>The directory.</returns>
				static string CurrentDirectory ()
				{
						return System.Environment.CurrentDirectory;
				}
				#endregion

		}
}
