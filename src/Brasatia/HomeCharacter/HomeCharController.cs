/*
 * Shows one or two home-screen characters with touch panels and plays their voice lines in speech
 * bubbles. Initialize builds the characters from asset bundles, wires each panel to OnTapHotoke,
 * starts a repeating countdown and may queue a one-off long-login voice. Taps, the countdown and
 * the login voice all go through StartVoice, which runs the PlayVoiceAction coroutine. The
 * operated flag is the shared lock: it stays set for a whole voice action and while the component
 * is disabled, and each caller of StartVoice checks it first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Object;
using CalbeTia.Sound;
using Brasatia.Voice;
using Brasatia.Option;
using Live2D.Cubism.Framework.MouthMovement;

namespace Brasatia.HomeCharacter
{
    public class HomeCharController : MonoBehaviour
    {
        /// <summary>
        /// Layout values in caracterRoot local units; the zero constant also serves as the y
        /// coordinate. With one character it sits at x 0; with two, main goes to -260 and sub to
        /// 200.
        /// </summary>
        private const float HotokePositionX1 = 0;
        private const float HotokePositionX2_1 = -260f;
        private const float HotokePositionX2_2 = 200f;

        [SerializeField]
        private Transform caracterRoot;
        [SerializeField]
        private Button characterTouchPanel;

        [SerializeField]
        private HomeTalkWindow messegePop;
        /// <summary>
        /// Bubble instance for the current voice action, cloned from messegePop; ThinkWindow below
        /// is likewise cloned from ThinkPop for the sub character's reply.
        /// </summary>
        private HomeTalkWindow window;

        [SerializeField]
        private HomeTalkWindow ThinkPop;
        private HomeTalkWindow ThinkWindow;

        [SerializeField]
        private Transform popHolder;

        [SerializeField]
        private LipSyncManager lipSyncManager;

        /// <summary>
        /// Static, so the long-login voice is attempted at most once while the class stays loaded,
        /// even if the controller is built again.
        /// </summary>
        private static bool playLoginVoice = false;

        private HotokeData hotoke;
        private List<float> lipSyncDataList;

        /// <summary>
        /// Must be set before Initialize, which reads it for SetIds and CharaCreate; zero means no
        /// character. Writing the id through the field updates the stored struct directly.
        /// </summary>
        public int partnerID
        {
            get { return MainCharaData.id; }
            set { MainCharaData.id = value; }
        }

        public int subPartnerID
        {
            get { return SubCharaData.id; }
            set { SubCharaData.id = value; }
        }

        private Animator MainHotokeAnimator;
        private Animator SubHotokeAnimator;

        private CharacterData MainCharaData = new CharacterData();
        private CharacterData SubCharaData = new CharacterData();

        public struct CharacterData
        {
            public int id;
            public GameObject character;
            public Animator animator;
            public HomeSerifConfigure serifConfigure;
        }

        /// <summary>
        /// Seconds to wait after the voice stops before restoring volume, faces and bubbles.
        /// </summary>
        private float _reverberationTime = 3;

        private float ReverberationTime
        {
            get { return _reverberationTime; }
        }

        private IDisposable playTimer;

        /// <summary>
        /// Start value of the countdown; it drops by 0.01 per passing tick, so it fires after
        /// 30,000 such ticks, about 300 seconds at the nominal interval.
        /// </summary>
        private readonly int putEventTime = 300;

        private bool operated
        {
            get;
            set;
        }

        private bool homeDebugMode
        {
            get;
            set;
        }

        public IEnumerator Initialize()
        {
            lipSyncManager.Initialize();
            // キャラボイス等の初期化
            MainCharaData.serifConfigure = new HomeSerifConfigure();
            MainCharaData.serifConfigure.SetIds(this.partnerID);
            SubCharaData.serifConfigure = new HomeSerifConfigure();
            SubCharaData.serifConfigure.SetIds(this.subPartnerID);


            // Each panel sits at its character's position. The lambdas read the struct fields when
            // tapped, so they see the character and animator that CharaCreate stored.
            if ( partnerID!=0 )
            {
                var position = new Vector2(subPartnerID == 0 ? HotokePositionX1 : HotokePositionX2_1, HotokePositionX1);
                CharaCreate(position, ref MainCharaData);
                var button = Instantiate(characterTouchPanel, caracterRoot);
                button.transform.localPosition     = position;
                button.onClick.AddListener(() =>
                {
                    OnTapHotoke(partnerID, subPartnerID, MainCharaData, SubCharaData);
                });
            }


            if(subPartnerID != 0)
            {
                // The sub character also gets a z of 200 * 0.025 = 5.
                var position = new Vector3(HotokePositionX2_2, HotokePositionX1, HotokePositionX2_2 * 0.025f);
                CharaCreate(position, ref SubCharaData);
                var buttonSub = Instantiate(characterTouchPanel, caracterRoot);
                buttonSub.transform.localPosition = position;
                buttonSub.onClick.AddListener(() =>
                {
                    OnTapHotoke(subPartnerID, partnerID, SubCharaData, MainCharaData);
                });
            }

            PlayPutTimer(putEventTime);

            //長期ログイン時のボイスをセットする
            if (SerifData.IsCamebackLogin(SingletonObject<GameData>.Instance.responseHomeFirst.user.last_login_at) && !playLoginVoice)
            {
                LongTimeLogin();
                playLoginVoice = true;
            }

            yield return null;
        }

        /// <summary>
        /// Takes the data by ref because CharacterData is a struct; without ref the created object
        /// and animator would be lost. The prefab name pads the id to five digits, so id 12 gives
        /// "00012_prefab".
        /// </summary>
        private void CharaCreate(Vector3 position ,ref CharacterData data)
        {
            var assetBundlePath = string.Format("{0:D5}_prefab", data.id);
            var prefab = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.CHARACTER_LIVE2D(data.id), assetBundlePath);
            var createdChara = GameObject.Instantiate(prefab);
            // Layer 5 is Unity's built-in UI layer. faceMode 7 is the same value PlayVoiceAction
            // restores when a voice ends.
            createdChara.SetLayerRecursively(5);
            createdChara.transform.SetParent(caracterRoot);
            createdChara.transform.localScale *= 2;
            createdChara.transform.localPosition = position;
            data.character = createdChara;
            var animator = createdChara.GetComponent<Animator>();
            animator.SetInteger("faceMode", 7);
            data.animator = animator;

            int CharaId = data.id;
            var hoteke = SingletonObject<GameData>.Instance.hotoke.Find(x => x.hotoke_id == CharaId);
            // The float cast avoids integer division. For example, purity 20 of max 100 gives 0.2
            // and the small overlay, 5 of 100 gives 0.05 and the large one, and above 0.3 none is
            // added.
            float normalizePurification = (float)hoteke.CalcCurrentPurity() / hoteke.pollution_max;
            if (normalizePurification <= 0.1f)
            {
                var Group = Instantiate(Resources.Load<GameObject>("Home/Home_Kegare_L"), caracterRoot);
                Group.transform.localPosition = position;
            }
            else if (normalizePurification <= 0.3f)
            {
                var Group = Instantiate(Resources.Load<GameObject>("Home/Home_Kegare_S"), caracterRoot);
                Group.transform.localPosition = position;
            }
        }

        private void StartVoice(int partnerID, int subPartnerID, CharacterData mainData, CharacterData subData)
        {
            // Prepares the tap voice before GetData reads it; the overload below differs only by
            // fetching a line from the given category.
            mainData.serifConfigure.SetTapVoice(partnerID);

            HomeTalkData tapHomeTalkData = mainData.serifConfigure.GetData(partnerID);

            StartCoroutine(PlayVoiceAction(mainData, subData, tapHomeTalkData, subPartnerID));
        }

        private void StartVoice(int partnerID, int subPartnerID, CharacterData mainData, CharacterData subData, VoiceCategoryId category)
        {
            mainData.serifConfigure.SetTapVoice(partnerID);

            HomeTalkData tapHomeTalkData = mainData.serifConfigure.GetData(partnerID, category);

            StartCoroutine(PlayVoiceAction(mainData, subData, tapHomeTalkData, subPartnerID));
        }

        // 長期ログイン時ボイス
        void LongTimeLogin()
        {
            if (!SoundManager.IsPlaying(SoundType.VOICE) && !operated)
            {
                StartVoice(partnerID, subPartnerID, MainCharaData, SubCharaData, VoiceCategoryId.ID_008_HOME_DAMAGED2);
            }
        }

        void PlayPutTimer(int time)
        {
            // Replaces playTimer each time; AddTo ties the subscription to this GameObject so it
            // is disposed with it.
            playTimer = createCountDownObservable(time).Subscribe(
                _ =>
                {
                    PutHotokeTalk();
                }
            ).AddTo(this);
        }

        IObservable<float> createCountDownObservable(float time)
        {
            // Ticks every 0.01 s. A tick only decrements when the partner is at max pollution,
            // isPutOptionData passes and no option popup exists. A failed pollution or popup check
            // pauses the count. A failed option check resets it to 300, as does any tick while
            // operated. The first value at or below zero fires the timer and completes the
            // sequence.
            var timeSpeed = 1 * 0.01f;
            return Observable.Timer(
                TimeSpan.FromSeconds(0),
                TimeSpan.FromSeconds(timeSpeed)
            ).Select(_ =>
            {
                return Input.GetMouseButton(0);
            })
            .Where(_ => { return MainCharaData.serifConfigure.IsMaxPollution(SingletonObject<GameData>.Instance.responseHomeFirst.user.partner_id); })
            .Where(_ => { return isPutOptionData(ref time); })
            .Where(_ => { return GameObject.Find("OptionPopup(Clone)") == null; })
            .Select(_ => { return time = operated ? putEventTime : time - timeSpeed; })
            .First(_ => { return time <= 0; });
        }

        /// <summary>
        /// Reloads the options on every tick. The countdown only advances while putVoiceMute is
        /// true; otherwise time goes back to putEventTime.
        /// </summary>
        bool isPutOptionData(ref float time)
        {
            OptionPrefs.LoadVolumeOption();
            if (!OptionPrefs.volumeData.putVoiceMute) time = putEventTime;
            return OptionPrefs.volumeData.putVoiceMute;
        }

        void PutHotokeTalk()
        {
            // IsVoicePlaying returns true when no voice is playing. The timer is restarted whether
            // or not a voice starts, because First completed the previous subscription.
            if (IsVoicePlaying() && !operated)
            {
                StartVoice(partnerID, subPartnerID, MainCharaData, SubCharaData, VoiceCategoryId.ID_007_HOME_DAMAGED1);
            }
            PlayPutTimer(putEventTime);
        }

        /// <summary>
        /// 仏タップ時に吹き出しを表示して音声を再生する
        /// </summary>
        void OnTapHotoke(int mainPartnerID, int subPartnerID, CharacterData mainData, CharacterData subData)
        {
            if (IsVoicePlaying() && !operated)
            {
                StartVoice(mainPartnerID, subPartnerID, mainData, subData);
            }

        }
        /// <summary>
        /// ボイスが再生されていないか
        /// </summary>
        private bool IsVoicePlaying()
        {
            return !lipSyncManager.IsPlaying(SoundType.VOICE);
        }


        /// <summary>
        /// ボイス再生アクション
        /// </summary>
        private IEnumerator PlayVoiceAction(CharacterData mainData, CharacterData subData, HomeTalkData homeTalkData, int subPartnerID)
        {

            // Set first so that taps, the countdown and the login voice are blocked, and the
            // countdown held at 300, until the end of this method.
            operated = true;
            //吹き出し生成・表示
            window = Instantiate(messegePop, popHolder);
            // Takes the character's world position, then shifts by (22, 65) in popHolder's local
            // space.
            window.transform.position = mainData.character.transform.position;
            window.transform.localPosition += new Vector3(22, 65);

            // 相槌データを取得
            HomeTalkData reactionSerifData = mainData.serifConfigure.GetReactionSerif(homeTalkData.hotokeId, (int)homeTalkData.voiceId, subPartnerID);

            // 相槌が設定されていない場合はhotokeIdが0になっている
            if (reactionSerifData.hotokeId != 0)
            {

                // 相槌のセリフがあるものだけ
                if(reactionSerifData.Serif != string.Empty)
                {
                    // Created hidden and shown only after the 2.5 second wait below, so the reply
                    // appears after the main line starts.
                    ThinkWindow = Instantiate(ThinkPop, popHolder);
                    ThinkWindow.gameObject.SetActive(false);
                    ThinkWindow.transform.position = subData.character.transform.position;
                    ThinkWindow.transform.localPosition += new Vector3(22, 65);

                    ThinkWindow.Show(reactionSerifData.Serif, reactionSerifData.hotokeId, reactionSerifData.voiceId);
                    StartCoroutine(ThinkWindow.DoInitialize());
                }

                subData.animator.SetInteger("faceMode", (int)reactionSerifData.faceId);

            }

            // Only the speaker's mouth follows the lip-sync audio; the other character's input is
            // cleared so it stays still.
            mainData.character.GetComponent<CubismAudioMouthInput>().AudioInput = lipSyncManager.source;

            if (subData.character!= null)
            {
                subData.character.GetComponent<CubismAudioMouthInput>().AudioInput = null;
            }

            //サウンドを再生
            lipSyncManager.Play(homeTalkData.soundID, 0f, 1f);
            //音を下げる
            SoundManager.SetVolume(OptionPrefs.volumeData.BGM * 0.7f, SoundType.BGM);

            window.Show(mainData.serifConfigure, homeTalkData.hotokeId, homeTalkData.voiceId);
            StartCoroutine(window.DoInitialize());

            mainData.animator.SetInteger("faceMode", (int)homeTalkData.faceId);

            if (ThinkWindow != null)
            {
                yield return new WaitForSeconds(2.5f);
                ThinkWindow.gameObject.SetActive(true);
            }

            // Polls once per frame until the voice stops, then waits ReverberationTime.
            while (true)
            {
                yield return null;
                if (!lipSyncManager.IsPlaying(SoundType.VOICE)) break;
            }
            yield return new WaitForSeconds(ReverberationTime);

            // Volume is left alone while isSetting is true.
            if (!OptionPrefs.volumeData.isSetting)
            {
                //音を戻す
                SoundManager.SetVolume(OptionPrefs.volumeData.BGM, SoundType.BGM);
            }
            mainData.animator.SetInteger("faceMode", 7);

            if (subData.animator != null)
            {
                subData.animator.SetInteger("faceMode", 7);
            }

            window.Hide();

            if (ThinkWindow != null)
            {
                ThinkWindow.Hide();
            }

            operated = false;
        }

        void OnDisable()
        {
            // A disabled screen blocks new voice actions. The end of a voice action or enabling
            // the screen again clears this flag.
            operated = true;
        }

        /// <summary>
        /// Coroutines stop when the GameObject is deactivated, so an interrupted voice action never
        /// reaches its own reset; clearing the flag here lets voices start again.
        /// </summary>
        void OnEnable()
        {
            operated = false;
        }

        /// <summary>
        /// Reads a comma-separated text asset of numbers, so "0.1,0.5" yields [0.1, 0.5]. An empty
        /// entry, such as from a trailing comma, makes float.Parse throw.
        /// </summary>
        List<float> GetMouthDataList(int charaId,string voiceId)
        {
            var path = voiceId;
            var file = AssetBundleManager.LoadAsset<TextAsset>(AssetbundleID.CHARACTER_SOUNDLEVEL(charaId), path);
            var strArray = file.text.Split(',');
            var dataList = new List<float>();

            strArray.ToList().ForEach(a => dataList.Add(float.Parse(a)));

            return dataList;
        }
    }
}
