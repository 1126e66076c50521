/*
 * Runs one gacha draw from request to result screen. PreInitialize reads the shared GachaPlayData,
 * sends a tutorial or normal draw through the model, and schedules PlayEffect for when
 * initialization ends. Initialize waits for the draw's answer, downloads the assets the model
 * lists, and fills each result's sprites, lines and voices. It then prepares the result list and
 * connects the skip button. PlayEffect drives a series of timelines on the same PlayableDirector
 * through the model. After the result list closes, it changes scene. Skip sets the model's cancel
 * flag, which PlayEffect checks between results.
 */
namespace Brasatia.GachaEffect
{
    using System.Collections;
    using System.Linq;
    using CalbeTia;
    using CalbeTia.Manager;
    using CalbeTia.MVC;
    using CalbeTia.Object;
    using CalbeTia.Sound;
    using Brasatia.Common.Master;
    using Brasatia.GachaTop;
    using Brasatia.Helper;
    using UniRx;
    using UnityEngine;
    using UnityEngine.Playables;
    using UnityEngine.UI;

    /// <summary>
    /// ガチャ演出コントローラー
    /// GachaTop で選んだガチャ（GachaPlayData）を引き、演出と結果一覧を見せてガチャトップに戻る
    /// </summary>
    public class GachaEffectController : ControllerBase
    {
        /// <summary>
        /// Every timeline the model plays runs on this one director.
        /// </summary>
        [SerializeField]
        private PlayableDirector _director;
        [SerializeField]
        private GachaEffectParts _parts;
        [SerializeField]
        private GachaEffectResult _result;
        [SerializeField]
        private Button _skipButton;

        private GachaEffectModel _model;
        // チュートリアルのガチャ（引いた後はチュートリアルに戻る）
        private bool _isTutorial;

        protected override string[] GetRequiredAssetBundles()
        {
            // Timelines and the lottery table, the result icons' images, and the icons and type
            // sprites (common atlas) of what is drawn.
            return new string[] {
                AssetbundleID.GACHA_EFFECT,
                AssetbundleID.GACHA_EFFECT_IMAGE,
                AssetbundleID.COMMON,
                AssetbundleID.HOTOKEICON,
                AssetbundleID.EQUIPICON,
                AssetbundleID.BGM_GACHA,
            };
        }

        /// <summary>
        /// Sends the draw before the bundles are loaded; Initialize waits for its answer.
        /// </summary>
        protected override IEnumerator PreInitialize()
        {
            // 演出は初期化後に始める
            OnInitialized.Subscribe(_ => StartCoroutine(PlayEffect()));

            // playNum is copied from the shared play data even for the tutorial draw. The gacha
            // and payment ids are used only for a normal draw.
            var play = SingletonObject<GachaPlayData>.Instance;
            _model = new GachaEffectModel();
            _model.playNum = play.playNum;
            // The draw counts as the tutorial one while TutorialGacha.isFinish is false.
            _isTutorial = !TutorialGacha.isFinish;
            if (_isTutorial)
            {
                _model.TutorialPlay();
            }
            else
            {
                _model.GachaPlay(play.gachaId, play.paymentId, play.playNum);
            }

            yield return StartCoroutine(base.PreInitialize());
        }

