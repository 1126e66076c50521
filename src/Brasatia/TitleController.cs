/*
 * Drives the title screen. PreInitialize picks titleHotokeId: a random ID from master data when
 * the master file exists, and 1 otherwise. Initialize then plays the title BGM and that ID's boot
 * voice, creates the TitleModel and wires the buttons. The home button starts a login guarded by
 * model.islogin; the OnLogin subscriber sends HOME/FIRST, stores its result in GameData, may show
 * the policy popup on ANDROID_GOOGLE and IOS, and then calls model.LoginResult. Any login failure
 * clears islogin so the user can tap again, and the cache-clear path empties asset bundles and
 * returns to the BOOT scene.
 */
using System.Linq;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.MVC;
using CalbeTia.Manager;
using CalbeTia.Object;
using CalbeTia.Sound;
using Brasatia.Datalink;
using Brasatia.Protocol;
using Brasatia.Protocol.Auth.Login;
using Brasatia.Protocol.Home;
using Brasatia.Protocol.Home.First;
using Brasatia.TitleWindow;
using UniRx;

namespace Brasatia
{
    public class TitleController : ControllerBase
    {
        [SerializeField]
        private Button homeButton;
        [SerializeField]
        private Button contactButton;
        [SerializeField]
        private Button linkageButton;
        [SerializeField]
        private Button downloadAllButton;
        [SerializeField]
        private Button cacheClearButton;
        [SerializeField]
        private InputField inputLoginUserID;
        [SerializeField]
        private InputField inputLoginUserPass;
        [SerializeField]
        private Text applicationStatusText;
        [SerializeField]
        private Image loginProgressImage;
        [SerializeField]
        private Image backgroundCircleImage;
        [SerializeField]
        private DataLinkPopup datalinkPopupPref;
        [SerializeField]
        private DataLinkPopup datalinkPopup;
        [SerializeField]
        private CacheClearPopup cacheClearPref;
        [SerializeField]
        private PolicyPopup policyPopup;
        private CacheClearPopup cacheClearPopup;
        /// <summary>
        /// Created in Initialize; its islogin flag keeps repeated home taps from starting
        /// overlapping logins.
        /// </summary>
        public TitleModel model;

        [SerializeField] private TurnMode turnMode = TurnMode.RIGHT;
        /// <summary>
        /// Sets the time for one full turn of the background circle. The tween time is setTimeSpeed
        /// * 60 seconds, so the default of 3 gives one revolution every 180 seconds.
        /// </summary>
        [SerializeField, Range(0, 10)] private float setTimeSpeed = 3;

        /// <summary>
        /// Static, so it keeps its value across scene loads and can be read without an instance; it
        /// is 0 until PreInitialize first assigns it.
        /// </summary>
        public static int titleHotokeId { get; private set; }

        protected override IEnumerator PreInitialize()
        {
            // ファイルを必ず取りに行くものでもないので、一旦取得して、ローカルを見て決める
            if (ExternalData.Exists(ExternalDataId.MASTER()))
            {
                // The random ID is drawn only after this coroutine has finished.
                yield return TitleModel.PrepareSystemData();
    
                titleHotokeId = HotokeData.GetRandomHotokeID();
                Debug.Log("titleHotokeId=" + titleHotokeId);
            }
            else
            {
                // Logged before the assignment below, so this prints the previous value: 0 on the
                // first run, or whatever an earlier title visit chose.
                Debug.Log("no master. titleHotokeId=" + titleHotokeId);
                titleHotokeId = 1;  // 存在していない可能性もある
            }

            yield return null;
        }

        /// <summary>
        /// Reads MasterDataManager.Data.Hotoke, so master data must already be loaded. The list
        /// starts with the four fixed title bundles, then one CHARACTER_SOUNDS entry per Hotoke
        /// row, then both Consts lists. Concat keeps duplicates, so with 5 Hotoke rows the result
        /// holds 4 + 5 entries plus the standby BGM and reward icon entries.
        /// </summary>
        public static string[] GetTitleRequiredAssetBundles()
        {
            string[] loadStandbyCharacterSounds = MasterDataManager.Data.Hotoke.Select(a => AssetbundleID.CHARACTER_SOUNDS(a.hotoke_id)).ToArray();

            string[] result = 
                new string[]{ 
                        AssetbundleID.TITLE,
                        AssetbundleID.COMMON, 
                        AssetbundleID.BGM_TITLE,
                        AssetbundleID.COMMON_SOUND_SE
                    }
                    .Concat(loadStandbyCharacterSounds)
                    .Concat(Consts.LOAD_STANDBY_BGM)
                    .Concat(Consts.LOAD_STANDBY_REWARD_ICON)
                    .ToArray();

            return result;
        }

        /// <summary>
        /// The instance override asks for no bundles; the title bundles are exposed through the
        /// static method above.
        /// </summary>
        protected override string[] GetRequiredAssetBundles()
        {
            return null;
        }

