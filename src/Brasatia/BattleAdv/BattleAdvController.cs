/*
 * Runs a battle scenario through the novel engine and wires the battle ADV screen's buttons and
 * tap area to it. Initialize waits for the view to bind its button streams, subscribes the
 * handlers, clears old layers and balloons, builds the model and hands the engine a
 * NovelManagerArgs with callbacks into this class. Taps, menu buttons and engine callbacks all
 * steer the static NovelManager and share the view's uiGroup and modeStatusImage as state.
 * Playback ends by destroying this GameObject, from either OnPlayComplete or the skip dialog's Yes
 * button.
 */
using CalbeTia;
using CalbeTia.NovelEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CalbeTia.MVC;
using CalbeTia.Manager;
using CalbeTia.NovelEngine.MasterEx;
using CalbeTia.Sound;
using Brasatia.AdvLog;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using UniRx.Diagnostics;
using PlayMode = CalbeTia.NovelEngine.PlayMode;

namespace Brasatia.BattleAdv
{
    public class BattleAdvController : MonoBehaviour
    {
        public BattleAdvView view;
        public BattleAdvModel model;
        
        private const int FONT_SIZE = 25;
        
        private int textIndex = 0;
        
        public IEnumerator Initialize() 
        {
            // The OnPush observables are only assigned in the view's BindObservables, so they are
            // subscribed after this wait rather than before.
            yield return view.DoInitialize();
            view.OnPushMenuButton.Subscribe(_ => 
            {
                StartCoroutine(ToggleMenu());
            });
            
            view.OnPushRewindButton.Subscribe(_ =>
            {
                // Shows the rewind badge, slides the menu shut and starts rewinding; the badge
                // stays until a tap, a stopped auto play or a completed play hides it.
                view.modeStatusImage.SetSpriteByAsset(AssetbundleID.BATTLEADV,"adv_back_now","BattleAdv");
                view.modeStatusImage.SetNativeSize();
                view.modeStatusImage.gameObject.SetActive(true);
                StartCoroutine(ToggleMenu());
                NovelManager.RewindStart();
            });
            
            view.OnPushAutoButton.Subscribe(_ =>
            {
                view.modeStatusImage.SetSpriteByAsset(AssetbundleID.BATTLEADV,"adv_auto_now","BattleAdv");
                view.modeStatusImage.SetNativeSize();
                // Flips the badge rather than forcing it on: pressed while the badge is already
                // visible, it hides it, though AutoStart still runs.
                view.modeStatusImage.gameObject.SetActive(!view.modeStatusImage.gameObject.activeSelf);
                StartCoroutine(ToggleMenu());
                NovelManager.AutoStart();
            });
            
            view.OnPushForwardButton.Subscribe(_ =>
            {
                view.modeStatusImage.SetSpriteByAsset(AssetbundleID.BATTLEADV,"adv_forward_now","BattleAdv");
                StartCoroutine(ToggleMenu());
                NovelManager.ForwardStart();
            });
            
            view.OnPushSkipButton.Subscribe(_ =>
            {
                // Runs the tap logic first, so a running mode stops or a hidden UI reappears
                // before the confirmation dialog opens.
                DoTapScreen();
                GameObject obj = Instantiate(view.SkipDialog);
                Transform dialog = obj.transform.Find("Dialog");
                dialog.transform.Find("DialogCloseButton").GetComponent<Button>().onClick.AddListener (() => {
                    Destroy(obj);
                    
                });
               
                dialog.transform.Find("YesButton").GetComponent<Button>().onClick.AddListener (() => {
                    Destroy(obj);
                    // Yes ends the whole scenario by destroying this controller's GameObject along
                    // with the dialog.
                    Destroy(this.gameObject);  
                });
               
                dialog.transform.Find("NoButton").GetComponent<Button>().onClick.AddListener (() => {
                    Debug.Log ("dialogNo");
                    Destroy(obj);
                    
                });
                HeaderManager.SetFrontUI(obj);
            });
            
            view.OnPushHideButton.Subscribe(_ =>
            {
                StartCoroutine(ToggleMenu());
                // Hides the whole UI; the next tap on TapScreen only brings it back, through
                // DoTapScreen's first branch, instead of advancing.
                view.uiGroup.gameObject.SetActive(false);
            });
            
            view.TapScreen.OnPointerClickAsObservable().Subscribe(_ =>
            {
                DoTapScreen();
            });

            view.modeStatusImage.gameObject.SetActive(false);
                
            view.OnPushLogButton.Subscribe(_ => 
            {
                StartCoroutine(ShowAdvLogView());
            });
            
            Preload();
            BattleAdvModel.isDebug = true;
            
            //ゲーム開始
            this.scenarioPlay();
        }
        
        private IEnumerator ShowAdvLogView()
        {
            // With a non-normal mode active and the UI shown, DoTapScreen stops auto and hides the
            // badge, so playback does not advance behind the log.
            if(NovelManager.PlayMode != PlayMode.NORMAL)
            {
                this.DoTapScreen();
            }
            
            GameObject logView = Instantiate(view.advLogView, this.transform);
            logView.GetComponent<Canvas>().overrideSorting = true;
            var controller = logView.GetComponent<AdvLogController>();
            yield return StartCoroutine(controller.Initialize());
            
            StartCoroutine(ToggleMenu());
        }
        
