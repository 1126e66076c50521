/*
 * Runs the mandala upgrade screen for one target hotoke. Initialize builds a circle per holder,
 * wires every button, and starts UpdateMandelaBords, which recomputes completion state, circle
 * unlocks and stats after each server response. Selecting a square fills the material list and a
 * stat preview; confirming sends a request through the model, whose callback runs
 * OpenSquareComplete, then effects, an optional scenario, and a refresh. Enlarging and reducing a
 * circle go through the scaling manager, with the view's currentSelectCircle as the shared marker
 * of the enlarged circle. Input blocking is switched on before each asynchronous step and switched
 * off in that step's completion callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brasatia.Adv;
using Brasatia.Common;
using Brasatia.Common.Master;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace Brasatia.Upgrade
{
    /// <summary>
    /// Gets its model, view and targetHotoke before Initialize runs, because both
    /// GetRequiredAssetBundles and Initialize read targetHotoke and model.mandalaData.
    /// </summary>
    public class MandalaBoardController : CalbeTia.MVC.ControllerBase
    {
        /// <summary>
        /// Set to true only on the last line of Initialize, after one frame's yield.
        /// </summary>
        private bool initialized = false;

        public MandalaBoardView mandalaBoardView;

        public bool Initialized { get { return this.initialized; } }

        /// <summary>
        /// Used only as the denominator of the story counter, which shows as "/3話".
        /// </summary>
        public const int MANDALA_STORY_NUM = 3;

        /// <summary>
        /// False while the slide UI is shown; flipped only after every slideUI animation has
        /// finished.
        /// </summary>
        public bool slideComplete;

        /// <summary>
        /// Replaced with fresh data from the model in UpdateHotokeStatus, so level and rarity
        /// checks made after a refresh see the new values.
        /// </summary>
        public HotokeData targetHotoke;

        public UpgradeModel model;

        // 現在選択している開悟マスのデータ
        private MandalaSquareData currentSelectSquareData;
        // マテリアル表示用オブジェクト達
        private List<MaterialNode> materialNodeBuffer = null;

        // 全開帳出来た時の処理用の記録変数
        private int currentMandalaStep = 0;
        /// <summary>
        /// Zero means no pending check. SendOpenSquare sets this and currentMandalaStep, and
        /// UpdateMandelaBords checks them and resets this to zero so the panel effect plays once.
        /// </summary>
        private int currentMandalaRarity = 0;

        // 開悟マンダラ拡大中に他のボタン操作させない為のフラグ
        private bool _isEffectFinish = true;

        /// <summary>
        /// Builds the still bundle id by padding the hotoke id to five digits; for example, id 42
        /// gives "003_00042_0001".
        /// </summary>
        protected override string[] GetRequiredAssetBundles()
        {
            return new string[]
            {
                CalbeTia.AssetbundleID.CHARACTER_SOUNDS( targetHotoke.HotokeID ),
                CalbeTia.AssetbundleID.STILL("003_"+ targetHotoke.HotokeID.ToString().PadLeft(5,'0') +"_0001"),
                CalbeTia.AssetbundleID.UPGRADE_EFFECT,
                CalbeTia.AssetbundleID.UPGRADE_MANDALA
            };
        }

        /// <summary>
        /// Take(1) makes the greeting voice start only on the first initialization event.
        /// </summary>
        protected override IEnumerator Initialize()
        {
            OnInitialized.Take(1).Subscribe(_=>{
                StartCoroutine(VoiceStart());
            });

            CalbeTia.Manager.HeaderManager.controller.headerVisible = false;

            // 開悟画面紐づけ
            mandalaBoardView.mandalaCircleBuffer = new MandalaBoardCircle[4];
            // The circle at holder index i gets the i-th declared enum value, so holder order in
            // the view must follow the enum's declaration order.
            Array raritys = Enum.GetValues(typeof(MandalaBoardCircle.CircleRarity));
            for ( int i = 0; i < mandalaBoardView.madalaCircleHolders.Length; i++ )
            {
                // Each circle is a fresh copy of the prefab, parented under its holder so it takes
                // the holder's position.
                mandalaBoardView.mandalaCircleBuffer[i] = Instantiate( mandalaBoardView.mandalaCirclePref.transform , mandalaBoardView.madalaCircleHolders[i].transform).GetComponent <MandalaBoardCircle>();

                MandalaBoardCircle.CircleRarity rarity = (MandalaBoardCircle.CircleRarity)raritys.GetValue(i);
                // わかりやすくするため名前に稀少度を入力する
                mandalaBoardView.mandalaCircleBuffer[i].name = "MandalaRarity"+rarity.ToString();

                mandalaBoardView.mandalaCircleBuffer[i].rarity = rarity;
                // Find returns the first board whose rarity matches the circle's enum value, or
                // null if no board matches.
                mandalaBoardView.mandalaCircleBuffer[i].boardData = model.mandalaData.rarityBoards.Find((MandalaRarityBoardData board)=>{
                        return board.Data.rarity == (int)rarity;
                    });
                mandalaBoardView.mandalaCircleBuffer[i].hotokeLevel = targetHotoke.data.level;
                mandalaBoardView.mandalaCircleBuffer[i].Initialize();
                // The copy in a local variable gives each click lambda its own circle; capturing i
                // would make every lambda read the loop counter's final value.
                MandalaBoardCircle circle = mandalaBoardView.mandalaCircleBuffer[i];
                mandalaBoardView.mandalaCircleBuffer[i].GetComponent<Button>().onClick.AddListener(()=>{
                    MandalaEnlarge( circle );
                });
                // AddTo(this) ends the square subscription together with this controller.
                circle.OnSelectSquare.Subscribe((MandalaSquareData squareData)=>{
                    SelectSquare( squareData );
                }).AddTo(this);
            }
            // Both open buttons stay hidden until a circle is enlarged or a square is selected.
            mandalaBoardView.OpenCircleButton.onClick.AddListener(OpenCircle);
            mandalaBoardView.OpenCircleButton.gameObject.SetActive(false);
            mandalaBoardView.OpenCircleButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);

            mandalaBoardView.OpenSquareButton.onClick.AddListener(OpenSquare);
            mandalaBoardView.OpenSquareButton.gameObject.SetActive(false);
            mandalaBoardView.OpenSquareButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);

            // Starts in the reduced state. MandalaEnlarge and MandalaSizeReduce swap these two
            // flags, and UpdateMandelaBords reads reduceSizeButton.interactable to tell whether a
            // circle is enlarged.
            mandalaBoardView.reduceSizeButton.interactable = false;
            mandalaBoardView.reduceSizeButton.onClick.AddListener(()=>{
                MandalaSizeReduce();
            });
            mandalaBoardView.reduceSizeButton.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);

            mandalaBoardView.increaseSizeButton.interactable = true;
            mandalaBoardView.increaseSizeButton.onClick.AddListener(()=>{
                AutoMandalaEnlarge();
            });
            mandalaBoardView.increaseSizeButton.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);

            // Hotoke情報設定
            mandalaBoardView.hotokeIcon.sprite = CalbeTia.AssetBundleManager.LoadAsset<Sprite>(CalbeTia.AssetbundleID.HOTOKEICON, targetHotoke.data.hotoke_id.ToString());
            mandalaBoardView.hotokeName.text = targetHotoke.Name;

            mandalaBoardView.awakingStillImage.Id = targetHotoke.data.hotoke_id;
            mandalaBoardView.awakingStillImage.GetComponent<Button>().SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);
            // The still image stays unclickable until UpdateMandelaBords finds the bonus already
            // received.
            mandalaBoardView.awakingStillImage.GetComponent<Button>().interactable = false;
            // Each tap toggles the slide UI. Input is blocked until WhenAll reports that every
            // slide coroutine has completed, and only then does slideComplete flip.
            mandalaBoardView.awakingStillImage.GetComponent<Button>().OnClickAsObservable().Subscribe(_=>{
                CalbeTia.Manager.SceneSystemManager.SetInputBlocking(true);
                if(slideComplete == false)
                {
                    mandalaBoardView.slideUI
                        .Select(each => Observable.FromMicroCoroutine(c => each.SlideOut()))
                        .WhenAll().Take(1).Subscribe(b =>{
                        slideComplete = true;
                        CalbeTia.Manager.SceneSystemManager.SetInputBlocking(false);
                        });
                }else{
                    mandalaBoardView.slideUI
                        .Select(each => Observable.FromMicroCoroutine(c => each.SlideIn()))
                        .WhenAll().Take(1).Subscribe(b =>{
                        slideComplete = false;
                        CalbeTia.Manager.SceneSystemManager.SetInputBlocking(false);
                        });
                }
            }).AddTo( this );
            mandalaBoardView.awakingStillImage.Load();

            // 開悟ボタン
            mandalaBoardView.awakeButton.OnClickAsObservable().Subscribe(_ =>
            {
                // The model callback receives the bonus equip id. The effect it starts ends with a
                // tap that leads to ResponseProtocolMandalaBonus.
                model.SendProtocolMandalaBonus( targetHotoke.HotokeID, (int equipID) => { StartCoroutine( CreateExJintsuEffect( equipID ) ); });
            }).AddTo(this);
            mandalaBoardView.awakeButton.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);

            // マンダラ表示
            StartCoroutine(UpdateMandelaBords());            

            // UpdateMandelaBords was started rather than awaited, so initialized can turn true
            // before that refresh has finished.
            yield return null;
            this.initialized = true;
        }

        public IEnumerator VoiceStart()
        {
            // Waits 0.3 seconds before the greeting voice.
            yield return new WaitForSeconds(0.3f);
            CalbeTia.Sound.SoundManager.Play(CalbeTia.SoundConfigure.GetCommonVoiceId(targetHotoke.HotokeID, CalbeTia.VoiceId.ID_06001_MANDARA_ACCESS));

        }

        // プロトコルレスポンス
        // 全開帳報酬獲得
        private void ResponseProtocolMandalaBonus(int bonusEquipID)
        {
            // Reached only through the tap-and-fade sequence at the end of CreateExJintsuEffect.
            // It shows the reward popup and then refreshes the board.
            var getPopup = Instantiate( mandalaBoardView.exEquipGetPopupPref );
            CalbeTia.CommonDialog.ShowAsDialog( getPopup.gameObject );
            getPopup.Initialize();
            RectTransform rTransform = getPopup.GetComponent <RectTransform>();
            // Zero offsets on both corners stretch the popup to fill its anchors.
            Vector2 v     = new Vector2(0, 0);
            getPopup.GetComponent <RectTransform>().offsetMax = v;
            rTransform.offsetMin = v;

            // An EquipData is built from a UserEquip that carries only equip_id. It is used only
            // to load the icon and the master name.
            var equipIcon = new EquipData( new Protocol.DataFormat.UserData.UserEquip{equip_id = bonusEquipID});
            getPopup.equipIcon.Load( equipIcon );
            getPopup.equipIcon.levelImage.gameObject.SetActive(false);
            getPopup.text.text = "全開帳・最大Lv達成!\n「"+ equipIcon.GetMasterData().name +"」\nを獲得しました。\n※受取箱から受取れます。";
            // With is_got_bonus now set, this refresh takes the completed branch and hides the
            // board.
            StartCoroutine( UpdateMandelaBords() );
        }

        /// <summary>
        /// Relies on SelectSquare having set currentSelectSquareData. The popup is stored on the
        /// view so that OpenSquareComplete and the close button can destroy it.
        /// </summary>
        private void OpenSquare()
        {
            mandalaBoardView.mandalaOpenConfrimPopup = Instantiate( mandalaBoardView.mandalaOpenConfrimPopupPref );
            mandalaBoardView.mandalaOpenConfrimPopup.Initialize();
            mandalaBoardView.mandalaOpenConfrimPopup.model = model;
            mandalaBoardView.mandalaOpenConfrimPopup.SetSquareData(currentSelectSquareData, targetHotoke);
            mandalaBoardView.mandalaOpenConfrimPopup.confrimButton.onClick.AddListener(SendOpenSquare);
            mandalaBoardView.mandalaOpenConfrimPopup.closeButton.onClick.AddListener(()=>{
                Destroy(mandalaBoardView.mandalaOpenConfrimPopup.gameObject);
            });
            // ShowAsDialog returns an index into DialogHolder's children. That child is moved to
            // the first sibling position.
            var dialogIndex = CalbeTia.CommonDialog.ShowAsDialog( mandalaBoardView.mandalaOpenConfrimPopup.gameObject );
            var dialog = CalbeTia.CommonDialog.DialogHolder.GetChild( dialogIndex );
            dialog.SetAsFirstSibling();
        }

        /// <summary>
        /// Records the square's circle step and rarity before sending, so the next refresh can
        /// check whether that circle is now fully open.
        /// </summary>
        private void SendOpenSquare()
        {
            currentMandalaStep = currentSelectSquareData.MasterData.circle_step;
            currentMandalaRarity = currentSelectSquareData.MasterData.rarity;

            // Stays blocked until the last line of OpenSquareComplete.
            CalbeTia.Manager.SceneSystemManager.SetInputBlocking( true );
            ClearMaterialNode();
            mandalaBoardView.OpenSquareButton.interactable = false;
            // The callback receives the scenario ids that were unlocked, possibly none.
            model.SendProtocolMandalaOpensquare( targetHotoke.data.hotoke_id, currentSelectSquareData.MasterData, (int[] scenes) => { StartCoroutine( OpenSquareComplete( scenes ) ); } );
        }

        private IEnumerator OpenSquareComplete(int[] scenes)
        {
            // Removes the confirmation popup that OpenSquare created.
            Destroy(mandalaBoardView.mandalaOpenConfrimPopup.gameObject);
            UpdateHotokeStatus();
            // カットイン演出
            ClearUpStatusInfo();
            // NOTE : 演出
            CalbeTia.VoiceId voiceID;
            // Category 1 uses the event voice, 2 attack, 3 defence. Category 4 and any other value
            // fall to the virtue voice.
            switch(currentSelectSquareData.MasterData.category)
            {
                case 1:// シナリオ
                    voiceID = CalbeTia.VoiceId.ID_06401_MANDARA_EVENT;
                    break;
                case 2:// 攻撃
                    voiceID = CalbeTia.VoiceId.ID_06101_MANDARA_ATTACK;
                    break;
                case 3:// 防御
                    voiceID = CalbeTia.VoiceId.ID_06201_MANDARA_DEFENCE;
                    break;
                case 4:// 究極
                default:
                    voiceID = CalbeTia.VoiceId.ID_06301_MANDARA_VIRTUE;
                    break;
            }
            CalbeTia.Sound.SoundManager.Play(CalbeTia.SoundConfigure.GetCommonVoiceId(targetHotoke.HotokeID, voiceID));
            // The square-open effect finishes before the scenario wait or the refresh begins.
            yield return StartCoroutine( PlayKaichoEffect() );
            // When scenarios came back, the code waits until the voice stops and then a further
            // 0.2 seconds. It plays only scenes[0], and the board refresh is deferred to
            // onAdvComplete.
            if ( scenes.Length > 0 )
            {
                while(CalbeTia.Sound.SoundManager.IsPlaying(CalbeTia.Sound.SoundType.VOICE))
                {
                    yield return null;
                }
                yield return new WaitForSeconds(0.2f);
                ChangeEffectStatus(true);
                // The scenario id is written to the shared GameData before the scenario prefab
                // initializes.
                CalbeTia.Object.SingletonObject<GameData>.Instance.play_scenario_id = scenes[0];
                var advPrefab = Instantiate( mandalaBoardView.advPrefab );
                CalbeTia.CommonDialog.ShowAsDialog( advPrefab.gameObject );
                // When the scenario ends, its prefab is destroyed, the board is refreshed, and the
                // formation BGM is restarted.
                advPrefab.onAdvComplete += ( sender , e) =>
                {
                    Destroy(advPrefab.gameObject);
                    StartCoroutine(UpdateMandelaBords());
                    CalbeTia.Sound.SoundManager.ChangeBGM(CalbeTia.SoundConfigure.GetCommonBgmId(CalbeTia.BgmId.ID_00006_FORMATION));
                };
                // The transition is started, not awaited.
                StartCoroutine( CalbeTia.Manager.SceneSystemManager.Transition( advPrefab.Initialize() ) );
            }
            else
            {
                // With no scenario, the refresh runs right after the effect.
                StartCoroutine(UpdateMandelaBords());
            }
            // Runs right after the scenario transition is started, not after it ends.
            CalbeTia.Manager.SceneSystemManager.SetInputBlocking( false );
        }

        // プロトコルレスポンスよりマンダラ表示を更新
        public IEnumerator UpdateMandelaBords()
        {
            // 更新時に呼び出す
            UpdateHotokeStatus();
            // Each refresh drops any stat preview and stops all square effects.
            ClearUpStatusInfo();
            ChangeEffectStatus(true);
            // Completed state requires every board to report all circles open and the hotoke level
            // to be exactly 99.
            if( model.mandalaData.rarityBoards.All((MandalaRarityBoardData each) => each.IsAllOpenCircles()) && targetHotoke.Level == 99)
            {
                // 拡大状態だったら戻す
                if (mandalaBoardView.reduceSizeButton.interactable == true)
                {
                    // If a circle is enlarged, it is shrunk back first.
                    MandalaSizeReduce();
                }

                mandalaBoardView.OpenCircleButton.gameObject.SetActive(false);
                mandalaBoardView.OpenSquareButton.gameObject.SetActive(false);

                // Once the bonus is received, the board, the size buttons and the awake button are
                // hidden, and only the still image stays interactive.
                if(Convert.ToBoolean(model.mandalaData.data.is_got_bonus))
                {
                    // NOTE : コンプした時の演出
                    mandalaBoardView.needMaterialImage.enabled = false;
                    mandalaBoardView.exEquipGot.SetActive(true);
                    mandalaBoardView.mandalaCircleHoldersParent.SetActive(false);
                    mandalaBoardView.awakingStillImage.GetComponent<Button>().interactable = true;
                    mandalaBoardView.awakeButton.gameObject.SetActive(false);
                    mandalaBoardView.BG.SetActive(false);
                    mandalaBoardView.increaseSizeButton.gameObject.SetActive(false);
                    mandalaBoardView.reduceSizeButton.gameObject.SetActive(false);
                }
                else
                {
                    // All circles are open but the bonus has not been claimed, so the awake button
                    // is offered.
                    mandalaBoardView.needMaterialImage.enabled = false;
                    mandalaBoardView.exEquipGot.SetActive(false);
                    mandalaBoardView.awakeButton.gameObject.SetActive(true);
                    mandalaBoardView.BG.SetActive(true);
                }
            }
            else
            {
                mandalaBoardView.exEquipGot.SetActive(false);
                mandalaBoardView.awakeButton.gameObject.SetActive(false);
                mandalaBoardView.BG.SetActive(true);
            }
            // 大きく表示させる対象がいる時
            if(currentMandalaRarity > 0)
            {
                // currentMandalaStep indexes the board's circles; for example, rarity 2 at step 1
                // checks circles[1] of the rarity-2 board.
                MandalaRarityBoardData boardData = model.mandalaData.rarityBoards.Find((MandalaRarityBoardData a) => a.Data.rarity == currentMandalaRarity);
                if (boardData.circles[currentMandalaStep].IsAllSquareOpen())
                {
                    Debug.Log("startOpenPanel");
                    // Reset before the effect so that a refresh started later does not play the
                    // panel effect again.
                    currentMandalaRarity = 0;
                    // The enlarged circle's _isAnimationEffect is off while the panel effect
                    // plays.
                    var currentMandalaIdx = Array.IndexOf(mandalaBoardView.mandalaCircleBuffer, mandalaBoardView.currentSelectCircle );
                    mandalaBoardView.mandalaCircleBuffer[currentMandalaIdx]._isAnimationEffect = false;
                    // While false, SelectSquare ignores square taps.
                    _isEffectFinish = false;
                    yield return StartCoroutine(OpenCircleEffect());
                    _isEffectFinish = true;
                    mandalaBoardView.mandalaCircleBuffer[currentMandalaIdx]._isAnimationEffect = true;
                }
            }
            Debug.Log("call SetUpMandala");
            // Rebinds board data before the unlock loop below reads OpenOK and IsAllOpenCircles.
            SetUpMandala();

            for(int i = 0; i < mandalaBoardView.mandalaCircleBuffer.Count(); i++)
            {
                int rarity = (int)mandalaBoardView.mandalaCircleBuffer[i].rarity;
                // Takes limit_level from the first master board row with this rarity. First throws
                // if no row has it.
                int reqLevel = MasterDataManager.Data.MandalaBoard.Where(a => a.rarity == rarity).Select(a => a.limit_level).First();
                // For the first circle, before is its own index, so its own board is the one
                // checked.
                int before = i == 0 ? i : i-1;

                // Level met, not yet openable, and the previous board fully opened. The flag
                // passed is false for index 0; otherwise it is true only when this board's is_open
                // is 0 and the previous board is fully open.
                if( targetHotoke.data.level >= reqLevel
                    && !mandalaBoardView.mandalaCircleBuffer[i].OpenOK
                    && mandalaBoardView.mandalaCircleBuffer[before].boardData.IsAllOpenCircles()
                    )
                {
                    mandalaBoardView.mandalaCircleBuffer[i].IsOpenOK(i != 0 && mandalaBoardView.mandalaCircleBuffer[i].boardData.Data.is_open == (0) && mandalaBoardView.mandalaCircleBuffer[i-1].boardData.IsAllOpenCircles());
                }

                else if( targetHotoke.data.level < reqLevel
                    && !mandalaBoardView.mandalaCircleBuffer[i].OpenOK
                    && mandalaBoardView.mandalaCircleBuffer[before].boardData.IsAllOpenCircles()
                    )
                {
                    mandalaBoardView.mandalaCircleBuffer[i].IsOpenOK(false);
                    var alertMessage = "レベルが{0}に達していない為\n開悟することが出来ません\n\n仏レベルを浄戦で上げる事で開悟が\n出来るようになり、より強くなれます";
                    CalbeTia.CommonDialog.ShowConfirmDialog(String.Format(alertMessage, reqLevel));
                    break;
                }
            }
        }

        // マンダラ情報を更新
        private void SetUpMandala( )
        {
            // Each circle receives the current level and re-finds its board by rarity before
            // redrawing.
            for (int i = 0; i < mandalaBoardView.mandalaCircleBuffer.Count(); i++)
            {
                mandalaBoardView.mandalaCircleBuffer[i].hotokeLevel=(targetHotoke.data.level);
                mandalaBoardView.mandalaCircleBuffer[i].boardData = model.mandalaData.rarityBoards.Find( (MandalaRarityBoardData each) => each.Data.rarity == (int)mandalaBoardView.mandalaCircleBuffer[i].rarity );
                mandalaBoardView.mandalaCircleBuffer[i].SetUpMandala();
                // The cover shows on circles whose rarity is above the hotoke's rarity.
                mandalaBoardView.mandalaCircleBuffer[i].smallRartyCover.enabled = targetHotoke.data.rarity < (int)mandalaBoardView.mandalaCircleBuffer[i].rarity;
            }
        }

        // エフェクトの再生及び停止を一括管理する
        private void ChangeEffectStatus( bool isStop )
        {
            // Passes the same flag to every circle; the parameter name says true stops square
            // effects.
            foreach(MandalaBoardCircle circle in mandalaBoardView.mandalaCircleBuffer)
            {
                circle.ChangeEffectSquare(isStop);
            }
        }

        // 帳を開けた時のパネル演出
        private IEnumerator OpenCircleEffect()
        {
            // Loads the panel effect, parents it to this controller, and swaps in the hotoke's two
            // SD sprites. The coroutine then yields what the director's Play returns; its callback
            // destroys the instance.
            var prefab = CalbeTia.AssetBundleManager.LoadAsset<GameObject>(CalbeTia.AssetbundleID.UPGRADE_MANDALA, "MandalaPanelOpenEffect");
            var obj = Instantiate(prefab, transform);
            obj.transform.Find("mandara_sd01").GetComponent<SpriteRenderer>().sprite = CalbeTia.AssetBundleManager.LoadAsset<Sprite>(CalbeTia.AssetbundleID.CHARACTER_COMMON(targetHotoke.HotokeID), "sd_character01");
            obj.transform.Find("mandara_sd02").GetComponent<SpriteRenderer>().sprite = CalbeTia.AssetBundleManager.LoadAsset<Sprite>(CalbeTia.AssetbundleID.CHARACTER_COMMON(targetHotoke.HotokeID), "sd_character02");
            var director = obj.GetComponent<PlayableDirector>();
            yield return director.Play(()=>{
                Destroy(obj);
            });
        }

        // 開悟演出開始
        public IEnumerator PlayKaichoEffect()
        {
            // Uses the first circle whose rarity matches the selected square. First throws if none
            // matches.
            MandalaSquareData squareData = currentSelectSquareData;
            var targetCircle = mandalaBoardView.mandalaCircleBuffer.First(a => (int)a.rarity == squareData.MasterData.rarity);
            yield return targetCircle.OpenSquareEffect( currentSelectSquareData , null );
        }

        // 英傑ステ表示更新
        private void UpdateHotokeStatus()
        {
            // Shown stats are base plus bonus; for example, atk 100 and atk_plus 20 show "120".
            // SetUpParameter later parses these texts back into integers.
            targetHotoke = model.GetHotokeData(targetHotoke.data.hotoke_id);
            mandalaBoardView.hp.text = targetHotoke.data.battle_hp.ToString();
            mandalaBoardView.attack.text = (targetHotoke.data.atk + targetHotoke.data.atk_plus).ToString();
            mandalaBoardView.defence.text = (targetHotoke.data.def + targetHotoke.data.def_plus).ToString();
            mandalaBoardView.critical.text = (targetHotoke.data.cri + targetHotoke.data.cri_plus).ToString();
            mandalaBoardView.storyBase.text = string.Format("/{0}話",MANDALA_STORY_NUM);
            int num = 0;
            // The story counter counts open category-1 squares across every circle of every board.
            foreach(MandalaRarityBoardData board in model.mandalaData.rarityBoards)
            {
                foreach(MandalaCircleData circle in board.circles)
                {
                    num += circle.SquareDataList.Where(a => a.MasterData.category == 1 && a.IsOpen == true).Count();
                }
            }
            mandalaBoardView.storyOpen.text = num.ToString();
        }

        // 帳を開くプロトコルを送信
        private void OpenCircle()
        {
            // Input stays blocked until the play callback in CreateKaigoEffect.
            CalbeTia.Manager.SceneSystemManager.SetInputBlocking(true);
            mandalaBoardView.OpenCircleButton.gameObject.SetActive(false);
            mandalaBoardView.currentSelectCircle.StopCloseSquareIcon();
            ClearMaterialNode();
            // After the board-open response, the Kaigo effect runs inside a transition with
            // 0.1-second fade-out and fade-in.
            ClearUpStatusInfo();
            // 帳紐スタート
            model.SendProtocolMandalaOpenboard( targetHotoke.data.hotoke_id, mandalaBoardView.currentSelectCircle.boardData.Data.rarity
                , () => { StartCoroutine( CalbeTia.Manager.SceneSystemManager.Transition(
                    // 即時演出
                    CreateKaigoEffect(),
                    // シーン切り替え部分
                    CalbeTia.Manager.SceneSystemManager.TransitionSceneFadeOut(0.1f),
                    CalbeTia.Manager.SceneSystemManager.TransitionSceneFadeIn(0.1f)
                ));
            });
        }

        // 帳紐演出
        private IEnumerator CreateKaigoEffect()
        {
            // The effect is placed in the front UI and stretched to fill it by zeroing both
            // offsets.
            var effect = Instantiate(CalbeTia.AssetBundleManager.LoadAsset<GameObject>(CalbeTia.AssetbundleID.UPGRADE_EFFECT, "KaigoEffectController")).GetComponent<KaigoEffectController>();
            effect.hotokeID = targetHotoke.HotokeID;
            CalbeTia.Manager.HeaderManager.SetFrontUI(effect.gameObject);
            RectTransform rTransform = effect.GetComponent <RectTransform>();
            Vector2 v     = new Vector2(0, 0);
            effect.GetComponent <RectTransform>().offsetMin = v;
            rTransform.offsetMax = v;
            // Play is set up only after the effect's own initialization finishes.
            yield return effect.DoInitialize();
            // When the timeline ends, the callback refreshes the board, unblocks input, plays the
            // voice, destroys the effect, and resumes the BGM paused below.
            var play = effect.playableDirector.Play(() => {
                StartCoroutine(UpdateMandelaBords());
                CalbeTia.Manager.SceneSystemManager.SetInputBlocking(false);
                CalbeTia.Sound.SoundManager.Play(CalbeTia.SoundConfigure.GetCommonVoiceId(targetHotoke.HotokeID, CalbeTia.VoiceId.ID_06501_MANDARA_SATORI));
                Destroy(effect.gameObject);
                CalbeTia.Sound.SoundManager.Resume(CalbeTia.Sound.SoundType.BGM);
            });
            // BGM pauses as the timeline starts and resumes only in its completion callback.
            CalbeTia.Sound.SoundManager.Pause(CalbeTia.Sound.SoundType.BGM);
            CalbeTia.Sound.SoundManager.Play(CalbeTia.SoundConfigure.GetCommonSeId(CalbeTia.SeId.ID_00048_KAIGO));
            // Play is started, not awaited, so this coroutine returns while the effect is still
            // running.
            StartCoroutine(play);
        }

        // 全開帳経生成演出
        private IEnumerator CreateExJintsuEffect(int bonusEquipID)
        {
            // Unblocked when the timeline ends, before the tap that closes the effect.
            CalbeTia.Manager.SceneSystemManager.SetInputBlocking(true);

            var effect = Instantiate(CalbeTia.AssetBundleManager.LoadAsset<GameObject>(CalbeTia.AssetbundleID.UPGRADE_EFFECT, "ExJintsuEffectController")).GetComponent<ExJintsuEffectController>();
            // The effect's background reuses the still image loaded in Initialize.
            effect.bg.sprite = mandalaBoardView.awakingStillImage.sprite;
            CalbeTia.Manager.HeaderManager.SetFrontUI(effect.gameObject);
            RectTransform rTransform = effect.gameObject.GetComponent <RectTransform>();
            Vector2 v     = new Vector2(0, 0);
            effect.gameObject.GetComponent <RectTransform>().offsetMax = v;
            rTransform.offsetMin = v;
            yield return effect.DoInitialize();
            // After the timeline, a tap on the effect fades out, resumes BGM, destroys the effect,
            // fades in, and then shows the reward popup. AddTo(effect) ends the tap subscription
            // with the effect object.
            var play = effect.playableDirector.Play(() => 
            {
                CalbeTia.Sound.SoundManager.Play(CalbeTia.SoundConfigure.GetCommonVoiceId(targetHotoke.HotokeID, CalbeTia.VoiceId.ID_06601_MANDARA_COMPLETE));
                effect.GetComponent<Button>().OnClickAsObservable().Subscribe(_=>{
                    Observable.FromCoroutine(()=>{
                        return CalbeTia.Manager.SceneSystemManager.TransitionSceneFadeOut(0.1f);
                    }).Subscribe(c => {
                        CalbeTia.Sound.SoundManager.Resume(CalbeTia.Sound.SoundType.BGM);
                        Destroy(effect.gameObject);
                        Observable.FromCoroutine(()=>{
                            return CalbeTia.Manager.SceneSystemManager.TransitionSceneFadeIn(0.1f);
                        }).Subscribe(b => {
                            ResponseProtocolMandalaBonus(bonusEquipID);
                        });
                    });
                }).AddTo(effect);
                CalbeTia.Manager.SceneSystemManager.SetInputBlocking(false);
            });
            CalbeTia.Sound.SoundManager.Pause(CalbeTia.Sound.SoundType.BGM);
            // 165 frames at 60 per second gives a 2.75-second delay before the sound effect.
            StartCoroutine( DelayedAction(165, ()=>{CalbeTia.Sound.SoundManager.Play(CalbeTia.SoundConfigure.GetCommonSeId(CalbeTia.SeId.ID_00049_GET_EXJINTSU));}) );
            StartCoroutine(play);
            // Hidden at once so the bonus request cannot be sent again during the effect.
            mandalaBoardView.awakeButton.gameObject.SetActive(false);
        }

        // 開悟　マスアイコン選択
        private void SelectSquare( MandalaSquareData squareData)
        {
            // Square taps are ignored while the panel-open effect in UpdateMandelaBords is
            // playing.
            if(!_isEffectFinish)
            {
                return;
            }

            currentSelectSquareData = squareData;

            mandalaBoardView.OpenSquareButton.gameObject.SetActive(true);
            // Enabled only for a square that can be opened, is not yet open, and has enough
            // materials.
            mandalaBoardView.OpenSquareButton.interactable = currentSelectSquareData.IsCanOpen && !currentSelectSquareData.IsOpen && model.IsMaterialOK( squareData.MasterData.Materials.Value.list);
        
            // This call clears the stat preview, so SetUpParameter has to run after it.
            CreateMaterialNode(squareData.MasterData.Materials.Value.list);

            // Opened squares show materials but no stat preview.
            if( !squareData.IsOpen)
            {
                SetUpParameter(squareData);
            }
            // Hides the circle-open button, so only the square action is offered.
            mandalaBoardView.OpenCircleButton.gameObject.SetActive(false);
        }

        // マテリアル表示用オブジェクトを作製する
        private void CreateMaterialNode(List<MandalaSquareMaster.Material> list)
        {
            // Previous preview and nodes are cleared first, and ClearMaterialNode guarantees a
            // non-null buffer for the adds below.
            ClearUpStatusInfo();
            ClearMaterialNode();
            for(int i = 0; i < list.Count; i++)
            {
                var mate = list[i];
                // 新しく表示物を生成
                var node = Instantiate(mandalaBoardView.materialNodePref, mandalaBoardView.materialList.transform);
                node.itemIcon.Id = mate.object_id;
                node.itemIcon.Load();
                // The name comes from the first Bill master row whose bill_id matches the object
                // id.
                node.itemName.text = MasterDataManager.Data.Bill.Find(each => each.bill_id == mate.object_id).name;
                node.itemNeedNum.text = mate.object_quantity.ToString();
                node.itemNum.text = model.GetMaterialNum(mate.object_id).ToString();

                // Counts turn black when owned quantity meets the requirement; otherwise they keep
                // the prefab's color.
                if(mate.object_quantity <= model.GetMaterialNum(mate.object_id))
                {
                    node.itemNeedNum.color = Color.black;
                    node.itemNum.color = Color.black;
                }
                node.materialButton.onClick.AddListener( () => {
                    // mate is declared inside the loop body, so each button opens the popup for
                    // its own material.
                    node.SetPopup( mate.object_id );
                });
                materialNodeBuffer.Add(node);
            }
        }
        /// <summary>
        /// Safe to call before any node exists. It always leaves an empty list, which
        /// CreateMaterialNode needs.
        /// </summary>
        private void ClearMaterialNode()
        {
            if (materialNodeBuffer != null)
            {
                foreach (var node in materialNodeBuffer)
                {
                    node.itemIcon.Clear();
                    Destroy(node.gameObject);
                }
            }
            materialNodeBuffer = new List<MaterialNode>();
        }

        // 拡張情報表示欄削除
        private void ClearUpStatusInfo()
        {
            // Restores the four plain stat texts and hides every preview panel.
            mandalaBoardView.attack.gameObject.SetActive( true );
            mandalaBoardView.selectStatusAttack.SetActive(false);
            mandalaBoardView.defence.gameObject.SetActive( true );
            mandalaBoardView.selectStatusDefence.SetActive(false);
            mandalaBoardView.critical.gameObject.SetActive( true );
            mandalaBoardView.selectStatusCritical.SetActive(false);
            mandalaBoardView.storyOpen.gameObject.SetActive( true );
            mandalaBoardView.selectStatusStory.SetActive(false);
        }

        // 拡張情報表示欄セットアップ
        private void SetUpParameter( MandalaSquareData mandalaData )
        {
            // Categories 2–4 add param_value to the shown number; for example, attack "120" and
            // param_value 15 give "135". Category 1 shows the story count plus one. Other
            // categories change nothing.
            switch(mandalaData.MasterData.category)
            {
                case 2:
                    mandalaBoardView.attack.gameObject.SetActive(false);
                    mandalaBoardView.selectStatusAttack.SetActive(true);
                    var attackInfo = mandalaBoardView.selectStatusAttack;
                    attackInfo.transform.Find("beforeValue").GetComponent<Text>().text = mandalaBoardView.attack.text;
                    attackInfo.transform.Find("afterValue").GetComponent<Text>().text = (mandalaData.MasterData.param_value+int.Parse(mandalaBoardView.attack.text)).ToString();
                    break;
                case 3:
                    mandalaBoardView.defence.gameObject.SetActive(false);
                    mandalaBoardView.selectStatusDefence.SetActive(true);
                    var defenceInfo = mandalaBoardView.selectStatusDefence;
                    defenceInfo.transform.Find("beforeValue").GetComponent<Text>().text = mandalaBoardView.defence.text;
                    defenceInfo.transform.Find("afterValue").GetComponent<Text>().text = (mandalaData.MasterData.param_value+int.Parse(mandalaBoardView.defence.text)).ToString();
                    break;
                case 4:
                    mandalaBoardView.critical.gameObject.SetActive(false);
                    mandalaBoardView.selectStatusCritical.SetActive(true);
                    var criticalInfo = mandalaBoardView.selectStatusCritical;
                    criticalInfo.transform.Find("beforeValue").GetComponent<Text>().text = mandalaBoardView.critical.text;
                    criticalInfo.transform.Find("afterValue").GetComponent<Text>().text = (mandalaData.MasterData.param_value+int.Parse(mandalaBoardView.critical.text)).ToString();
                    break;
                case 1:
                    mandalaBoardView.storyOpen.gameObject.SetActive(false);
                    mandalaBoardView.selectStatusStory.SetActive(true);
                    var storyInfo = mandalaBoardView.selectStatusStory;
                    storyInfo.transform.Find("afterValue").GetComponent<Text>().text = (int.Parse(mandalaBoardView.storyOpen.text) + 1).ToString();
                    break;
                default:
                    break;
            }
        }

        // マンダラを元のサイズに戻す
        private void MandalaSizeReduce()
        {
            // Scales back to zero over 0.4 seconds. Clearing currentSelectCircle in the callback
            // is what lets MandalaEnlarge run again.
            CalbeTia.Manager.SceneSystemManager.SetInputBlocking(true);
            ClearMaterialNode();
            ClearUpStatusInfo();
            mandalaBoardView.currentSelectCircle.ResetMandala();
            mandalaBoardView.reduceSizeButton.interactable = false;
            mandalaBoardView.increaseSizeButton.interactable = true;
            mandalaBoardView.OpenCircleButton.gameObject.SetActive(false);
            mandalaBoardView.OpenSquareButton.gameObject.SetActive(false);
            Observable.FromCoroutine(()=>{
                return mandalaBoardView.mandalaScalingManager.PointScaling(Vector3.zero, 0.4f );
            }).Subscribe(_ =>{
                mandalaBoardView.currentSelectCircle.scalingTapObj.SetActive(true);
                mandalaBoardView.currentSelectCircle = null;
                CalbeTia.Manager.SceneSystemManager.SetInputBlocking(false);
            });
            
        }

        // マンダラを拡大する
        private void MandalaEnlarge( MandalaBoardCircle circle )
        {
            // While a circle is enlarged, or still being reduced, further enlarge requests are
            // ignored.
            if (mandalaBoardView.currentSelectCircle != null)
            {
                return;
            }
            CalbeTia.SoundConfigure.Play(CalbeTia.SeId.ID_00001_CONFIRM);
            CalbeTia.Manager.SceneSystemManager.SetInputBlocking(true);
            mandalaBoardView.currentSelectCircle = circle;
            // The holder's local position is negated to bring it toward the centre, with x shifted
            // by a further -86; scaling takes 1 second.
            Vector3 point = circle.gameObject.transform.parent.localPosition;

            Observable.FromCoroutine(()=>{
                return mandalaBoardView.mandalaScalingManager.PointScaling(new Vector3(-1f * point.x  -86, -1f * point.y, 0), 1 );
            }).Subscribe(_ =>{
                // Enabled only when the circle may open and the board's materials are sufficient.
                // Material nodes appear only for openable circles.
                mandalaBoardView.OpenCircleButton.interactable = circle.OpenOK && model.IsMaterialOK(mandalaBoardView.currentSelectCircle.boardData.GetMasterData().Materials.Value.list);
                // 開けるか判定して表示分けもあり
                if(circle.OpenOK)
                {
                    CreateMaterialNode ( mandalaBoardView.currentSelectCircle.boardData.GetMasterData().Materials.Value.list );
                    mandalaBoardView.OpenCircleButton.gameObject.SetActive(true);
                }else{
                    mandalaBoardView.OpenCircleButton.gameObject.SetActive(false);
                }
                
                // The tap object stays hidden while the circle is enlarged and is shown again by
                // MandalaSizeReduce.
                mandalaBoardView.currentSelectCircle.scalingTapObj.SetActive(false);
                mandalaBoardView.reduceSizeButton.interactable = true;
                mandalaBoardView.increaseSizeButton.interactable = false;
                CalbeTia.Manager.SceneSystemManager.SetInputBlocking(false);
            });
        }

        /// <summary>
        /// Release does nothing.
        /// </summary>
        protected override void Release()
        {

        }


        // 「↑」ボタン
        public void AutoMandalaEnlarge()
        {
            // Picks the highest-rarity circle whose board has is_open equal to 1 and enlarges it
            // through the same path as a click.
            MandalaBoardCircle targetCircle = null;
            targetCircle = mandalaBoardView.mandalaCircleBuffer.Where(a => a.boardData.Data.is_open == 1 ).OrderByDescending(a=> a.rarity).FirstOrDefault();
            MandalaEnlarge(targetCircle);
        }

        /// <summary>
        /// Converts frames to seconds at 60 per second; for example, 60 frames wait 1 second before
        /// the action runs.
        /// </summary>
        public IEnumerator DelayedAction(int frames, Action action)
        {
            yield return new WaitForSeconds(1f / 60 * frames);
            action();
        }

    }
}