        protected override IEnumerator Initialize()
        {
            HeaderManager.controller.headerVisible = false;

            // The boot voice on the next line uses titleHotokeId, so it depends on PreInitialize
            // having set it. Both sounds name fallback clips from FallbackResource.
            SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00001_TITLE), fallbackClip: FallbackResource.Instance.titleBgm);
            // 初期ではタイトル仏様が鳴る
            SoundManager.Play(SoundConfigure.GetCommonVoiceId(titleHotokeId, VoiceId.ID_00101_BOOT), fallbackClip: FallbackResource.Instance.bootVoice);

            model = new TitleModel();
            // Mixes two checks: whether the runtime player is WebGL, and whether the configured
            // platform type is ANDROID_DMM. Either one hides the contact button.
            if ( Application.platform == RuntimePlatform.WebGLPlayer || Consts.CurrentPlatformType == PlatformType.ANDROID_DMM)
            {
                contactButton.gameObject.SetActive (false);
            }

            // タップするとログインして、ホーム系のデータ取って、2000 に遷移して終了
            homeButton.onClick.AddListener( () => {
                // islogin is set before the request so repeated taps cannot start a second login;
                // a failed login resets it, so the home button can try again.
                if (model.islogin == false) {
                    SoundConfigure.Play(SeId.ID_00001_CONFIRM);
                    loginProgressImage.gameObject.SetActive(true);
                    model.islogin = true;
                    model.TryLogin(inputLoginUserID.text, inputLoginUserPass.text);
                }
            } );

            // ログイン結果
            model.OnLogin.Subscribe( isSuccess => 
                {
                    // The spinner is hidden on success and failure alike.
                    loginProgressImage.gameObject.SetActive(false);

                    if( isSuccess )
                    {
                        // 成功時は HOME/FIRST を送って、ホーム画面へ
                        Protocol_HomeFirst.Send(
                            new RequestHomeFirst(),
                            (ResponseCommon<ResponseHomeFirst> res) =>
                            {
                                // Input blocking is cleared before the result is checked, so both
                                // the success path and the failure path leave input open.
                                SceneSystemManager.SetInputBlocking(false);

                                if (res.IsSuccess) {
                                    SingletonObject<GameData>.Instance.responseHomeFirst = res.data.result;

                                    // The policy check runs only for ANDROID_GOOGLE and IOS; other
                                    // platforms go straight to LoginResult.
                                    if (Consts.CurrentPlatformType == PlatformType.ANDROID_GOOGLE || Consts.CurrentPlatformType == PlatformType.IOS) {
                                        // A missing value is seeded with DateTime(0), the earliest
                                        // possible date, so any valid server policy date compares
                                        // later and the popup shows. The try below resets an
                                        // unparsable value the same way.
                                        if (!PlayerPrefs.HasKey("PolicyDateTime")) {
                                            PlayerPrefs.SetString("PolicyDateTime", new System.DateTime(0).ToString());
                                        }
                                        try {
                                            // The value is written with DateTime.ToString and read
                                            // with DateTime.Parse, both in the current culture. A
                                            // value saved under a different culture can fail here
                                            // and be reset to DateTime(0).
                                            System.DateTime.Parse(PlayerPrefs.GetString("PolicyDateTime"));
                                        }
                                        catch {
                                            PlayerPrefs.SetString("PolicyDateTime", new System.DateTime(0).ToString());
                                        }
                                        // The popup shows when the server's policy date is later
                                        // than the last agreed date. Once the user agrees, the
                                        // stored value equals the server date, so the comparison
                                        // is false and later logins skip the popup until the
                                        // server date moves.
                                        if (System.DateTime.Parse(FrameworkConfigure.Policy_DateTime) > System.DateTime.Parse(PlayerPrefs.GetString("PolicyDateTime"))) {
                                            policyPopup.gameObject.SetActive(true);
                                            // Added right after the popup is activated.
                                            // PolicyPopup.Start also adds OnAgreeOnTap, which
                                            // destroys the popup, so one agree tap records the
                                            // date, moves on to home and closes the popup.
                                            this.policyPopup.AgreeButton.onClick.AddListener(()=> {
                                                PlayerPrefs.SetString("PolicyDateTime", FrameworkConfigure.Policy_DateTime);  // 内容をハードコードしてないので、このタイミングで設定
                                                model.LoginResult();  // ホーム画面へ
                                            });
                                        }
                                        else {
                                            model.LoginResult();  // ホーム画面へ
                                        }
                                    }
                                    else {
                                        model.LoginResult();  // ホーム画面へ
                                    }
                                }
                                else
                                {
                                    // Clearing islogin lets the home button start a fresh login
                                    // after HOME/FIRST fails.
                                    model.islogin = false;
                                    CommonDialog.ShowConfirmDialog("ログインに失敗しました。", null);
                                }
                            });
                    }
                    else
                    {
                        // A false from OnLogin also unblocks input here, matching the failure
                        // branch of the HOME/FIRST response.
                        model.islogin = false;
                        SceneSystemManager.SetInputBlocking(false);
                        CommonDialog.ShowConfirmDialog("ログインに失敗しました。", null);
                    }
                });
            
