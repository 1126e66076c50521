/*
 * Loads an ADV scenario, gathers and downloads the asset bundles it names, wires the view's
 * buttons and screen taps to the novel engine, and then starts playback. Initialize is the entry
 * point: it installs the layer filter, hides the frame and header, builds the scenario through
 * AdvModel, initializes the view, subscribes the button streams, clears old layers and finally
 * hands a filled NovelManagerArgs to NovelManager. Play mode lives in NovelManager, and the
 * handlers branch on it: in auto or forward mode several taps and buttons stop that mode instead
 * of acting. The end of play, whether from the engine or from the skip dialog, goes through
 * OnPlayComplete, which releases the engine and raises onAdvComplete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Live2D.Cubism.Rendering;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using CalbeTia;
using CalbeTia.MVC;
using CalbeTia.Manager;
using CalbeTia.NovelEngine;
using CalbeTia.Sound;
using Brasatia.Adv;

namespace Brasatia.Adv
{
		public class AdvController : MonoBehaviour
		{
				/// <summary>
				/// Passed unchanged to the novel engine as its ignoreStopSoundType argument in
				/// playAtLine.
				/// </summary>
				public List<SoundType> ignoreStopSoundType;
				public CubismSortingMode? live2dSortingMode = null;
				public AdvView view;
				public AdvModel model;
				/// <summary>
				/// Copied into the static AdvModel.isDebugList in Initialize, which makes debug
				/// mode load the balloon test script instead of the ADV test script.
				/// </summary>
				public bool isBalloon = false;
				
				private const int FONT_SIZE = 25;
				private int textIndex = 0;

				/// <summary>
				/// Raised by OnPlayComplete only after NovelManager has been stopped and released;
				/// if it is null, nobody is notified.
				/// </summary>
				public EventHandler onAdvComplete;
				[NonSerialized] public Dictionary<string, string> voiceIDs = new Dictionary<string, string>();
				/// <summary>
				/// Null until DownloadAssetBundles creates it; it collects every bundle ID the
				/// scenario rows name and is then extended by GetFixedAssetBundles.
				/// </summary>
				[NonSerialized] public List<string> asset_list; //vol対応で使用されているかチェック

				#region	AssetBundle

				/// <summary>
				/// Appends the ADV, common, battle ADV and all BGM bundle IDs to the
				/// scenario-derived asset_list, removes duplicates and returns the whole list, so
				/// the returned array covers both scenario and fixed bundles. Requires asset_list
				/// to be non-null, which DownloadAssetBundles ensures by filling it first.
				/// </summary>
				protected string[] GetFixedAssetBundles ()
				{
					asset_list.Add (AssetbundleID.ADV);
					asset_list.Add (AssetbundleID.COMMON);
					asset_list.Add (AssetbundleID.BATTLEADV);
					asset_list.Add (AssetbundleID.BGM_BATTLE);
					asset_list.Add (AssetbundleID.BGM_COMMON);
					asset_list.Add (AssetbundleID.BGM_EVENT);
					asset_list.Add (AssetbundleID.BGM_GACHA);
					asset_list.Add (AssetbundleID.BGM_GARDEN);
					asset_list.Add (AssetbundleID.BGM_HOME);
					asset_list.Add (AssetbundleID.BGM_QUEST);
					asset_list.Add (AssetbundleID.BGM_TITLE);
					// Distinct keeps first occurrences, so a character voice bundle named by many
					// voice lines is downloaded once.
					asset_list = asset_list.Distinct ().ToList ();

					return asset_list.ToArray ();
				}

				/// <summary>
				/// Builds the model's scenario, scans its rows by the command name in the first
				/// cell to collect the bundles they need, then downloads those together with the
				/// fixed bundles in one call.
				/// </summary>
				protected IEnumerator DownloadAssetBundles ()
				{
					// 台本データを作成
					model = new AdvModel ();
					// scenarioData must be complete before the scan below, so the coroutine waits
					// on the model.
					yield return model.CreateScenarioData ();

					// 台本で使用されるAssetBundleを収集
					asset_list = new List<string> ();
					foreach (string[] line in model.scenarioData) {
						if (line [0].IndexOf ('#') > 0) {
							continue;
						}
						if (line [0] == "LIVE2D表示") {
							// A third cell like "12_1" takes the number before the first
							// underscore, 12, for the variant LIVE2D bundle; a plain "12" takes
							// the base one. Non-numeric text makes int.Parse throw.
							if (line [2].Contains ('_')) {
								asset_list.Add (AssetbundleID.CHARACTER_1_LIVE2D (int.Parse (line [2].Substring (0, line [2].IndexOf ('_')))));
							} else {
								asset_list.Add (AssetbundleID.CHARACTER_LIVE2D (int.Parse (line [2])));
							}
						} else if (line [0] == "ボイステキスト") {
							int voiceCharId = 0;
							// The voice cell must be at least five characters or Substring throws.
							// If its first five parse, "00012..." gives 12; otherwise the first
							// two are used, so "3_..." gives 3 and "12ab..." gives 12.
							if (!int.TryParse (line [3].Substring (0, 5), out voiceCharId)) {
								string head = line [3].Substring (0, 2);
								voiceCharId = head.Contains ("_") ? int.Parse (head.Substring (0, 1)) : int.Parse (head);
							}
							asset_list.Add (AssetbundleID.CHARACTER_ADVSOUNDS (voiceCharId));
						} else if (line [0] == "スチル表示") {
							asset_list.Add (AssetbundleID.STILL (line [2]));
						} else if (line [0] == "SE再生" && !asset_list.Contains (AssetbundleID.COMMON_SOUND_SE)) {
							asset_list.Add (AssetbundleID.COMMON_SOUND_SE);
						} else if (line [0] == "背景表示") {
							// The background number is padded to five digits, so "7" becomes
							// "00007".
							asset_list.Add (AssetbundleID.BACKGROUND (string.Format ("{0:D5}", int.Parse (line [1]))));
						} else if (line [0] == "キャラクター表示") {
							asset_list.Add (AssetbundleID.ADV_COMMON_PORTRAIT (line [2]));
						} else if (line [0] == "吹き出し表示") {
							asset_list.Add (AssetbundleID.CHARACTER_BATTLE (int.Parse (line [2])));
							int voiceCharId = 0;
							// A balloon row with an empty sixth cell keeps the battle character
							// bundle added above and only skips the voice bundle.
							if (line [5] == string.Empty) {
								continue;
							}
							if (!int.TryParse (line [5].Substring (0, 5), out voiceCharId)) {
								string head = line [5].Substring (0, 2);
								voiceCharId = head.Contains ("_") ? int.Parse (head.Substring (0, 1)) : int.Parse (head);
							}
							asset_list.Add (AssetbundleID.CHARACTER_ADVSOUNDS (voiceCharId));
						}
					}

					// 固定のAssetBundleをダウンロード
					string[] assetBundleIds = GetFixedAssetBundles ();
					yield return StartCoroutine (AssetBundleManager.DownloadAssetBundles (assetBundleIds, false));
				}

				#endregion

				#region	初期化処理

				/// <summary>
				/// The order matters: isDebugList is set before DownloadAssetBundles because
				/// AdvModel.CreateScenarioData reads it. The view must be initialized before
				/// subscribing because the OnPush streams are only assigned in
				/// AdvView.BindObservables.
				/// </summary>
				public IEnumerator Initialize ()
				{
					LayerFilterManager lfm = LayerFilterManager.Instance;
					// Installs AdvLayerFilter, which maps a name condition to the key of the
					// LIVE2D layer holding that character's model.
					lfm.child = new AdvLayerFilter ();
					
					view.ShowUIFrame (false);

					if (HeaderManager.controller != null) {
						HeaderManager.controller.headerVisible = false;
					}

					AdvModel.isDebugList = isBalloon;

					yield return DownloadAssetBundles ();
					yield return view.DoInitialize ();
					AssetBundleManager.ProcessSpriteAtlasLateBindingRequestQueue ();

					// メニューボタン押下時
					view.OnPushMenuButton.Subscribe (_ =>
					{
						// Outside normal mode, the menu button ends auto or forward play instead
						// of sliding the menu. Passing this as the target makes OnStopAutoPlay
						// call NovelManager.AutoStop.
						if(NovelManager.PlayMode != PlayMode.NORMAL) {
							OnStopAutoPlay(this, new EventArgs());
						} else {
							StartCoroutine (ToggleMenu ());
						}
					});

					// 戻るボタン押下時
					view.OnPushReturnButton.Subscribe (_ =>
					{
                        view.modeStatusImage.SetSpriteByAsset(AssetbundleID.ADV, "adv_back_now", "ADV");//戻るシーン切替
                        view.modeStatusImage.SetNativeSize();
                        view.modeStatusImage.gameObject.SetActive(true);
						StartCoroutine (ToggleMenu ());
						// At or before the first line there is nothing to rewind, so the status
						// image is hidden again and RewindStart is skipped; the menu still
						// toggles.
						if (NovelManager.Context.currentLine <= 0) {
							view.modeStatusImage.gameObject.SetActive(false);
							return;
						}
						NovelManager.RewindStart();
					});

					// オートボタン押下時
					view.OnPushAutoButton.Subscribe (_ =>
					{
                        view.modeStatusImage.SetSpriteByAsset(AssetbundleID.ADV, "adv_auto_now", "ADV");//オートシーン切替
                        view.modeStatusImage.SetNativeSize();
                        // The auto status image flips visibility on each press instead of being
                        // forced on.
                        view.modeStatusImage.gameObject.SetActive(!view.modeStatusImage.gameObject.activeSelf);
						StartCoroutine (ToggleMenu ());
						NovelManager.AutoStart ();
					});




					// 早送りボタン押下時
					view.OnPushSkipButton.Subscribe(_ =>
					{
                        // Skipping is only offered in normal mode; every other mode ignores the
                        // button.
                        if (NovelManager.PlayMode != PlayMode.NORMAL)
                        {
                            return;
                        }
                        else
                        {
                            StartCoroutine(ToggleMenu());
                            var dialog = view.skipDialog.transform.Find("Dialog");
                            // Earlier listeners are cleared on every press, so one click runs each
                            // handler once.
                            dialog.transform.Find("DialogCloseButton").GetComponent<Button>().onClick.RemoveAllListeners();
                            dialog.transform.Find("DialogCloseButton").GetComponent<Button>().onClick.AddListener(() =>
                            {
                                view.skipDialog.SetActive(false);

                            });
                            dialog.transform.Find("YesButton").GetComponent<Button>().onClick.RemoveAllListeners();
                            dialog.transform.Find("YesButton").GetComponent<Button>().onClick.AddListener(() =>
                            {
                                view.skipDialog.SetActive(false);
                                // Confirming ends the scenario at once through the same path as a
                                // natural finish.
                                OnPlayComplete(this, new EventArgs());
                            });
                            dialog.transform.Find("NoButton").GetComponent<Button>().onClick.RemoveAllListeners();
                            dialog.transform.Find("NoButton").GetComponent<Button>().onClick.AddListener(() =>
                            {
                                view.skipDialog.SetActive(false);
                            });

                            view.skipDialog.SetActive(true);
                            view.skipDialog.GetComponent<Canvas>().overrideSorting = true; //skipDialog座標Z -1000へ

                        }

                    });

					// スピードアップ再生ボタン
                    view.OnPushForwardButton.Subscribe(_ =>
                    {
                        Debug.Log ("forwardButton");
                        view.modeStatusImage.SetSpriteByAsset(AssetbundleID.ADV, "adv_forward_now", "ADV");//スピード再生シーン切替
                        view.modeStatusImage.SetNativeSize();
                        view.modeStatusImage.gameObject.SetActive(true);
                        StartCoroutine (ToggleMenu ());
                        NovelManager.ForwardStart ();
					});
					
					// 非表示ボタン押下時
					view.OnPushHideButton.Subscribe(_ =>
					{
						// Hiding turns off both the frame objects and the whole UI group; the next
						// tap in DoTapScreen turns both back on.
						StartCoroutine(ToggleMenu());
						view.ShowUIFrame(false);
						view.uiGroup.gameObject.SetActive(false);
					});

					// タップスクリーンでADV進行
					view.TapScreen
						.OnPointerClickAsObservable()
						.Subscribe (_ => DoTapScreen ());

					// ログボタンでログ表示
					view.OnPushLogButton.Subscribe (_ =>
					{
						StartCoroutine(ShowAdvLogView());
					});

					view.modeStatusImage.gameObject.SetActive (false);

					// 初期化
					if (view.dialogText != null) {
						view.dialogText.text = string.Empty;
					}
					if (view.dialogNameText != null) {
						view.dialogNameText.text = string.Empty;
					}

					// Preload runs before scenarioPlay, so the layer and balloon managers are
					// emptied before the engine starts filling them.
					Preload ();
						scenarioPlay ();
				}

				/// <summary>
				/// Opens a new copy of the log view prefab under this controller, waits for its
				/// controller to initialize, and then toggles the menu.
				/// </summary>
				private IEnumerator ShowAdvLogView ()
				{
					// ログ累積を回避するため
					if (NovelManager.PlayMode != PlayMode.NORMAL) {
						// In auto or forward mode this tap either stops that mode or, when the UI
						// group is hidden, only restores the UI.
						DoTapScreen ();
					}
					GameObject logView = GameObject.Instantiate (view.advLogView, this.transform);
					logView.GetComponent<Canvas> ().overrideSorting = true; //ログ座標Z -1000へ
					Brasatia.AdvLog.AdvLogController controller = logView.GetComponent<Brasatia.AdvLog.AdvLogController> ();
					yield return StartCoroutine (controller.Initialize ());
					StartCoroutine (ToggleMenu ());
				}

				private void Preload ()
				{
					LayerManager.Remove ();
					BalloonListManager.Remove (0);
				}

				#endregion

				#region	ユーザ操作

				/// <summary>
				/// One tap does one thing, checked in this order: restore a hidden UI, otherwise
				/// leave auto or forward mode, otherwise advance the text with NovelManager.DoNext.
				/// </summary>
				private void DoTapScreen ()
				{
					// オート再生などで本来のUIが消えている場合は表示
					if (!view.uiGroup.gameObject.activeSelf) {
							view.uiGroup.gameObject.SetActive (true);
							view.ShowUIFrame (true);
					} else if (NovelManager.PlayMode != PlayMode.NORMAL) {
							NovelManager.AutoStop ();
							view.modeStatusImage.gameObject.SetActive (false);
					} else {
							NovelManager.DoNext ();
					}
				}
				
                /// <summary>
                /// Slides the menu between x 0 and x 507 over 20 frames: below 1 it opens toward
                /// 507, otherwise it closes to 0. Each frame covers 20% of the remaining gap, so
                /// after 20 frames about 0.8^20, roughly 1.2% (about 6 of 507 units), is left
                /// before the final snap.
                /// </summary>
                private IEnumerator ToggleMenu()
                {
                    var rect = view.menuUI.transform.GetComponent<RectTransform>();
                    view.menuUI.enabled = false; // ボタンが反応しなくなるまでの間のタップ防止（IsHitTestVisibleが効かないらしい）
					float taregtX = 0.0f;
					if(rect.anchoredPosition.x < 1.0f) {
						taregtX = 507.0f;
					}
					Vector2 targetPosition = new Vector2 (taregtX, rect.anchoredPosition.y);
                    // The menu button turns 180 degrees on each toggle, so two toggles bring it
                    // back to its start.
                    view.menuButton.transform.Rotate(0, 0, 180);
                    for (int i = 0; i < 20; i++)
                    {
						Debug.Log ("anchoredPosition=" + rect.anchoredPosition.ToString());
                        rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, targetPosition, 0.2f);
                        yield return null;
                    }
                    rect.anchoredPosition = targetPosition;
                    view.menuUI.enabled = true;
                }

				#endregion

				#region	Scenario制御

				private void scenarioPlay ()
				{
					playAtLine ();
				}

				/// <summary>
				/// Fills NovelManagerArgs with the scenario rows, callbacks and view targets,
				/// initializes the engine and then plays it. The logged time covers setup only,
				/// since it is taken before Play.
				/// </summary>
				private void playAtLine ()
				{
					DateTime start = DateTime.Now;
					// Cancels any running LeanTween animations before the engine starts.
					LeanTween.cancelAll ();

					var args = new NovelManagerArgs();
					args.scenarioData = model.scenarioData; 
					args.charId = 1;
					args.storyId = 1;
					args.scenarioId = 1;
					args.ignoreStopSoundType = ignoreStopSoundType;
					args.live2dSortingMode = live2dSortingMode;
					args.onPlayComplete = OnPlayComplete;
					args.onStopAutoPlay = OnStopAutoPlay;
					args.showBranchMenu = null;
					args.hideBranchMenu = null;
					args.showUIFrame = (bool b) =>
					{
						view.ShowUIFrame (b);
					};
					args.showNameScreen = null;
					args.checkNameValidate = null;
					args.hideNameScreen = null;
					args.userData = null;
					// The engine gets layerCanvas2 as its only parent canvas.
					args.parentCanvas = new GameObject[]{ view.layerCanvas2 };
					args.parentListCanvas = null;
					args.parentContentTransform = null;
					//novelEngineがImageコンポーネントを使わないようにするためRectTransformは指定しない（使っているけど）
					args.nameBakground = (view.nameBackground != null) ? view.nameBackground.gameObject : null;
					args.namePlate = (view.dialogNameText != null) ? view.dialogNameText : null;
					args.messageBox = (view.dialogText != null) ? view.dialogText.GetComponent<Text>() : null;
					args.dialogIdle = view.dialogIdle;
					args.parentListCanvas = view.ballonList; //吹き出しリストキャンパス
					args.parentContentTransform = (view.viewContent != null) ? view.viewContent.GetComponent<RectTransform> () : null;
					// Maps the character display and update command names to their Character
					// handlers; the engine receives this table as restoreMethod.
					var restoreMethod = new Dictionary<string, Action<string[]>> ();
					restoreMethod.Add ("キャラクター表示", Character.Restore);
					restoreMethod.Add ("キャラクター更新", Character.Update);
					args.restoreMethod = restoreMethod;
					NovelManager.Initialize (args);

					Debug.unityLogger.Log (
													"ScenarioController::PlayAtLine",
														string.Format ("elapsed time = {0}ms",
					                            					(DateTime.Now - start).TotalMilliseconds));

					NovelManager.Play ();
				}

                /// <summary>
                /// Stops and releases the engine before notifying onAdvComplete. It runs both as
                /// the engine's onPlayComplete callback and from the skip dialog's Yes button.
                /// </summary>
                public void OnPlayComplete(object target, EventArgs e)
                {
                    Debug.Log("Scenario Play Complete");
                    Debug.Log("All Finish");
                    NovelManager.Stop();
                    NovelManager.Release();
                    if (onAdvComplete != null)
                    {
                        onAdvComplete(target, e);
                    }
                }

                public void OnStopAutoPlay(object target, EventArgs e)
                {
                    view.modeStatusImage.gameObject.SetActive(false);
                    // AutoStop is called only when the target's type is not named NovelManager,
                    // for example when this controller passes itself from the menu button.
                    if (target.GetType().Name != "NovelManager")
                    {
                        NovelManager.AutoStop();
                    }
                }
                #endregion
        }
}