        protected override IEnumerator Initialize()
        {
            // 抽選結果待ち
            yield return new WaitWhile(() => _model.isCommunication);

            // 結果ごとの演出素材
            yield return AssetBundleManager.DownloadAssetBundles(_model.assetList);
            // LoadEffectParts reads from the bundles in assetList, so it must run after that
            // download completes.
            foreach (var data in _model.effectList.Values)
            {
                LoadEffectParts(data);
            }

            // 結果一覧（演出の後に表示）
            _result.list = _model.effectList;
            // The list gets the same dictionary the effects use, so it includes the assets filled
            // in just above.
            yield return _result.DoInitialize();

            _skipButton.SetPlaySE(SeId.ID_00002_CANCEL);
            _skipButton.onClick.AddListener(OnClickSkip);

            SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00007_GACHA), 0f, 1f);
        }

        /// <summary>
        /// Fills the sprites, lines and voices of one result from the bundles the model listed.
        /// </summary>
        private void LoadEffectParts(GachaEffectData data)
        {
            if (data.objectType == ObjectType.CHARACTER)
            {
                var serif = Hotoke.GetSerifMaster(data.hotokeId, VoiceCategoryId.ID_075_GACHA_APPEARANCE);
                data.resultSprite = Hotoke.GetAppear(data.hotokeId);
                data.namePlate = Hotoke.GetNamePlate(data.hotokeId);
                data.serif = serif.serif;
                data.serifVo = SoundConfigure.GetCommonVoiceId(data.hotokeId, (VoiceId)serif.voice_id);
                // 初めて引いた仏は登場演出
                if (data.isNew)
                {
                    data.introductionNameSprite = Hotoke.GetIntroductionPlate(data.hotokeId);
                    // master holds the HotokeMaster that GachaEffectData found for characters. If
                    // the lookup failed it is null and the cast yields null.
                    data.introductionText = ((HotokeMaster)data.master).description;
                }
            }
            else if (data.objectType == ObjectType.EQUIPMENT)
            {
                // From the bundle that the model downloads (Jintsu.GetStillAssetBundleID).
                data.resultSprite = Jintsu.GetJintsuStillOrIconOrigin(data.hotokeId, data.equipId, (EquipRarity)data.rarity);
                data.namePlate = Jintsu.GetNamePlate(data.equipId);
            }

            // 神通は装備できる仏のタイプ
            var hotoke = MasterDataManager.Data.Hotoke.Find(a => a.hotoke_id == data.hotokeId);
            // With no matching hotoke, such as an equip whose master was missing (hotokeId 0), the
            // type sprite stays unset.
            if (hotoke != null)
            {
                data.hotokeTypeSprite = Hotoke.GetTypeIcon(hotoke.type);
            }

            // Cut-in sprite names are the id padded to five digits; id 12 loads "00012".
            data.cutinChara_1 = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.GACHA_EFFECT_CUTIN, string.Format("{0:D5}", data.cutinCharaId_1));
            data.cutinChara_2 = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.GACHA_EFFECT_CUTIN, string.Format("{0:D5}", data.cutinCharaId_2));
            data.cutinCharaVoice_1 = SoundConfigure.GetCommonVoiceId(data.cutinCharaId_1, VoiceId.ID_08301_GACHA_CUTIN);
            data.cutinCharaVoice_2 = SoundConfigure.GetCommonVoiceId(data.cutinCharaId_2, VoiceId.ID_08301_GACHA_CUTIN);
        }

        /// <summary>
        /// 結果ランク：神通はレアリティ、仏は 10 + レアリティ
        /// </summary>
        private static int Rank(GachaEffectData data)
        {
            // Equips rank by rarity alone, so rarity 5 gives rank 5. Characters are offset so
            // rarity 1 maps to HOTOKE_LOWEST, which puts them in their own band above the equips.
            return data.objectType == ObjectType.CHARACTER ? GachaEffectIndex.HOTOKE_LOWEST - 1 + data.rarity : data.rarity;
        }

        /// <summary>
        /// The draw's effect (short when only low rarity equips came out, else the lottery's effect
        /// for the best result), each result in turn, then the result list; closing it goes back to
        /// the gacha top. A skip ends the running timeline and the results left.
        /// </summary>
        private IEnumerator PlayEffect()
        {
            // Sorting by key fixes the order results are shown, whatever order the dictionary
            // enumerates in.
            var results = _model.effectList.OrderBy(a => a.Key).Select(a => a.Value).ToList();

            // 引いた数のシンプル表示
            _parts.SetGachaSimpleResult(_model.effectList);
            _model.DoPlaySimpleResult(_director);
            yield return new WaitWhile(() => _model.isPlay());

            // Computed before the branch, but used only by the lottery path.
            var best = results.Max(a => Rank(a));
            // Only equips below SUPER (rarity under 4) take the short path. Three rarity-3 equips
            // play the low-rare effect; adding one rarity-5 equip or any character instead runs
            // the lottery with the best rank.
            if (results.All(a => a.objectType == ObjectType.EQUIPMENT && (EquipRarity)a.rarity < EquipRarity.SUPER))
            {
                yield return _model.DoPlayLowRareEquip(_director);
            }
            else
            {
                _model.Lottery(best);
                yield return _model.DoPlay(_director);
            }
            // Waits for whichever opening timeline was started.
            yield return new WaitWhile(() => _model.isPlay());

            foreach (var data in results)
            {
                // Checked before each result, so skipping cancels the running timeline and every
                // result after it.
                if (_model.isCancel)
                {
                    break;
                }
                // Hides textures first, so sprites from the previous result do not show through.
                _parts.HideResultTextures();
                _parts.SetGachaEffectParts(data);
                yield return _model.PlayGachaResult(_director, Rank(data), data);
                yield return new WaitWhile(() => _model.isPlay());

                // 新しい仏の登場
                if (data.objectType == ObjectType.CHARACTER && data.isNew && !_model.isCancel)
                {
                    _parts.SetIntroductionVisible(true);
                    _model.DoPlayNewCharacter(_director);
                    yield return new WaitWhile(() => _model.isPlay());
                    _parts.SetIntroductionVisible(false);
                }
            }

            // Checked after the loop whether or not skip was pressed.
            if (_model.HasSatoriMode)
            {
                _model.DoPlaySatoriMode(_director);
                yield return new WaitWhile(() => _model.isPlay());
            }

            // 結果一覧、閉じたらガチャトップへ（チュートリアルはその続きへ）
            _skipButton.gameObject.SetActive(false);
            _result.visible = true;
            // Waits until the result list hides itself.
            yield return new WaitWhile(() => _result.visible);
            SceneSystemManager.ChangeScene(_isTutorial ? SceneID.TUTORIAL : SceneID.GACHATOP);
        }

        /// <summary>
        /// The flag stops PlayEffect at its next check; Cancel ends the timeline running now.
        /// </summary>
        private void OnClickSkip()
        {
            _model.isCancel = true;
            _model.Cancel(_director);
        }

        protected override void Release()
        {
        }
    }
}