            // アプリケーション状態の表示
            applicationStatusText.text = model.CreateApplicationStatusText();
            Debug.Log(applicationStatusText.text);

            // ユーザーIDとパスは保存データで初期化しておく
            var loginData = CalbeTia.LoginPlayerPrefs.LoadLoginData();
            inputLoginUserID.text = loginData.id;
            inputLoginUserPass.text = loginData.pass;

            // The fields are still filled from saved data when hidden, so in release builds a home
            // tap sends the saved ID and pass to TryLogin.
            if(!Debug.isDebugBuild) {
                inputLoginUserID.gameObject.SetActive(false);
                inputLoginUserPass.gameObject.SetActive(false);
            }

            contactButton.OnClickAsObservable().Subscribe(_ =>
            {
                SoundConfigure.Play(SeId.ID_00001_CONFIRM);
                // CreatePopup can return null; the popup is placed, initialised and shown only
                // when it is not.
                var popup = ContactConfirmPopup.CreatePopup();
                if(popup != null)
                {
                    HeaderManager.SetFrontUI(popup.transform);
                    // DoInitialize runs as a coroutine on this controller and may still be running
                    // when visible is set on the next line.
                    StartCoroutine(popup.DoInitialize());
                    popup.visible = true;
                }
            });

            linkageButton.OnClickAsObservable ().Subscribe(_ =>
                {
                    SoundConfigure.Play(SeId.ID_00001_CONFIRM);
                    // updateで取得する仏様Voiceが変わる。bgmも変化するかもしれないので、ここで変更しておこう
                    SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00001_TITLE), fallbackClip: FallbackResource.Instance.titleBgm);

                    // Each tap instantiates a new popup and overwrites datalinkPopup with it.
                    CreateDatalinkPopup();
                });

            downloadAllButton.OnClickAsObservable().Subscribe(_ =>
            {
                SoundConfigure.Play(SeId.ID_00001_CONFIRM);
                
                    // The download coroutine runs on this controller; each tap starts another one.
                    StartCoroutine(model.DownloadAll());
                    
            });
            cacheClearButton.OnClickAsObservable().Subscribe(_ =>
            {
                SoundConfigure.Play(SeId.ID_00001_CONFIRM);
                CreateCacheClearPopup();
            });
            
            // Rotates the circle 360 degrees about setTurnAxis() over setTimeSpeed * 60 seconds.
            // setLoopClamp restarts each cycle from the start angle.
            LeanTween.rotateAround(backgroundCircleImage.gameObject, setTurnAxis(), 360, setTimeSpeed * 60).setLoopClamp();

            yield return null;
        }

        private void CreateDatalinkPopup()
        {
            // 引き継ぎ
                datalinkPopup = Instantiate(datalinkPopupPref);
                HeaderManager.SetFrontUI(datalinkPopup.gameObject);
                // Zeroing both offsets makes the popup's edges coincide with its anchors, so with
                // stretched anchors it fills its parent.
                datalinkPopup.gameObject.GetComponent<RectTransform>().offsetMin = new Vector2(0f, 0f);
                datalinkPopup.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0f, 0f);
                datalinkPopup.Initialize();
        }
        private void CreateCacheClearPopup()
        {
                cacheClearPopup = Instantiate(cacheClearPref);
                HeaderManager.SetFrontUI(cacheClearPopup.gameObject);
                cacheClearPopup.Initialize();
                cacheClearPopup.SetButton(true);
                // Only the confirm button is wired here. Confirming clears the asset bundles and,
                // after the dialog, reloads the BOOT scene.
                cacheClearPopup.confirmButton.onClick.AsObservable().Subscribe(_ =>
                    {
                        CacheClear();
                    });
        }

        protected override void Release()
        {

        }

        private enum TurnMode
        {
            LEFT,
            RIGHT,
        }

        /// <summary>
        /// LEFT maps to +Z and RIGHT to -Z, so rotating the same 360 degrees about these opposite
        /// axes turns the circle in opposite directions. The default branch matches LEFT.
        /// </summary>
        private Vector3 setTurnAxis()
        {
            switch (turnMode)
            {
                case TurnMode.LEFT:
                    return Vector3.forward;
                case TurnMode.RIGHT:
                    return Vector3.back;
                default:
                    return Vector3.forward;
            }
        }

        /// <summary>
        /// Bundles are cleared before the dialog appears; the scene change to BOOT waits for
        /// OnConfirm.
        /// </summary>
        private void CacheClear()
        {
            CalbeTia.Object.SingletonObject<AssetBundleManager>.Instance.ClearAssetBundle();
            CommonDialog.ShowConfirmDialog("キャッシュを削除しました。", OnConfirm);
        }

        private void OnConfirm()
        {
            CalbeTia.Manager.SceneSystemManager.ChangeScene(CalbeTia.SceneID.BOOT);
        }
    }
}