        /// 起動前の準備処理
        private void Preload()
        {
            // Clears layers and balloon list 0 left from earlier playback before the engine is set
            // up.
            LayerManager.Remove();
            BalloonListManager.Remove(0);
        }
        
        /// <summary>
        /// Tap priority: a hidden UI is shown first, then a running non-normal mode is stopped, and
        /// only in normal mode with the UI visible does the tap advance the scenario, so one tap
        /// never does two of these.
        /// </summary>
        private void DoTapScreen()
        {
            if (!view.uiGroup.gameObject.activeSelf)
            {
                view.uiGroup.gameObject.SetActive(true);
            }
            else if (NovelManager.PlayMode != PlayMode.NORMAL)
            {
                NovelManager.AutoStop();
                view.modeStatusImage.gameObject.SetActive(false);
            }
            else
            {
                NovelManager.DoNext();
            }
        }
        
        /// <summary>
        /// Slides the menu between x=0 and x=507: any x below 1 counts as closed and opens to 507,
        /// otherwise it closes to 0. Each of 20 frames covers 20% of the remaining gap, so opening
        /// from 0 reaches about 501 (0.8^20 ≈ 1.2% left) before the final snap. The raycaster is
        /// off during the slide, so menu buttons cannot be pressed mid-move.
        /// </summary>
        private IEnumerator ToggleMenu() 
        {
            RectTransform rect = view.menuUI.transform.GetComponent<RectTransform>();
            view.menuUI.enabled = false;
            var taregtX = 0.0f;
            if (rect.anchoredPosition.x < 1.0f)
            {
                taregtX = 507;
            }
           
            Vector2 targetPosition = new Vector2(taregtX, rect.anchoredPosition.y);
            
            view.menuButton.transform.Rotate(0, 0, 180);

            for (int i = 0; i < 20; ++i)
            {
                rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, targetPosition, 0.2f);
                yield return null;
            }
            rect.anchoredPosition = targetPosition;
            view.menuUI.enabled = true;
        }
        
        /// <summary>
        /// 再生開始
        /// </summary>
        private void scenarioPlay()
        {
            this.model = BattleAdvModel.CreateScenarioData();
            playAtLine();
        }
        /// <summary>
        /// シナリオデータからの再生
        /// </summary>
        private void playAtLine()
        {
            // The timestamp measures only setup up to NovelManager.Initialize; it is logged before
            // Play starts.
            DateTime start = DateTime.Now;
            
            LeanTween.cancelAll();
            
            NovelManagerArgs args = new NovelManagerArgs();
            
            args.charId = 1;
            args.storyId = 1;
            args.scenarioId = 1;

            args.scenarioData = this.model.scenarioData;

            // 終端へのメソッドのセット
            args.onPlayComplete = this.OnPlayComplete;
            args.onStopAutoPlay = this.OnStopAutoPlay;

            // 選択肢
            //======================================================
            args.showBranchMenu = null;

            args.hideBranchMenu = null;
            
            // Lets the engine show or hide the same uiGroup that taps and the hide button use.
            args.showUIFrame = (b) => 
            {
                view.uiGroup.gameObject.SetActive(b);
            };
            
            // 名前表示
            //======================================================
            args.showNameScreen = null;

            args.checkNameValidate = null;
            
            args.hideNameScreen = null;


            args.userData = null;

            args.parentCanvas = new GameObject[] { GameObject.Find("Canvas") };
            args.parentListCanvas = view.ballonList;
            args.parentContentTransform = view.viewContent.GetComponent<RectTransform>();

            args.nameBakground = null;
            args.namePlate = null;
            args.messageBox = null;
            //======================================================

            // ScenarioEngine側から特定のメソッドの呼び出し
            args.restoreMethod = new Dictionary<string, Action<string[]>>()
            {
                {"キャラクター表示", Character.Restore},
                {"キャラクター更新", Character.Update}
            };

            // 初期化後 処理開始
            NovelManager.Initialize(args);
            
            Debug.unityLogger.Log( "BattleAdvController::playAtLine", string.Format("elapsed time = {0}ms", (DateTime.Now-start).TotalMilliseconds));
            
            NovelManager.Play();
        }
        
        /// <summary>
        /// Engine callback at the end of the scenario: hides the badge, stops sound and destroys
        /// this GameObject, which also ends this controller.
        /// </summary>
        public void OnPlayComplete(object target, EventArgs e)
        {
            view.modeStatusImage.gameObject.SetActive(false);
            
            Debug.Log("Scenario Play Complete");
            
            SoundManager.Stop();
            
            Destroy(this.gameObject);
        }
        
        /// <summary>
        /// Called when the engine stops auto play; when the sender's type name is NovelManager it
        /// only hides the badge, otherwise it also asks NovelManager to stop auto.
        /// </summary>
        public void OnStopAutoPlay(object target, EventArgs e)
        {
            view.modeStatusImage.gameObject.SetActive(false);
            if (target.GetType().Name != "NovelManager")
            {
                NovelManager.AutoStop();
            }
        }
    }
}
