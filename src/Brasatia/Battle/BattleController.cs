/*
 * Runs one battle scene: before assets load it picks bundles and attack voices from fresh sally
 * data or a server resume response, then builds a BattleModel, wires member and enemy views
 * through UniRx and drives the fight as chained coroutines. Attack, jintsu, auto mode and escape
 * each send a request through the model, replay the returned actions as view timelines while
 * applying damage, then copy gauges back so CheckEndBattle can pick the next wave, square or
 * ending. Square moves loop through OnMoveArea and ProcessAreaEvent until a fight, item or finish
 * stops them, while target_slot, Time.timeScale and button blocking change around each phase.
 */
using Brasatia.Battle;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.QuestData;
using Brasatia.Quest;
using Brasatia.Tutorial;
using Brasatia.Adv;
using Brasatia.Formation;
using Brasatia.Protocol.Tutorial.Update;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using CalbeTia.Object;
using CalbeTia.Sound;
using CalbeTia.CommunicationProtocol;

namespace Brasatia.Battle
{
    /// <summary>
    /// バトルコントローラ
    /// </summary>
    public class BattleController : ControllerBase
    {
        /// <summary>
        /// Every phase drives this view's timelines and child views, so it must be assigned before
        /// Initialize runs.
        /// </summary>
        public BattleView view;

        /// <summary>
        /// Replaced during Initialize, by BattleModel.CreateBattleData on a fresh sally or by a new
        /// instance filled from the resume response, so references taken before that point belong
        /// to a different model.
        /// </summary>
        public BattleModel model;

        /// <summary>
        /// Passed unchanged to every enemy spawn timeline, for both fresh waves and resumed
        /// battles.
        /// </summary>
        public BattleEnemyDefine battleEnemyDefine;

        public BattleEnemyDefineDictionary battleEnemyDifineDic;

        /// <summary>
        /// Hidden in debug builds during Initialize, but DoAttackAction and DoUpdateParameter still
        /// write text to it for each processed receiver, so the reference is dereferenced in every
        /// build.
        /// </summary>
        public BattleSceneDebugger debugger;

        /// <summary>
        /// Set to true only just before CheckEndBattle starts OnBattleEnd for a finished quest.
        /// </summary>
        private bool is_quest_finish = false;
        private bool _isInitialize;

        /// <summary>
        /// Created in Initialize only when the battle tutorial progress is not 0; CheckEndBattle
        /// and ProcessAreaEvent dereference it while the BATTLE_1 or BATTLE_2 flag is not cleared,
        /// so the two checks have to agree.
        /// </summary>
        private BattleTutorialController battleTutorialController;

        /// <summary>
        /// Jintsu target handshake: -1 means still waiting, 0 means the player cancelled through
        /// the target mask, and a positive value is the slot_no of the tapped member.
        /// GetSelectTargetIndex polls it each frame until it becomes non-negative.
        /// </summary>
        private int target_slot = -1;

        /// <summary>
        /// Prefabs PlayerCommonAttack1 to PlayerCommonAttack5 keyed by the master attack_type;
        /// OnPlayerAttack instantiates a new copy for each hit, and an attack_type outside 1 to 5
        /// makes the dictionary lookup throw KeyNotFoundException.
        /// </summary>
        private Dictionary<int, GameObject> attackEffects = new Dictionary<int, GameObject>();

        /// <summary>
        /// Holds the click subscriptions on enemy images; BindEnemyView clears it for each new wave
        /// so taps wired for an earlier wave stop changing the target.
        /// </summary>
        private CompositeDisposable enemyViewDisposables = new CompositeDisposable();

        /// <summary>
        /// Filled by whichever asset-list builder PreInitialize calls, four attack voices per
        /// member and guest, with duplicates allowed; Initialize loads each distinct id once.
        /// </summary>
        private List<SoundID> battleVoices = new List<SoundID>();

        /// <summary>
        /// Anything other than NotDebug replaces receiver.hit for every enemy and player normal
        /// attack before the timeline switch, so a hit result can be forced from the Inspector.
        /// </summary>
        [SerializeField]
        private DebugHitResult debugPlayerHitResult = DebugHitResult.NotDebug;

        /// <summary>
        /// Filled by PreInitialize and then extended by GetRequiredAssetBundles, which only has the
        /// party-specific bundles to return if PreInitialize ran first.
        /// </summary>
        private List<string> asset_list = new List<string>();

        /// <summary>
        /// 背景ID 画像の先頭5桁
        /// </summary>
        private const int BACKGROUND_ID_BASE = 30000;

        /// <summary>
        /// デバッグ用の背景IDを強制的に上書き
        /// </summary>
        private static int debugForcedBackgroundId = 0;

        /// <summary>
        /// Edited as free text in the debug panel and parsed with int.Parse only when the button is
        /// pressed, so text that is not a number throws FormatException at that point.
        /// </summary>
        private static string debugEffectTargetIdx = "1";
        private static string debugEffectTypeId = "1";

        /// <summary>
        /// Runs on load and adds a Battle panel to RuntimeDebugger. The background field accepts at
        /// most 2 characters, so the forced id is limited to 0 to 99, and TryParse leaves 0 on bad
        /// input, which restores the route's own background.
        /// </summary>
        [RuntimeInitializeOnLoadMethod]
        private static void RegisterRuntimeDebugContents()
        {
            RuntimeDebugger.Register("Battle", delegate
            {
                GUILayout.Label("backgroundId (0=default)");
                // The forced id is read when the asset-list builders run and when Initialize sets
                // view.stage_id, so changing it affects only battles that load after the change.
                int.TryParse(GUILayout.TextField(debugForcedBackgroundId.ToString(), 2), out debugForcedBackgroundId);

                GUILayout.BeginHorizontal();
                // Plays the status VFX for the typed SkillEffectType at the typed index on both
                // the enemy side and the member side, so the same effect can be checked on each.
                if (GUILayout.Button("PlayEffect(Member)"))
                {
                    var controller = FindObjectOfType<BattleController>();
                    var skillEffectType = (SkillEffectType)int.Parse(debugEffectTypeId);
                    var statusVfxId = BattleModel.GetStatusVfxId((SkillEffectType)int.Parse(debugEffectTypeId));

                    // Effect types that map to StatusVfxId.None have no status VFX and stop here
                    // without any message.
                    if (statusVfxId == StatusVfxId.None)
                    {
                        return;
                    }

                    // A mapped id with no loaded prefab in statusVfxPrefabs only logs a warning,
                    // so unfinished effects can be told apart from types that have no VFX.
                    if (!controller.model.statusVfxPrefabs.ContainsKey(statusVfxId))
                    {
                        Debug.LogWarning("Effect is not yet implemented. vfxId=" + statusVfxId + ":" + debugEffectTypeId);
                        return;
                    }

                    Debug.LogWarning("vfxId=" + statusVfxId);

                    BattleModel.TryPlaySkillVfxSe(skillEffectType);
                    controller.view.PlayStatusVfxOnEnemy(controller.model.statusVfxPrefabs[statusVfxId], new int[] { int.Parse(debugEffectTargetIdx) });
                    controller.view.PlayStatusVfxOnMember(controller.model.statusVfxPrefabs[statusVfxId], new int[] { int.Parse(debugEffectTargetIdx) });
                }
                GUILayout.Label("TargetIdx");
                debugEffectTargetIdx = GUILayout.TextField(debugEffectTargetIdx);
                GUILayout.Label("Effect");
                debugEffectTypeId = GUILayout.TextField(debugEffectTypeId);
                GUILayout.EndHorizontal();
            });
        }

        /// <summary>
        /// 初期化前処理
        /// </summary>
        /// <returns></returns>
        protected override IEnumerator PreInitialize()
        {
            // Resume data takes priority over sally data. With a resume, hotoke_id 0 picks the
            // normal resume list and any other value picks the hotoke resume list; without one,
            // isHotoke chooses between the hotoke sally list and the normal sally list.
            if (SingletonObject<QuestResumeData>.Instance.responseQuestResumeData != null)
            {
                if (SingletonObject<QuestResumeData>.Instance.responseQuestResumeData.common.hotoke_id == 0)
                {
                    asset_list = getResumeAssetBundles();
                }
                else
                {
                    asset_list = getResumeHotokeAssetBundles();
                }
            }
            else
            {
                if (SingletonObject<QuestSallyData>.Instance.isHotoke)
                {
                    asset_list = getHotokeQuestSallyAssetBundles();
                }
                else
                {
                    asset_list = getSallyAssetBundles();
                }
            }

            yield return null;
        }

        /// <summary>
        ///  必要なアセットバンドルを取得します
        /// </summary>
        /// <returns>リソースパスの文字列配列</returns>
        protected override string[] GetRequiredAssetBundles()
        {
            // Appends the bundles every battle needs to whatever PreInitialize collected; the
            // Distinct call at the end folds repeats such as JINTSU_COMMON, which the builders add
            // once per equipped member.
            asset_list.Add(AssetbundleID.BATTLE);
            asset_list.Add(AssetbundleID.BATTLE_EFFECTS_ATTACK);
            asset_list.Add(AssetbundleID.BATTLE_EFFECTS_JINTSU);
            asset_list.Add(AssetbundleID.BATTLE_EFFECTS_COMBINATION);
            asset_list.Add(AssetbundleID.BATTLE_EFFECTS_MEMBER);
            asset_list.Add(AssetbundleID.BATTLE_EFFECTS_ITEMGET);
            asset_list.Add(AssetbundleID.BATTLE_EFFECTS_EQUIPDESCRIPTION);
            asset_list.Add(AssetbundleID.BATTLE_EFFECTS_BONUS);
            asset_list.Add(AssetbundleID.BATTLE_EFFECTS_BOSSENTRY);
            asset_list.Add(AssetbundleID.BATTLE_EFFECTS_ENEMYSPAWN);
            asset_list.Add(AssetbundleID.BATTLE_EFFECTS_ENSA);
            asset_list.Add(AssetbundleID.BATTLE_EFFECTS_BUFF);
            asset_list.Add(AssetbundleID.BATTLE_MINIMAP);
            asset_list.Add(AssetbundleID.BGM_BATTLE);
            asset_list.Add(AssetbundleID.BATTLE_EFFECTS_ENEMYKNOCKEDOUT);


            asset_list.Add(AssetbundleID.FORMATION);
            asset_list.Add(AssetbundleID.FORMATION_EQUIPSLOT);
            asset_list.Add(AssetbundleID.FORMATION_SEATSLOT);
            asset_list.Add(AssetbundleID.COMMON);
            asset_list.Add(AssetbundleID.COMMON_PREFAB);
            asset_list.Add(AssetbundleID.SEATICON);
            asset_list.Add(AssetbundleID.EQUIPICON);
            asset_list.Add(AssetbundleID.EVENTEQUIPICON);


            // The tutorial bundle is needed while either battle tutorial step is not cleared, or
            // on the last tutorial sally once SALLY is cleared; CheckEndBattle and
            // ProcessAreaEvent use that bundle's controller under the same flags.
            if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.BATTLE_1) ||
                !GameData.CheckClearTutorialFlag(Consts.TutorialProgress.BATTLE_2) ||
                (SingletonObject<QuestSallyData>.Instance.isLastTutorialSally && GameData.CheckClearTutorialFlag(Consts.TutorialProgress.SALLY)))
            {
                asset_list.Add(AssetbundleID.TUTORIAL);
            }
            return asset_list.Distinct().ToArray();
        }

        /// <summary>
        /// 出撃時キャッシュ用アセットバンドルID一覧を取得
        /// </summary>
        /// <returns>アセットバンドルIDリスト</returns>
        public List<string> getSallyAssetBundles()
        {
            // Builds the preload list for a normal or event sally from QuestSallyData: battle and
            // sound bundles per party member, jintsu bundles from each member's slot-1 equipment,
            // the guest's bundles, and the route's normal and boss backgrounds. It also appends
            // attack voices to battleVoices as a side effect, which Initialize loads later.
            var result = new List<string>();
            List<HotokeData> partyData = SingletonObject<QuestSallyData>.Instance.partyData;

            foreach (var tmpData in partyData)
            {
                // Null entries are empty party slots and contribute no bundles or voices.
                if (tmpData == null) continue;

                result.Add(AssetbundleID.CHARACTER_SOUNDS(tmpData.HotokeID));
                result.Add(AssetbundleID.CHARACTER_BATTLE(tmpData.HotokeID));

                // A slot-1 serial of 0 means nothing is equipped there, so no jintsu assets are
                // requested for this member.
                if (tmpData.GetEquipSerialID(HotokeData.EquipSlotID.slotID_1) != 0)
                {
                    // First throws InvalidOperationException when the equipped serial is not
                    // present in the sally's equipData.
                    var equipData = SingletonObject<QuestSallyData>.Instance.equipData.First(a => a.SerialID == tmpData.GetEquipSerialID(HotokeData.EquipSlotID.slotID_1));

                    // Rarity above 2 needs portraits for both the equipment's JintsuHotokeID and
                    // the member, plus an effect bundle; rarity 2 or less needs only the
                    // icon-origin bundle. Example: rarity 4 with IsAwakening 1 takes the awakened
                    // effect, while rarity 3 with IsAwakening 1 fails 3 < 3 and takes the normal
                    // effect.
                    if (2 < equipData.Rarity)
                    {
                        result.Add(AssetbundleID.JINTSU_COMMON);
                        result.Add(AssetbundleID.CHARACTER_JINTSU(equipData.JintsuHotokeID, "portrait"));
                        result.Add(AssetbundleID.CHARACTER_JINTSU(tmpData.HotokeID, "portrait"));

                        if (3 < equipData.Rarity && equipData.IsAwakening == 1)
                        {
                            result.Add(AssetbundleID.JINTSU_EFFECTAWAKE(equipData.EquipID));
                        }
                        else
                        {
                            result.Add(AssetbundleID.JINTSU_EFFECT(equipData.EquipID));
                        }
                    }
                    else
                    {
                        result.Add(AssetbundleID.JINTSU_ICONORIGIN);
                    }
                }

                // Four battle voices per member: two attack lines, a critical line and a miss
                // line, resolved per character by SoundConfigure.
                battleVoices.Add(SoundConfigure.GetCommonVoiceId(tmpData.HotokeID, VoiceId.ID_03201_BATTLE_ATTACK));
                battleVoices.Add(SoundConfigure.GetCommonVoiceId(tmpData.HotokeID, VoiceId.ID_03202_BATTLE_ATTACK));
                battleVoices.Add(SoundConfigure.GetCommonVoiceId(tmpData.HotokeID, VoiceId.ID_03301_BATTLE_ATTACK_CRITICAL));
                battleVoices.Add(SoundConfigure.GetCommonVoiceId(tmpData.HotokeID, VoiceId.ID_03401_BATTLE_ATTACK_MISS));
            }

            // Event sallies keep the guest id in responseEvent and normal sallies in response; a
            // value of 0 or less means no guest joins.
            var guestId = SingletonObject<QuestSallyData>.Instance.isEvent ? SingletonObject<QuestSallyData>.Instance.responseEvent.common.guest_id : SingletonObject<QuestSallyData>.Instance.response.common.guest_id;
            if (0 < guestId)
            {
                var guestData = MasterDataManager.Data.QuestGuest.First(a => a.guest_id == guestId);
                result.Add(AssetbundleID.CHARACTER_BATTLE(guestData.hotoke_id));
                result.Add(AssetbundleID.CHARACTER_SOUNDS(guestData.hotoke_id));

                battleVoices.Add(SoundConfigure.GetCommonVoiceId(guestData.hotoke_id, VoiceId.ID_03201_BATTLE_ATTACK));
                battleVoices.Add(SoundConfigure.GetCommonVoiceId(guestData.hotoke_id, VoiceId.ID_03202_BATTLE_ATTACK));
                battleVoices.Add(SoundConfigure.GetCommonVoiceId(guestData.hotoke_id, VoiceId.ID_03301_BATTLE_ATTACK_CRITICAL));
                battleVoices.Add(SoundConfigure.GetCommonVoiceId(guestData.hotoke_id, VoiceId.ID_03401_BATTLE_ATTACK_MISS));
            }

            var sallyData = SingletonObject<QuestSallyData>.Instance.isEvent ? SingletonObject<QuestSallyData>.Instance.responseEvent.common : SingletonObject<QuestSallyData>.Instance.response.common;
            // Starts from the debug override and is replaced by the route's bg_id only when that
            // override is 0.
            var backgroundId = debugForcedBackgroundId;
            if (SingletonObject<QuestSallyData>.Instance.isEvent)
            {
                var quest = SingletonObject<QuestSallyData>.Instance.eventQuestData.GetMaster();
                var master = MasterDataManager.Data.EventQuestRoute.First(a => a.event_id == quest.event_id && a.quest_id == quest.quest_id && a.route_id == sallyData.route_id);

                // Example: override 0 and route bg_id 12 give 12; override 5 gives 5 whatever the
                // route says.
                backgroundId = debugForcedBackgroundId == 0 ? master.bg_id : debugForcedBackgroundId;
                // boss_bg_id of 0 adds nothing, so routes without a boss background request no
                // extra bundle.
                TrySetBossBackgroundAssetRequest(result, master.boss_bg_id);
            }
            else
            {
                var quest = SingletonObject<QuestSallyData>.Instance.questData.GetMaster();
                var master = MasterDataManager.Data.QuestRoute.First(a => a.area_id == quest.area_id && a.quest_id == quest.quest_id && a.route_id == sallyData.route_id);

                backgroundId = debugForcedBackgroundId == 0 ? master.bg_id : debugForcedBackgroundId;
                TrySetBossBackgroundAssetRequest(result, master.boss_bg_id);
            }

            // The plain background bundle is keyed by BACKGROUND_ID_BASE plus the stage id, so
            // background 12 requests BACKGROUND("30012"), while BATTLE_STAGE takes the raw 12.
            TrySetBossBackgroundAssetRequest(result, BACKGROUND_ID_BASE + backgroundId);
            result.Add(AssetbundleID.BATTLE_STAGE(backgroundId));

            // Distinct removes repeats, for example when the guest is also in the party or two
            // members share JINTSU_COMMON.
            return result.Distinct().ToList();
        }

        /// <summary>
        /// 再開時キャッシュ用アセットバンドルID一覧を取得
        /// </summary>
        /// <returns></returns>
        public List<string> getResumeAssetBundles()
        {
            // Resume counterpart of getSallyAssetBundles: members come from the server's player
            // list, and equipment is looked up in the player's own GameData hotoke and equip lists
            // instead of sally data. It also adds the QUEST bundle, which the sally builders do
            // not request.
            var result = new List<string>();
            var playerData = SingletonObject<QuestResumeData>.Instance.responseQuestResumeData.common.battle.member.player;
            foreach (var member in playerData)
            {
                result.Add(AssetbundleID.CHARACTER_BATTLE(member.character_id));
                result.Add(AssetbundleID.CHARACTER_SOUNDS(member.character_id));

                // First throws when a resumed member's character_id is missing from the player's
                // hotoke list.
                var tmpData = new HotokeData(SingletonObject<GameData>.Instance.hotoke.First(a => a.hotoke_id == member.character_id));
                // Same rarity and awakening rules as the sally builder, applied to slot-1
                // equipment found through GameData.
                if (tmpData.GetEquipSerialID(HotokeData.EquipSlotID.slotID_1) != 0)
                {
                    var equipData = new EquipData(SingletonObject<GameData>.Instance.equip.First(a => a.serial_id == tmpData.GetEquipSerialID(HotokeData.EquipSlotID.slotID_1)));

                    if (2 < equipData.Rarity)
                    {
                        result.Add(AssetbundleID.JINTSU_COMMON);
                        result.Add(AssetbundleID.CHARACTER_JINTSU(equipData.JintsuHotokeID, "portrait"));
                        result.Add(AssetbundleID.CHARACTER_JINTSU(tmpData.HotokeID, "portrait"));

                        if (3 < equipData.Rarity && equipData.IsAwakening == 1)
                        {
                            result.Add(AssetbundleID.JINTSU_EFFECTAWAKE(equipData.EquipID));
                        }
                        else
                        {
                            result.Add(AssetbundleID.JINTSU_EFFECT(equipData.EquipID));
                        }
                    }
                    else
                    {
                        result.Add(AssetbundleID.JINTSU_ICONORIGIN);
                    }
                }

                battleVoices.Add(SoundConfigure.GetCommonVoiceId(member.character_id, VoiceId.ID_03201_BATTLE_ATTACK));
                battleVoices.Add(SoundConfigure.GetCommonVoiceId(member.character_id, VoiceId.ID_03202_BATTLE_ATTACK));
                battleVoices.Add(SoundConfigure.GetCommonVoiceId(member.character_id, VoiceId.ID_03301_BATTLE_ATTACK_CRITICAL));
                battleVoices.Add(SoundConfigure.GetCommonVoiceId(member.character_id, VoiceId.ID_03401_BATTLE_ATTACK_MISS));
            }

            // guest_id 0 or less means the resumed quest has no guest.
            var guest_id = SingletonObject<QuestResumeData>.Instance.responseQuestResumeData.common.guest_id;
            if (0 < guest_id)
            {
                var guestData = MasterDataManager.Data.QuestGuest.First(a => a.guest_id == guest_id);
                result.Add(AssetbundleID.CHARACTER_BATTLE(guestData.hotoke_id));
                result.Add(AssetbundleID.CHARACTER_SOUNDS(guestData.hotoke_id));

                battleVoices.Add(SoundConfigure.GetCommonVoiceId(guestData.hotoke_id, VoiceId.ID_03201_BATTLE_ATTACK));
                battleVoices.Add(SoundConfigure.GetCommonVoiceId(guestData.hotoke_id, VoiceId.ID_03202_BATTLE_ATTACK));
                battleVoices.Add(SoundConfigure.GetCommonVoiceId(guestData.hotoke_id, VoiceId.ID_03301_BATTLE_ATTACK_CRITICAL));
                battleVoices.Add(SoundConfigure.GetCommonVoiceId(guestData.hotoke_id, VoiceId.ID_03401_BATTLE_ATTACK_MISS));
            }

            var resumeData = SingletonObject<QuestResumeData>.Instance.responseQuestResumeData.common;
            var quest_id = SingletonObject<QuestResumeData>.Instance.responseQuestResumeData.common.quest_id;
            var area_id = SingletonObject<QuestResumeData>.Instance.responseQuestResumeData.common.area_id;
            var grade = SingletonObject<QuestResumeData>.Instance.responseQuestResumeData.common.grade;
            var backgroundId = debugForcedBackgroundId;
            // A positive event_id selects the event route table; otherwise the normal quest route
            // is matched by area, quest and route.
            if (SingletonObject<QuestResumeData>.Instance.responseQuestResumeData.common.event_id > 0)
            {
                var master = MasterDataManager.Data.EventQuestRoute.First(a => a.event_id == resumeData.event_id && a.quest_id == resumeData.quest_id && a.route_id == resumeData.route_id);
                backgroundId = debugForcedBackgroundId == 0 ? master.bg_id : debugForcedBackgroundId;
                TrySetBossBackgroundAssetRequest(result, master.boss_bg_id);
            }
            else
            {
                var master = MasterDataManager.Data.QuestRoute.First(a => a.area_id == resumeData.area_id && a.quest_id == resumeData.quest_id && a.route_id == resumeData.route_id);
                backgroundId = debugForcedBackgroundId == 0 ? master.bg_id : debugForcedBackgroundId;
                TrySetBossBackgroundAssetRequest(result, master.boss_bg_id);
            }
            // Same background rule as the sally path: the base plus the stage id for the plain
            // background, and the raw id for BATTLE_STAGE.
            TrySetBossBackgroundAssetRequest(result, BACKGROUND_ID_BASE + backgroundId);
            result.Add(AssetbundleID.BATTLE_STAGE(backgroundId));
            result.Add(AssetbundleID.QUEST);

            return result.Distinct().ToList();
        }

        /// <summary>
        /// 通常ほとけ討伐出撃時キャッシュ用アセットバンドルID一覧を取得
        /// </summary>
        /// <returns></returns>
        public List<string> getHotokeQuestSallyAssetBundles()
        {
            // Preload list for a hotoke quest sally. Members' own equipment is ignored here;
            // jintsu assets come only from the quest master's hotoke_equip, and only the
            // non-awakened effect is requested.
            var result = new List<string>();
            List<HotokeData> partyData = SingletonObject<QuestSallyData>.Instance.partyData;

            foreach (var tmpData in partyData)
            {
                if (tmpData == null) continue;

                result.Add(AssetbundleID.CHARACTER_SOUNDS(tmpData.HotokeID));
                result.Add(AssetbundleID.CHARACTER_BATTLE(tmpData.HotokeID));

                battleVoices.Add(SoundConfigure.GetCommonVoiceId(tmpData.HotokeID, VoiceId.ID_03201_BATTLE_ATTACK));
                battleVoices.Add(SoundConfigure.GetCommonVoiceId(tmpData.HotokeID, VoiceId.ID_03202_BATTLE_ATTACK));
                battleVoices.Add(SoundConfigure.GetCommonVoiceId(tmpData.HotokeID, VoiceId.ID_03301_BATTLE_ATTACK_CRITICAL));
                battleVoices.Add(SoundConfigure.GetCommonVoiceId(tmpData.HotokeID, VoiceId.ID_03401_BATTLE_ATTACK_MISS));
            }

            // hotoke_equip of 0 or less means this hotoke quest has no jintsu equipment, so no
            // jintsu bundles are added.
            var charQuestData = SingletonObject<QuestSallyData>.Instance.charQuestData;
            int equipID = charQuestData.GetMaster().hotoke_equip;
            if (0 < equipID)
            {
                int hotokeId = MasterDataManager.Data.Equip.Find(a => a.equip_id == equipID).hotoke_id;
                result.Add(AssetbundleID.JINTSU_COMMON);
                result.Add(AssetbundleID.CHARACTER_JINTSU(hotokeId, "portrait"));
                result.Add(AssetbundleID.CHARACTER_JINTSU(charQuestData.GetMaster().hotoke_id, "portrait"));
                result.Add(AssetbundleID.JINTSU_EFFECT(equipID));
            }

            // The route id comes from responseHotoke, not from response or responseEvent as in the
            // normal sally builder.
            var sallyData = SingletonObject<QuestSallyData>.Instance.responseHotoke.common;

            var backgroundId = debugForcedBackgroundId;
            var quest = SingletonObject<QuestSallyData>.Instance.charQuestData.GetMaster();
            // Background and boss background come from HotokeQuestRoute, matched by the quest's
            // hotoke, quest and route ids.
            var master = MasterDataManager.Data.HotokeQuestRoute.First(a => a.hotoke_id == quest.hotoke_id && a.quest_id == quest.quest_id && a.route_id == sallyData.route_id);

            backgroundId = debugForcedBackgroundId == 0 ? master.bg_id : debugForcedBackgroundId;
            TrySetBossBackgroundAssetRequest(result, master.boss_bg_id);

            TrySetBossBackgroundAssetRequest(result, BACKGROUND_ID_BASE + backgroundId);
            result.Add(AssetbundleID.BATTLE_STAGE(backgroundId));

            return result.Distinct().ToList();
        }

        /// <summary>
        /// 通常ほとけ討伐再開時キャッシュ用アセットバンドルID一覧を取得
        /// </summary>
        /// <returns></returns>
        public List<string> getResumeHotokeAssetBundles()
        {
            // Resume counterpart of getHotokeQuestSallyAssetBundles: members come from the resume
            // player list, and jintsu assets come from the HotokeQuest master row for the resumed
            // hotoke and quest.
            var result = new List<string>();
            var playerData = SingletonObject<QuestResumeData>.Instance.responseQuestResumeData.common.battle.member.player;
            foreach (var member in playerData)
            {
                result.Add(AssetbundleID.CHARACTER_BATTLE(member.character_id));
                result.Add(AssetbundleID.CHARACTER_SOUNDS(member.character_id));

                battleVoices.Add(SoundConfigure.GetCommonVoiceId(member.character_id, VoiceId.ID_03201_BATTLE_ATTACK));
                battleVoices.Add(SoundConfigure.GetCommonVoiceId(member.character_id, VoiceId.ID_03202_BATTLE_ATTACK));
                battleVoices.Add(SoundConfigure.GetCommonVoiceId(member.character_id, VoiceId.ID_03301_BATTLE_ATTACK_CRITICAL));
                battleVoices.Add(SoundConfigure.GetCommonVoiceId(member.character_id, VoiceId.ID_03401_BATTLE_ATTACK_MISS));
            }

            var resumeData = SingletonObject<QuestResumeData>.Instance.responseQuestResumeData.common;

            // Find returns the first matching master row, or null when none matches, and the next
            // line reads hotoke_equip from it.
            var master = MasterDataManager.Data.HotokeQuest.Find(a => a.hotoke_id == resumeData.hotoke_id && a.quest_id == resumeData.quest_id);

            if (0 < master.hotoke_equip)
            {
                result.Add(AssetbundleID.JINTSU_COMMON);
                result.Add(AssetbundleID.CHARACTER_JINTSU(MasterDataManager.Data.Equip.Find(a => a.equip_id == master.hotoke_equip).hotoke_id, "portrait"));
                result.Add(AssetbundleID.CHARACTER_JINTSU(resumeData.hotoke_id, "portrait"));
                result.Add(AssetbundleID.JINTSU_EFFECT(master.hotoke_equip));
            }

            var quest_id = resumeData.quest_id;
            var area_id = resumeData.area_id;
            var grade = resumeData.grade;

            var backgroundId = debugForcedBackgroundId;
            // Background selection mirrors the other builders, using HotokeQuestRoute keyed by
            // hotoke, quest and route.
            var roots = MasterDataManager.Data.HotokeQuestRoute.First(a => a.hotoke_id == resumeData.hotoke_id && a.quest_id == resumeData.quest_id && a.route_id == resumeData.route_id);

            backgroundId = debugForcedBackgroundId == 0 ? roots.bg_id : debugForcedBackgroundId;
            TrySetBossBackgroundAssetRequest(result, roots.boss_bg_id);

            TrySetBossBackgroundAssetRequest(result, BACKGROUND_ID_BASE + backgroundId);
            result.Add(AssetbundleID.BATTLE_STAGE(backgroundId));

            return result.Distinct().ToList();
        }

        /// <summary>
        /// Adds a BACKGROUND bundle for any positive id; both the boss background and the
        /// base-plus-stage background are requested through this method.
        /// </summary>
        private void TrySetBossBackgroundAssetRequest(List<string> result, int backgroundId)
        {
            // Zero or negative ids add nothing, which is how routes without a boss background are
            // skipped.
            if (backgroundId > 0)
            {
                result.Add(AssetbundleID.BACKGROUND(backgroundId.ToString()));
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <returns></returns>
        protected override IEnumerator Initialize()
        {
            // Hides the shared header for the whole battle.
            HeaderManager.controller.headerVisible = false;

            // Tutorial setup: the overlay's own attack and jintsu buttons drive the battle, its
            // jintsu button always uses member index 0, and this canvas stops taking raycasts
            // while the normal buttons are disabled, so only the overlay can be used.
            if (GameData.GetBattleTutorialProgress() != 0)
            {
                // チュートリアル読み込み
                battleTutorialController = Instantiate(AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.TUTORIAL, "BattleTutorialPref")).GetComponent<BattleTutorialController>();
                // The tutorial controller must finish its own initialization before its buttons
                // are subscribed.
                yield return StartCoroutine(battleTutorialController.DoInitialize());

                // 攻撃ボタン
                battleTutorialController.attackButton.OnClickAsObservable().Subscribe(_ =>
                {
                    // バトルを実行
                    StartCoroutine(OnAttack());
                }).AddTo(battleTutorialController.gameObject);

                // 神通ボタン
                battleTutorialController.zintuButton.OnClickAsObservable().Subscribe(_ =>
                {
                    // バトルを実行
                    StartCoroutine(OnJintsu(0));
                }).AddTo(battleTutorialController.gameObject);

                // チュートリアル非表示
                battleTutorialController.gameObject.SetActive(false);

                HeaderManager.SetFrontUI(battleTutorialController.gameObject);
                var tmpRectTutorial = battleTutorialController.GetComponent<RectTransform>();

                // Zeroed offsets stretch the overlay to fill its new parent.
                tmpRectTutorial.offsetMin = tmpRectTutorial.offsetMax =  new Vector2(0, 0);

                this.GetComponent<CanvasGroup>().blocksRaycasts = false;

                Toggle tmpSpeedButton = view.speedUpToggle;
                // The chained assignment sets all four controls to false in one statement.
                view.attackButton.interactable = view.escapeButton.interactable = view.autoButton.enabled = tmpSpeedButton.interactable = false;

            }

            // Debug builds start with the debug panel hidden.
            if (Debug.isDebugBuild)
            {
                debugger.gameObject.SetActive(false);
            }

            // Loads attack prefabs 1 to 5 keyed by the same number as the master attack_type.
            for (int i = 1; i <= 5; i++)
            {
                GameObject attackEffect = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.BATTLE_EFFECTS_ATTACK, string.Format("PlayerCommonAttack{0}", i));
                attackEffects.Add(i, attackEffect);
            }

            // battleVoices can hold the same id several times, so only distinct ids are loaded.
            List<SoundID> loadVoiceList = battleVoices.Distinct().ToList();

            foreach (SoundID voice_id in loadVoiceList)
            {
                SoundManager.Load(voice_id);
            }

            // The equipment info dialog can be opened at any time the button is enabled;
            // setBlockingImage switches it together with escape.
            view.equipEffectButton.onClick.AddListener(() =>
            {
                showEquipEffectInfoDialog();
            });
            view.equipEffectButton.SetPlaySE(SeId.ID_00001_CONFIRM);

            // On resume, InitializeBattleResume runs as its own coroutine and Initialize ends at
            // once without waiting for it, so resume setup continues after Initialize has
            // returned.
            if (SingletonObject<QuestResumeData>.Instance.responseQuestResumeData != null)
            {
                StartCoroutine(InitializeBattleResume());
                yield break;
            }

            // A fresh battle takes its model from the sally data.
            model = BattleModel.CreateBattleData();
            model.forwardData.Subscribe(_ => ProcessAreaEvent());

            // The view needs its stage id before DoInitialize, which loads the stage.
            view.stage_id = debugForcedBackgroundId == 0 ? model.stage_id : debugForcedBackgroundId;
            yield return view.DoInitialize();

            // Only non-event quests use the minimap, so event battles skip its master data and
            // layout.
            if (!SingletonObject<QuestSallyData>.Instance.isEvent)
            {
                view.battleMinimapView.SetMasterData(model.area_id, model.event_id, model.hotoke_id, model.grade, model.quest_id, model.route_id);
                view.battleMinimapView.LoadLayout(model.area_id, model.grade, model.quest_id, model.route_id);
            }

            // Bind subscribes to child views that exist only after view.DoInitialize, so it must
            // run after that call.
            Bind();

            Debug.Log("currentSquareId:" + model.currentSquareId.Value);
            view.battleMinimapView.MarkerMove(model.currentSquareId.Value, false);

            // The attack button stays disabled until the first enemy spawn turns it back on.
            changeAttackButtonState(false);

            // Started without waiting, so the opening timelines and the first area move run after
            // Initialize returns.
            StartCoroutine(OnBeginBattle());

            yield return null;
        }

        /// <summary>
        /// イベント処理を紐づける
        /// </summary>
        private void Bind()
        {
            // Wires member views and the shared buttons to this controller. It is called once per
            // scene, either from Initialize or from InitializeBattleResume, because none of these
            // subscriptions are removed between waves.
            for (int i = 0; i < model.members.Length; i++)
            {
                // The copy keeps each lambda bound to its own slot instead of the last loop value.
                int safeIndex = i;

                // NOTE; パーティに含まれていないので紐付ける必要がありません
                if (model.members[safeIndex] == null) continue;

                // Bind has to happen before the jintsu and target handlers are used, since they
                // read this member through the same index.
                view.battleMemberViews[safeIndex].Bind(model.members[safeIndex]);

                // Jintsu effects start hidden; SetBattleMemberJintsu lights them during the start
                // timeline.
                if (view.battleMemberViews[safeIndex].jintsuEffect.activeSelf)
                {
                    view.battleMemberViews[safeIndex].jintsuEffect.SetActive(false);
                }

                // 神通をタップしたとき
                view.battleMemberViews[safeIndex].jintsuImage.OnPointerClickAsObservable().Where(_ => CanBeginAttack).Subscribe(o =>
                {
                    // 連打されるとやばいので Raycast防止
                    view.battleMemberViews[safeIndex].jintsuImage.raycastTarget = false;

                    // バトルを実行
                    StartCoroutine(OnJintsu(safeIndex));
                });

                // ターゲットマーカーをタップしたとき
                view.battleMemberViews[safeIndex].selectTarget.OnPointerClickAsObservable().Subscribe(o =>
                {
                    // Dead members cannot be chosen; a tap on one leaves target_slot unchanged, so
                    // GetSelectTargetIndex keeps waiting.
                    if (model.members[safeIndex].IsAlive)
                    {
                        Debug.Log("call target:" + safeIndex);
                        // target_slot stores the member's slot_no, not the view index, because
                        // OnJintsu sends it to the server as the target.
                        target_slot = model.members[safeIndex].slot_no;
                    }
                });
            }

            // 速度変更のトグル
            view.speedUpToggle.onValueChanged.AsObservable().Subscribe(a =>
            {
                // OnToggleSpeedUp changes Time.timeScale and saves the choice.
                OnToggleSpeedUp(a);
            });

            // EscapeBUtton
            view.escapeButton.onClick.AsObservable().Subscribe(_ =>
            {
                // Escape only opens the confirmation dialog; the withdraw request is sent from its
                // confirm button.
                OnEscape();
            });
            view.escapeButton.SetPlaySE(SeId.ID_00001_CONFIRM);


            // While auto state is 2 or 3 this runs every frame, but OnAttack and OnJintsu disable
            // the attack button before their first yield, so CanBeginAttack turns later frames
            // away until the action ends. AddTo(this) ends the polling when the controller is
            // destroyed.
            Observable.EveryUpdate().Where(_ => 1 < model.autoButtonState.Value).Subscribe(_ =>
            {
                TryDoAutoAttackState();
            }).AddTo(this);

            // AttackButton
            view.attackButton.onClick.AsObservable().Subscribe(_ =>
            {
                // Manual attacks share the same coroutine as auto mode.
                StartCoroutine(OnAttack());
            });

            // 敗北ダイアログの戻るボタン
            view.battleDefeatDialogView.returnButton.onClick.AsObservable().Subscribe(_ =>
            {
                // The defeat dialog's return button goes through the same confirmation as the
                // escape button.
                OnEscape();
            });

            // フィールドにもどるボタン
            view.battleVictoryDialogView.returnButton.onClick.AsObservable().Subscribe(_ =>
            {
                // フェードアウト開始
                StartCoroutine(SceneSystemManager.Transition(view.ShowResultView()));
            });

            // 神通でのターゲット選択マスク
            view.jintsuTargetMask.OnPointerClickAsObservable().Subscribe(_ =>
            {
                // 直後にこっちの処理が走ると Raycast具合的に処理が迷子になるので特定処理時はちょっと待つ
                target_slot = 0;

                // Re-enables jintsu taps that OnJintsu turned off, since the cancelled jintsu will
                // not reach its own re-enable step.
                raycastOffMemberJintsuImage(true);
                view.jintsuTargetMask.gameObject.SetActive(false);
            });

            // トグル初期化処理
            view.speedUpToggle.isOn = PlayerPrefs.HasKey(BATTLE_SPEED_UP_TOGGLE);
            // Setting isOn just above fires onValueChanged when the value changes, so a saved
            // speed-up reapplies 2x time scale and plays its sound effect at scene start.
            view.autoButton.onClick.AddListener(OnButtonAuto);

            // Each auto state change, including the saved value restored below, updates the button
            // image.
            model.autoButtonState.Subscribe(state =>
            {
                view.ChangeAutoButtonImage(state);
            });

            // A saved auto state above 1 also turns the per-frame auto polling on, since it
            // filters on this value.
            if (PlayerPrefs.HasKey(BATTLE_AUTO_BUTTON))
            {
                Debug.Log("latest auto button state:" + PlayerPrefs.GetInt(BATTLE_AUTO_BUTTON));
                model.autoButtonState.Value = PlayerPrefs.GetInt(BATTLE_AUTO_BUTTON);
            }
        }

        /// <summary>
        /// リソース解放処理
        /// </summary>
        protected override void Release()
        {
            // Restores normal time so the 2x speed-up does not carry into the next scene.
            Time.timeScale = 1f;
        }

        /// <summary>
        /// バトル開始時演出
        /// </summary>
        /// <returns></returns>
        private IEnumerator OnBeginBattle()
        {
            // Waits until the scene fade has finished before blocking input and playing anything.
            yield return SceneSystemManager.WaitForEndTransition();

            // button無効化
            setBlockingImage(true, false);

            // Opening scenarios play one after another, each waited for before the next.
            if (model.scenes != null && 0 < model.scenes.Length)
            {

                foreach (var scene_id in model.scenes)
                {
                    yield return PlayScenarioEvent(scene_id);
                }
            }

            // BGM を戦闘用に切り替え
            SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00004_BATTLE));

            // Only the first sally of non-event area below 100, grade 1, quest 1 gets the quest
            // start timeline featuring the leader; every other battle uses the generic start
            // timeline.
            if (model.event_id == 0 && model.area_id < 100 && model.grade == 1 && model.quest_id == 1 && SingletonObject<QuestSallyData>.Instance.isFirstSally)
            {

                var leader_slot = SingletonObject<QuestSallyData>.Instance.leader_slotNo;
                // First throws if no non-null member has the leader slot number from sally data.
                var leader_hotoke_id = model.members.Where(a => a != null).First(a => a.slot_no == leader_slot).char_id;

                // The callback lights jintsu effects at the point the timeline chooses, not after
                // it ends.
                yield return view.PlayQuestStartTimeline(model.area_id, leader_hotoke_id, model.guest_id, () =>
                {
                    SetBattleMemberJintsu();
                });
            }
            else
            {
                yield return view.PlayBattleStartTimeline2(model.guest_id, model.event_id == 0, () =>
                {
                    SetBattleMemberJintsu();
                });
            }

            // Started without waiting; the first square move and its area event follow the
            // opening.
            StartCoroutine(OnMoveArea());
        }

        private void SetBattleMemberJintsu()
        {
            // Lights the jintsu effect for members whose HP gauge is above 0, whose jintsu image
            // is enabled and whose effect is not already shown.
            foreach (var member in view.battleMemberViews)
            {
                if (0 < member.hitPointGauge.fillAmount && !member.jintsuEffect.activeSelf && member.jintsuImage.enabled)
                {
                    member.jintsuEffect.SetActive(true);
                }
            }
        }
        /// <summary>
        /// エネミースポーン演出
        /// </summary>
        /// <param name="isEnemyBackAttack">初撃バック</param>
        /// <param name="isShowBoss">ボスの場合</param>
        /// <returns></returns>
        private IEnumerator OnSpawnEnemy(bool isEnemyBackAttack, List<BattleMember> enemy, bool isShowBoss = false)
        {

            // A back attack plays the ambush spawn, binds enemies and replays the enemy's opening
            // actions from the forward response before the player gets control; a normal spawn
            // only plays the timeline and binds.
            if (isEnemyBackAttack)
            {
                Debug.Log("dobackattack");
                yield return view.PlayEnemySpawnBackAttackTimeline(battleEnemyDefine, enemy, isShowBoss);
                BindEnemyView(enemy);
                // The opening actions come from the encounter inside the latest forward response,
                // not from responseQuestBattle.
                var battle = model.forwardData.Value.encount.battle;
                yield return StartCoroutine(EalryEnemyAttack(battle.action, battle.member));
            }
            else
            {
                List<string> charIds = new List<string>();
                foreach (var member in enemy)
                {
                    charIds.Add(string.Format("enemy_{0:D4}", member.character_id));
                }

                yield return view.PlayEnemySpawnTimeline(battleEnemyDefine, enemy, isShowBoss);

                BindEnemyView(enemy);
            }


            // Both spawn paths end by allowing jintsu taps, freeing escape and enabling the attack
            // button.
            raycastOffMemberJintsuImage(true);
            setBlockingImage(false, true);
            changeAttackButtonState(true);
        }

        /// <summary>
        /// エネミービューの紐付け
        /// </summary>
        /// <param name="enemiesData"></param>
        private void BindEnemyView(List<BattleMember> enemiesData)
        {
            // Rebuilds the enemy array for a new wave. Entries with hp 0 or less become null so
            // they cannot be found as attackers or targets, and every enemy view with a matching
            // index is bound, including to null.
            model.enemies = new BattlerData[enemiesData.Count];
            // Clearing disposes the previous wave's click subscriptions before new ones are added.
            enemyViewDisposables.Clear();

            for (int i = 0; i < enemiesData.Count; i++)
            {
                // クロージャ問題で回避
                int safeIndex = i;

                // Example: server hp values 0, 120 and 80 produce null, data and data at indexes
                // 0, 1 and 2.
                model.enemies[safeIndex] = (0 < enemiesData[safeIndex].hp) ? BattlerData.GetBattleCharacterData(enemiesData[safeIndex]) : null;

                // ビューが無い枠はガードする
                if (view.battleEnemyViews[safeIndex] == null) continue;

                view.battleEnemyViews[safeIndex].Bind(model.enemies[safeIndex]);

                // Enemy taps only count while an attack could start, so targets can't change in
                // the middle of an action.
                view.battleEnemyViews[safeIndex].image.OnPointerClickAsObservable().Where(_ => CanBeginAttack).Subscribe(_ =>
                {
                    // Tapping the current target again clears it back to -1, which hands target
                    // choice to GetTargetEnemyIndex.
                    if (model.currentTargetIndex.Value == safeIndex)
                    {
                        model.currentTargetIndex.Value = -1;
                    }
                    else
                    {
                        model.currentTargetIndex.Value = safeIndex;
                    }
                }).AddTo(enemyViewDisposables);
            }

            // ターゲット制御
            model.currentTargetIndex.Subscribe(a =>
            {
                // Only the enemy at the selected index shows its target mark; -1 hides all of
                // them.
                for (int i = 0; i < view.battleEnemyViews.Count(); i++)
                {
                    if (view.battleEnemyViews[i] != null)
                    {
                        view.battleEnemyViews[i].targetMark.gameObject.SetActive(i == a);
                    }
                }
            });
        }

        private int GetTargetEnemyIndex()
        {
            // Returns a slot_no for the server, not an array index. With no target chosen it picks
            // the last alive enemy in array order.
            if (model.currentTargetIndex.Value == -1)
            {
                // Example: alive enemies in slots 1 and 3 give 3. With none alive Last throws, so
                // OnAttack and OnJintsu check for an enemy with hp above 0 before calling this.
                var enemyIndexes = model.enemies.Where(a => a != null && a.IsAlive).Select(a => a.slot_no).ToArray();
                return enemyIndexes.Last();
            }

            // A chosen target is read by index into model.enemies and turned into that enemy's
            // slot_no.
            return model.enemies[model.currentTargetIndex.Value].slot_no;
        }

        /// <summary>
        /// 敵の初撃攻撃
        /// </summary>
        /// <param name="actions"></param>
        /// <returns></returns>
        private IEnumerator EalryEnemyAttack(List<BattleAction> actions, BattleMemberInfo member)
        {
            // Each opening action is played in turn through the normal enemy attack path.
            foreach (var action in actions)
            {
                yield return StartCoroutine(DoAttackAction(action, false));
            }
        }

        private void EndAttackPhase(BattleMemberInfo member)
        {

            // Copies the gauges from the server's member list onto every living member and enemy
            // by slot, and shows each living member's jintsu image again.
            for (int i = 0; i < model.members.Length; i++)
            {
                if (model.members[i] != null && model.members[i].IsAlive)
                {
                    // First throws if the server omits a slot that is still alive locally.
                    model.members[i].gauge.Value = member.player.First(a => a.slot_id == model.members[i].slot_no).gauge;
                    view.battleMemberViews[i].jintsuImage.gameObject.SetActive(true);
                }
            }

            for (int i = 0; i < model.enemies.Length; i++)
            {
                if (model.enemies[i] != null && model.enemies[i].IsAlive)
                {
                    model.enemies[i].gauge.Value = member.enemy.First(a => a.slot_id == model.enemies[i].slot_no).gauge;
                }
            }

        }

        /// <summary>
        /// 攻撃演出の前段階で処理を分岐する
        /// </summary>
        /// <returns></returns>
        private IEnumerator OnAttack()
        {
            // 攻撃できない場合はリターン
            if (model.enemies == null || model.enemies.Where(a => a != null && 0 < a.hp.Value).Count() <= 0) yield break;

            // ボタン連打防止
            view.attackButton.enabled = false;

            // button無効化
            setBlockingImage(true, false);
            //画面内ほとけのタップ処理を無効化
            raycastOffMemberJintsuImage(false);

            //バトル通信
            yield return model.SendBattle(BattleModel.BattleType.ATTACK, 0, GetTargetEnemyIndex());

            // 通信結果が無い場合は終了
            if (model.responseQuestBattle == null)
            {
                // Without a battle response the coroutine stops here before any timeline or damage
                // step.
                Debug.LogError("case XXX");
                yield break;
            }

            // The button-press and prepare timelines play only after the server reply has arrived.
            yield return view.PlayPushAttackTimeline();

            changeAttackButtonState(false);
            yield return view.PlayAttackPrepareTimeline();

            var battle = model.responseQuestBattle.battle;
            // Actions are replayed in the server's sequence order, whatever order the list arrived
            // in.
            var actions = battle.action.OrderBy(a => a.sequence).ToList();
            foreach (var action in actions)
            {
                // Enemy actions with a skill go to DoSkillEffect with the enemy's array index,
                // type 5 actions go to DoContinuedDamage, and all others go to AttackPrepare with
                // attacker and defender arrays swapped by is_enemy.
                if (0 < action.skill_id && action.is_enemy == 1)
                {
                    var effectEnemy = model.enemies.Where(a => a != null).First(a => a.slot_no == action.attacker_slot);
                    var effectIndex = Array.IndexOf(model.enemies, effectEnemy);

                    yield return StartCoroutine(DoSkillEffect(action, effectIndex));
                    continue;
                }
                else if (5 == action.type)
                {
                    yield return StartCoroutine(DoContinuedDamage(action));
                    continue;
                }

                var attacker = (action.is_enemy == 1) ? model.enemies : model.members;
                var defencer = (action.is_enemy == 1) ? model.members : model.enemies;

                yield return StartCoroutine(AttackPrepare(attacker, defencer, action));
            }

            // The end timeline plays after every action has finished, and the buttons come back
            // after it.
            yield return view.PlayAttackEndTimeline();

            // ボタン有効化
            view.attackButton.enabled = true;

            // button無効化解除
            setBlockingImage(true, true);

            // The view refreshes its status display before the gauges are synced below.
            view.StatusUpdate();

            // Gauges must be synced before CheckEndBattle, which may spawn the next wave or move
            // on.
            EndAttackPhase(battle.member);

            // CheckEndBattle decides whether the next wave, the next square or the ending follows.
            yield return StartCoroutine(CheckEndBattle());

            //画面内ほとけのタップ処理を再度有効化
            raycastOffMemberJintsuImage(true);
        }

        /// <summary>
        /// 連携と通常攻撃に分岐
        /// </summary>
        /// <returns></returns>
        public IEnumerator AttackPrepare(BattlerData[] attacker, BattlerData[] defencer, BattleAction action)
        {
            // Type 2 actions are combinations and take their own path instead of the
            // single-attacker flow.
            if (2 == action.type)
            {
                yield return StartCoroutine(CombinationAttack(attacker, defencer, action));
                yield break;
            }

            // A guest attacker has no member entry, so attackerIndex stays -1 and no face fade is
            // played for it.
            var attack_char = attacker.Where(a => a != null).FirstOrDefault(a => a.slot_no == action.attacker_slot);
            int attackerIndex = attack_char != null ? Array.IndexOf(attacker, attack_char) : -1;

            // 味方の通常攻撃のとき、顔イラスト消去
            if (action.is_enemy == 0 && attackerIndex != -1)
            {
                yield return view.PlayFadeOutMemberFaceTimeline(new int[] { attackerIndex });
            }

            yield return StartCoroutine(DoAttackAction(action));

            // 味方の通常攻撃のとき、顔イラスト戻す
            if (action.is_enemy == 0 && attackerIndex != -1)
            {
                yield return view.PlayFadeInMemberFaceTimeline(new int[] { attackerIndex });
            }
        }

        /// <summary>
        /// 連携時攻撃
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public IEnumerator CombinationAttack(BattlerData[] attacker, BattlerData[] defencer, BattleAction action)
        {
            // Main attacker and partners are turned into array indexes so their face illustrations
            // can fade together during the combination timeline.
            var mainAttacker = attacker.Where(a => a != null).First(a => a.slot_no == action.attacker_slot);
            var mainIndex = Array.IndexOf(attacker, mainAttacker);
            List<int> charIds = new List<int>();

            var combiData = new List<BattlerData>();
            // Each partner hotoke_id is looked up among the non-null attackers; ids not found add
            // nothing to combiData.
            foreach (var member in action.combination.member)
            {
                charIds.Add(member.hotoke_id);

                var res = attacker.Where(a => a != null && a.char_id == member.hotoke_id).ToList();
                combiData.AddRange(res);
            }

            // 顔イラスト消去
            int[] targetSlot = new[] { mainIndex };

            // targetSlot starts with the main attacker's index, so if the main attacker is also
            // listed as a partner its index appears twice.
            List<int> targetIdxs = new List<int>();
            foreach (var item in combiData)
            {
                var idx = Array.IndexOf(attacker, item);
                if (idx != -1)
                {
                    targetIdxs.Add(idx);
                }
            }

            targetSlot = targetSlot.Concat(targetIdxs).ToArray();


            yield return view.PlayFadeOutMemberFaceTimeline(targetSlot);

            // A positive special_id plays the special combination from master data: hotoke_id1
            // leads and hotoke_id2 joins, with hotoke_id3 added only when it is positive.
            if (action.combination.special_id > 0)
            {
                var master = MasterDataManager.Data.SpecialCombination.First(a => a.special_combination_id == action.combination.special_id);

                var combiId = new List<int>() { master.hotoke_id2 };

                if (master.hotoke_id3 > 0)
                {
                    combiId.Add(master.hotoke_id3);
                }

                yield return view.PlayCombinationTimeline(master.hotoke_id1, combiId.ToArray(), action.combination.special_id);
            }
            else
            {
                // A plain combination is led by the main attacker with every listed partner id.
                yield return view.PlayCombinationTimeline(mainAttacker.char_id, charIds.ToArray(), 0);
            }

            // 攻撃実行
            yield return StartCoroutine(DoAttackAction(action, true));

            // 顔イラスト戻す
            yield return view.PlayFadeInMemberFaceTimeline(targetSlot);
        }

        /// <summary>
        /// 攻撃演出
        /// </summary>
        /// <param name="action">サーバから渡されたaction情報</param>
        /// <returns></returns>
        public IEnumerator DoAttackAction(BattleAction action, bool is_combi_finish = false)
        {
            // Resolves the attacker's character id and master attack_type, then plays each
            // receiver's hit one after another, so a multi-target action runs as a series of
            // single hits.
            int attackerCharId = 0;
            int attackerSlotId = 0;
            int attack_type = 0;
            // For enemies attackerSlotId holds the array index found by slot_no, which the enemy
            // timelines use for positioning.
            if (action.is_enemy == 1)
            {
                var tmp = model.enemies.Where(a => a != null).First(a => a.slot_no == action.attacker_slot);
                attackerSlotId = System.Array.IndexOf(model.enemies, tmp);
                attackerCharId = MasterDataManager.Data.Enemy.First(a => a.enemy_id == tmp.char_id).enemy_id;
                attack_type = MasterDataManager.Data.Enemy.First(a => a.enemy_id == tmp.char_id).attack_type;
            }
            else
            {
                // 1件ずつ処理にしているので挙動に注意
                var hotoke = (0 < action.attacker_slot) ? model.members.Where(a => a != null).First(a => a.slot_no == action.attacker_slot) : null;
                // attacker_slot 0 or less means the guest attacked, so the guest's id and
                // attack_type from the Hotoke master are used.
                attackerCharId = (hotoke == null) ? model.guest_id : hotoke.char_id;
                attack_type = (hotoke == null) ? MasterDataManager.Data.Hotoke.First(a => a.hotoke_id == model.guest_id).attack_type : MasterDataManager.Data.Hotoke.First(a => a.hotoke_id == hotoke.char_id).attack_type;
            }

            foreach (var receiver in action.receiver)
            {
                // Receivers are matched by slot_no among non-null entries and converted to the
                // array index the views use; First throws if the slot is not present.
                var target = (receiver.is_enemy == 1) ? model.enemies.Where(a => a != null).First(a => a.slot_no == receiver.target_slot) : model.members.Where(a => a != null).First(a => a.slot_no == receiver.target_slot);
                int targetIdx = (receiver.is_enemy == 1) ? System.Array.IndexOf(model.enemies, target) : System.Array.IndexOf(model.members, target);

                debugger.SetOutputDebugText(action, receiver);

                if (action.is_enemy == 1)
                {
                    yield return StartCoroutine(OnEnemyAttack(receiver, attackerCharId, attackerSlotId, attack_type, targetIdx, target));
                }
                else
                {
                    yield return StartCoroutine(OnPlayerAttack(receiver, attackerCharId, attack_type, targetIdx, target, is_combi_finish));
                }
            }
        }

        /// <summary>
        /// ◆◆◆ 通常攻撃 ◆◆ 敵→味方 
        /// </summary>
        /// <param name="receiver"></param>
        /// <returns></returns>
        private IEnumerator OnEnemyAttack(BattleActionReceiver receiver, int attackerCharId, int attackerIdx, int attack_type, int targetIdx, BattlerData target)
        {
            // The debug override rewrites receiver.hit here, and the enemy path does not put the
            // server value back afterwards.
            var Savehit = (debugPlayerHitResult != DebugHitResult.NotDebug) ? receiver.hit : -1;
            receiver.hit = (int)((debugPlayerHitResult != DebugHitResult.NotDebug) ? debugPlayerHitResult : (DebugHitResult)receiver.hit);

            // Element types from both masters feed GetDamageAffinity, which selects how the damage
            // number is shown.
            var atteckerElementType = (ElementType)Enum.ToObject(typeof(ElementType), MasterDataManager.Data.Enemy.FirstOrDefault(each => each.enemy_id == attackerCharId).element);
            var targetElementType = (ElementType)Enum.ToObject(typeof(ElementType), MasterDataManager.Data.Hotoke.FirstOrDefault(each => each.hotoke_id == target.char_id).element);

            var affinity = model.GetDamageAffinity(atteckerElementType, targetElementType);

            // The damage number is started on a delay and runs alongside the attack timeline
            // instead of after it.
            StartCoroutine(view.DelayedAction(66, () =>
            {
                model.ShowDamageNumber(
                    view.battleMemberViews[targetIdx].battleMemberFace.transform,
                    receiver.value,
                    affinity);
            }));

            // Values 0, 1 and 2 choose the miss, normal and critical timelines; damage is applied
            // after the timeline in each of them, and any other value only logs an error.
            switch (receiver.hit)
            {
                case 0: // ミス
                    yield return view.PlayEnemyMissAttackTimeline(attackerIdx, targetIdx, view.AddCommonEffect("EnemyCommonAttack" + attack_type));
                    target.ApplyDamage(receiver.value);
                    break;

                case 1: // 攻撃
                    yield return view.PlayEnemyAttackTimeline(attackerIdx, targetIdx, view.AddCommonEffect("EnemyCommonAttack" + attack_type));
                    target.ApplyDamage(receiver.value);
                    break;

                case 2: // 会心
                    // The critical flash is placed at an offset over the member view and parented
                    // to the common effect object that the timeline receives.
                    var commonObject = view.AddCommonEffect("EnemyCommonAttack" + attack_type);
                    var effect = view.AddSetPositionCommonEffect("EnemyAttackCritical", view.battleMemberViews[targetIdx].transform, new Vector3(80f, 190f, 0f));
                    effect.transform.SetParent(commonObject.transform);
                    yield return view.PlayEnemyAttackTimeline(attackerIdx, targetIdx, commonObject, true);
                    target.ApplyDamage(receiver.value);
                    break;

                default:
                    Debug.LogError("想定外の攻撃種類");
                    break;
            }

            // 倒された味方処理
            if (target.IsAlive && !target.SlanderFlag && target.IsHpSlander)
            {
                Debug.Log("◆◆◆◆◆◆ 中傷 ◆◆◆◆◆ character_id:" + target.slot_no);
                // Set before the timeline so later hits on this member skip the slander timeline.
                target.SlanderFlag = true;
                yield return view.PlayHotokeSlanderTimeline(target);
            }
            else if (!target.IsAlive)
            {
                // A member with no HP left plays the knockout timeline.
                Debug.Log("◆◆◆◆◆◆ 離脱 ◆◆◆◆◆ character_id:" + target.slot_no);
                yield return view.PlayHotokeKnockOutTimeline(target);
            }
        }

        /// <summary>
        /// ◆◆◆ 通常攻撃 ◆◆ 味方→敵 
        /// </summary>
        /// <param name="receiver"></param>
        /// <returns></returns>
        private IEnumerator OnPlayerAttack(BattleActionReceiver receiver, int attackerCharId, int attack_type, int targetIdx, BattlerData target, bool is_combiFinish = false)
        {
            // When the debug override is active the server's hit value is kept in Savehit; only
            // the miss case writes it back.
            var Savehit = (debugPlayerHitResult != DebugHitResult.NotDebug) ? receiver.hit : -1;
            receiver.hit = (int)((debugPlayerHitResult != DebugHitResult.NotDebug) ? debugPlayerHitResult : (DebugHitResult)receiver.hit);

            // The attacker element comes from the Hotoke master and the target element from the
            // Enemy master, the reverse of OnEnemyAttack.
            var atteckerElementType = (ElementType)Enum.ToObject(typeof(ElementType), MasterDataManager.Data.Hotoke.FirstOrDefault(each => each.hotoke_id == attackerCharId).element);
            var targetElementType = (ElementType)Enum.ToObject(typeof(ElementType), MasterDataManager.Data.Enemy.FirstOrDefault(each => each.enemy_id == target.char_id).element);

            var affinity = model.GetDamageAffinity(atteckerElementType, targetElementType);

            // Same hit codes as OnEnemyAttack; a combination finish swaps the attacker animation
            // for the link damage timeline in the hit and critical cases.
            switch (receiver.hit)
            {
                case 0: // ミス
                    // Each hit uses a new instance of the prefab loaded for its attack_type.
                    yield return view.PlayMissAttackTimeline(attackerCharId, targetIdx, UnityEngine.Object.Instantiate(attackEffects[attack_type]));
                    // Restores the server's value after the forced miss has played.
                    receiver.hit = (Savehit != -1) ? Savehit : receiver.hit;
                    target.ApplyDamage(receiver.value);
                    break;

                case 1: // 攻撃
                    if (!is_combiFinish)
                    {
                        yield return view.PlayAttackTimeline(attackerCharId, targetIdx, attack_type, UnityEngine.Object.Instantiate(attackEffects[attack_type]));
                    }
                    else
                    {
                        yield return view.PlayLinkAttackDamageTimeline(targetIdx);
                    }

                    target.ApplyDamage(receiver.value);
                    break;

                case 2: // 会心
                    var commonObject = UnityEngine.Object.Instantiate(attackEffects[attack_type]);
                    var effect = view.AddSetPositionCommonEffect("PlayerAttackCritical", commonObject.transform, Vector3.zero);

                    if (!is_combiFinish)
                    {
                        yield return view.PlayAttackTimeline(attackerCharId, targetIdx, attack_type, commonObject, true);
                    }
                    else
                    {
                        yield return view.PlayLinkAttackDamageTimeline(targetIdx);
                    }

                    target.ApplyDamage(receiver.value);
                    break;

                default:
                    Debug.LogError("想定外の攻撃種類");
                    break;
            }

            // The damage number appears 80 units above the enemy view after the hit timeline.
            model.ShowDamageNumber(view.battleEnemyViews[targetIdx].transform, receiver.value, affinity, Vector3.up * 80f);

            // ダメージを受けて敵がHP0以下(撃破)になった場合無効ターゲット化する
            if (!target.IsAlive)
            {
                // 攻撃演出直後に無効ターゲット化するとおかしくなるので0.3s待機
                yield return new WaitForSeconds(0.3f);
                // The dead enemy's target is cleared after a 0.3 s scaled wait, so at 2x speed the
                // pause is about 0.15 s of real time, and the next attack picks the last living
                // enemy.
                model.currentTargetIndex.Value = -1;
                if (view.isPointEvent)
                {
                    // Point events award points for each defeated enemy through its drop entry.
                    AddEventPoint(target.char_id);
                }
                yield return view.PlayEnemyDeathTimeline(targetIdx);
            }
        }


        /// <summary>
        /// 継続効果
        /// </summary>
        /// <param name="action">サーバから渡されたaction情報</param>
        /// <returns></returns>
        private IEnumerator DoContinuedDamage(BattleAction action)
        {
            // Gathers every receiver's slot and value into one list so a single timeline shows the
            // continued damage for all targets, with the skill's target kind from SkillEffect.
            var skill_target = MasterDataManager.Data.SkillEffect.First(a => a.skill_id == action.skill_id).target;
            List<BattleModel.ContinuedDamageParam> continueTarget = new List<BattleModel.ContinuedDamageParam>();

            foreach (var receiver in action.receiver)
            {
                var target = (receiver.is_enemy == 1) ? model.enemies.Where(a => a != null).First(a => a.slot_no == receiver.target_slot) : model.members.Where(a => a != null).First(a => a.slot_no == receiver.target_slot);

                var cParam = new BattleModel.ContinuedDamageParam
                {
                    is_enemy = receiver.is_enemy,
                    target_slot = target.slot_no,
                    value = receiver.value
                };
                continueTarget.Add(cParam);
            }
            yield return view.PlayContinueDamageTimeline(continueTarget, action.skill_id, skill_target);
        }

        private IEnumerator CheckEndBattle()
        {
            var battle = model.responseQuestBattle.battle;



            //チュートリアル用の処理
            if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.BATTLE_1))
            {
                // While BATTLE_1 is not cleared, each turn either re-enables the tutorial attack
                // button or ends that tutorial when the battle is finished, and in the second case
                // nothing further is done here.
                battleTutorialController.gameObject.SetActive(true);

                if (battle.is_finish == 0)
                {
                    battleTutorialController.ActiveTutorialAttackButton();
                }
                else
                {
                    battleTutorialController.BattleTutorial1End();
                    yield break;
                }
            }
            else if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.BATTLE_2))
            {

                // While BATTLE_2 is not cleared, an unfinished battle advances the tutorial to the
                // next turn number.
                if (battle.is_finish == 0)
                {

                    battleTutorialController.gameObject.SetActive(true);

                    battleTutorialController.BattleTutorial2Turn(model.responseQuestBattle.battle.turn_num + 1);
                }
                else
                {
                    //クリア演出を済ませる
                    yield return view.PlayQuestClearTimeline(null);

                    // After the clear timeline the coroutine waits for the tutorial update
                    // callback, which records BATTLE_2 and changes to the tutorial scene.
                    bool reqComplete = false;
                    Protocol_TutorialUpdate.Send(new RequestTutorialUpdate { flag = 4 }, (ResponseCommon<ResponseTutorialUpdate> res) =>
                    {
                        reqComplete = true;
                        GameData.UpdateUserTutorialFlag(Consts.TutorialProgress.BATTLE_2);
                        SceneSystemManager.ChangeScene(SceneID.TUTORIAL);
                    });
                    while (!reqComplete) yield return null;
                    yield break;
                }
            }
            //戦闘終了
            if (battle.is_finish == 1)
            {
                // is_finish 1 means this wave has ended; if next_enemy is not empty the next wave
                // spawns and the player keeps fighting unless the quest itself is finished.
                changeAttackButtonState(false);
                if (0 < battle.next_enemy.Count)
                {
                    yield return StartCoroutine(OnSpawnEnemy(false, battle.next_enemy));
                    if (model.responseQuestBattle.quest.is_finish != 1) yield break;
                }

                var quest = model.responseQuestBattle.quest;
                //絶対に次が無い場合はクリア演出
                if (quest.is_finish == 1)
                {
                    // A finished quest goes to OnBattleEnd, which sends the result.
                    is_quest_finish = true;
                    StartCoroutine(OnBattleEnd());
                }
                //移動演出
                else
                {
                    // Otherwise the background is hidden and the party moves to the next square.
                    yield return StartCoroutine(view.HideBackgroundImage());
                    yield return StartCoroutine(OnMoveArea());
                }
            }
            else
            {
                //味方が残っている場合操作ボタンを開放する
                changeAttackButtonState(true);
            }
        }

        /// <summary>
        /// 選択状態になるまで処理を止める
        /// </summary>
        /// <returns></returns>
        private IEnumerator GetSelectTargetIndex()
        {
            // マーカー回転演出
            foreach (var memberView in view.battleMemberViews)
            {
                // Views with character_id 0 are empty slots and get no target marker.
                if (memberView.character_id == 0) continue;

                memberView.selectTarget.gameObject.SetActive(true);
            }

            // Ends once a member tap stores its slot_no or a mask tap stores 0.
            while (target_slot < 0)
            {
                yield return null;
            }

            yield break;
        }

        /// <summary>
        /// 神通実行時
        /// </summary>
        /// <param name="memberIndex"></param>
        /// <returns></returns>
        private IEnumerator OnJintsu(int memberIndex)
        {
            // 攻撃できない場合はリターン
            if (model.enemies == null || model.enemies.Where(a => a != null && 0 < a.hp.Value).Count() <= 0) yield break;

            // ボタン連打防止
            view.attackButton.enabled = false;

            // button無効化
            setBlockingImage(true, false);

            //画面内ほとけのタップ処理を無効化
            raycastOffMemberJintsuImage(false);

            // The skill comes from the member's jintsu equipment through the Equip master, and its
            // SkillEffect row gives the effect type and target kind.
            int hotoke_id = model.members[memberIndex].char_id;
            int skill_id = MasterDataManager.Data.Equip.First(a => a.equip_id == model.members[memberIndex].jintsu_id).skill_id;

            SkillEffectMaster effect = MasterDataManager.Data.SkillEffect.First(a => a.skill_id == skill_id);
            Debug.Log("skill_id:" + skill_id + " effectType:" + effect.type + " effectTarget:" + effect.target);

            // By default the target is the user's own slot_no.
            int targetIndex = model.members[memberIndex].slot_no;

            // 自身以外が対象の場合、スキルの種類による分岐
            if (effect.target == 3)
            {
                // 回復の場合は対象をモデルから取得
                if (effect.type == 2)
                {
                    // Type 2 effects let the model pick the recover target, so no tap is needed.
                    targetIndex = model.GetRecoverTargetIndex();
                }
                else
                {
                    // 対象が選択されるまで処理を止める
                    target_slot = -1;

                    view.jintsuTargetMask.gameObject.SetActive(true);
                    setBlockingImage(false, false);

                    // Auto state 3 selects without waiting: the leader if alive, otherwise the
                    // first living member. members[leader_slot_no - 1] assumes slots are numbered
                    // from 1, so leader slot 1 reads members[0].
                    if (model.autoButtonState.Value == 3)
                    {
                        if (model.members[model.leader_slot_no - 1].IsAlive)
                        {
                            target_slot = model.leader_slot_no;
                        }
                        else
                        {
                            // Empty slots are skipped before reading IsAlive.
                            target_slot = model.members.ToList().Where(each => each != null && each.IsAlive).First().slot_no;
                        }
                    }
                    else
                    {
                        yield return StartCoroutine(GetSelectTargetIndex());
                    }
                    //キャンセルされた場合
                    if (target_slot == 0)
                    {
                        // On cancel the attack button and escape are restored and nothing is sent;
                        // the mask handler has already hidden the mask.
                        view.attackButton.enabled = true;
                        setBlockingImage(false, true);
                        yield break;
                    }

                    targetIndex = target_slot;

                    view.jintsuTargetMask.gameObject.SetActive(false);
                    setBlockingImage(true, false);
                }
            }
            // 敵が対象の場合はターゲット中の敵を設定する
            else if (effect.target == 5)
            {
                // Target kind 5 aims at the enemy from GetTargetEnemyIndex, which is a slot_no.
                targetIndex = GetTargetEnemyIndex();
            }

            //バトル通信
            yield return model.SendBattle(BattleModel.BattleType.JINTSU, hotoke_id, targetIndex);

            // 効果音
            SoundManager.Play(SoundID.SE_BATTLE_SELECT);
            // The attack button is disabled before the prepare timeline, after the server reply.
            changeAttackButtonState(false);
            yield return view.PlayAttackPrepareTimeline();

            //イラスト非表示
            yield return view.PlayFadeOutMemberFaceTimeline(new int[] { memberIndex });

            // Every returned action is shown through DoSkillEffect with the user's member index.
            var actionList = model.responseQuestBattle.battle.action;
            foreach (var action in actionList)
            {
                yield return StartCoroutine(DoSkillEffect(action, memberIndex));
            }

            //イラスト表示
            yield return view.PlayFadeInMemberFaceTimeline(new int[] { memberIndex });
            yield return view.PlayAttackEndTimeline();

            // ボタン有効化
            view.attackButton.enabled = true;

            // button無効化解除
            setBlockingImage(true, true);

            EndAttackPhase(model.responseQuestBattle.battle.member);

            yield return StartCoroutine(CheckEndBattle());

            //画面内ほとけのタップ処理を再度有効化
            raycastOffMemberJintsuImage(true);
        }

        /// <summary>
        /// スキル実行
        /// </summary>
        /// <param name="action"></param>
        /// <param name="memberIdx"></param>
        /// <returns></returns>
        private IEnumerator DoSkillEffect(BattleAction action, int memberIdx)
        {
            // A member's jintsu plays the exclusive timeline for equipment rarity above 2, passing
            // the awakening flag, and the normal timeline otherwise; an enemy action plays the
            // ensa timeline for the enemy at memberIdx.
            if (action.is_enemy == 0) // 味方は神通演出を行う
            {
                var target = model.members.Where(a => a != null).First(a => a.slot_no == action.attacker_slot);
                var master = MasterDataManager.Data.Equip.First(a => a.equip_id == target.jintsu_id);

                if (2 < master.rarity)
                {
                    yield return view.PlayExclusiveJintsuTimeline(target.char_id, target.jintsu_id, target.IsAwakeEquip);
                }
                else
                {
                    yield return view.PlayNormalJintsuTimeline(target.jintsu_id);
                }
            }
            else
            {
                yield return view.EnemyEnsaTimeline(model.enemies[memberIdx].char_id);
            }

            // The acting battler found by slot is passed to DoUpdateParameter as the effect
            // source.
            var effectBase = (action.is_enemy == 0) ? model.members.Where(a => a != null).First(a => a.slot_no == action.attacker_slot) : model.enemies.Where(a => a != null).First(a => a.slot_no == action.attacker_slot);

            var effectEnemies = new List<BattlerData>();
            var effectPlayers = new List<BattlerData>();

            foreach (var receiver in action.receiver)
            {
                if (receiver.is_enemy == 0)
                {
                    var target = model.members.Where(a => a != null).First(a => a.slot_no == receiver.target_slot);
                    effectPlayers.Add(target);
                }
                else
                {
                    var target = model.enemies.Where(a => a != null).First(a => a.slot_no == receiver.target_slot);
                    effectEnemies.Add(target);
                }
            }

            // Single throws unless exactly one SkillEffect row has this skill id.
            var skillEffect = MasterDataManager.Data.SkillEffect.Where(a => a.skill_id == action.skill_id).Single();
            var statusVfxId = StatusVfxId.None;

            // Only positive effect types have a status VFX and sound effect.
            if (0 < skillEffect.type)
            {
                statusVfxId = BattleModel.GetStatusVfxId(skillEffect.SkillEffectTypeValue);
                BattleModel.TryPlaySkillVfxSe(skillEffect.SkillEffectTypeValue);
            }

            // 各スキルごとにエフェクト再生までは共通の処理を行う
            if (skillEffect.type == 1 || skillEffect.type == 11)
            {
                //味方のスキルのとき演出ターゲットに対して攻撃演出を行う
                if (action.is_enemy == 0)
                {
                    // Receiver slots are turned into enemy view indexes by SlotNo; a slot with no
                    // view becomes -1.
                    yield return view.PlayJintsuAttackEffect(action.receiver.Select(each => { return view.battleEnemyViews.ToList().FindIndex(e => e.SlotNo == each.target_slot); }).ToArray());
                }

                //ダメージ数値を連射で出す
                foreach (var receiver in action.receiver)
                {
                    //ターゲットが味方の場合
                    if (receiver.is_enemy == 0)
                    {
                        // Skill damage numbers always use Normal affinity, and enemies get the
                        // same 80-unit upward offset as normal attacks.
                        var hotokeView = view.battleMemberViews.ToList().Find(each => each.SlotNo == receiver.target_slot);
                        model.ShowDamageNumber(
                            hotokeView.battleMemberFace.transform,
                            receiver.value,
                            DamageAffinity.Normal);
                    }
                    //敵の場合
                    else
                    {
                        var enemyView = view.battleEnemyViews.ToList().Find(each => each.SlotNo == receiver.target_slot);
                        model.ShowDamageNumber(
                            enemyView.transform,
                            receiver.value,
                            DamageAffinity.Normal,
                            Vector3.up * 80f);
                    }
                }

                // Gives the damage numbers a short pause before the VFX and parameter updates.
                yield return new WaitForSeconds(0.3f);
            }

            // When receivers span both sides only the enemy branch runs, so only enemies get VFX
            // and parameter updates.
            if (0 < effectEnemies.Count)
            {
                if (statusVfxId != StatusVfxId.None)
                {
                    // VFX indexes are slot_no minus 1, so slot 1 maps to view index 0.
                    view.PlayStatusVfxOnEnemy(model.statusVfxPrefabs[statusVfxId], effectEnemies.Select(a => a.slot_no - 1).ToArray());
                }

                yield return StartCoroutine(DoUpdateParameter(effectBase, action.receiver, effectEnemies, action.skill_id));
            }
            else if (0 < effectPlayers.Count)
            {
                if (statusVfxId != StatusVfxId.None)
                {
                    view.PlayStatusVfxOnMember(model.statusVfxPrefabs[statusVfxId], effectPlayers.Select(a => a.slot_no - 1).ToArray());
                }

                yield return StartCoroutine(DoUpdateParameter(effectBase, action.receiver, effectPlayers, action.skill_id));
            }

            //イラストセリフ
            if (action.is_enemy == 0)
            {
                var target = model.members.Where(a => a != null).First(a => a.slot_no == action.attacker_slot);
                // The description plays without waiting, so the caller's fade-in can overlap it.
                StartCoroutine(view.PlayJintsuDescription(target.jintsu_id, target.IsAwakeEquip));
            }
        }

        private IEnumerator DoUpdateParameter(BattlerData effectBase, List<BattleActionReceiver> actionReceiver, List<BattlerData> receiveMember, int skill_id)
        {
            // Applies the skill to each receiver by effect type: 1 deals damage with death,
            // slander and knockout handling, 2 adds the value straight to HP, and any other type
            // goes to AddStatus, including type 11, which DoSkillEffect also shows as damage
            // numbers.
            var effectType = MasterDataManager.Data.SkillEffect.First(a => a.skill_id == skill_id).type;
            var memberIndex = effectBase.slot_no;

            foreach (var rec in actionReceiver)
            {
                var target = receiveMember.First(a => a.slot_no == rec.target_slot);

                switch (effectType)
                {
                    // ダメージ
                    case 1:

                        // The array index is needed for the enemy death timeline, which is keyed
                        // by index, not slot.
                        int targetIndex = (rec.is_enemy == 0) ? System.Array.IndexOf(model.members, target) : System.Array.IndexOf(model.enemies, target);

                        target.ApplyDamage(rec.value);

                        // Enemy deaths clear the target, award event points and start the death
                        // timeline without waiting, so later receivers keep going straight away.
                        if (rec.is_enemy == 1 && !target.IsAlive)
                        {
                            model.currentTargetIndex.Value = -1;
                            if (view.isPointEvent)
                            {
                                AddEventPoint(target.char_id);
                            }
                            StartCoroutine(view.PlayEnemyDeathTimeline(targetIndex));
                        }
                        else if (rec.is_enemy == 0)
                        {
                            if (target.IsAlive && !target.SlanderFlag && target.IsHpSlander)
                            {
                                yield return view.PlayHotokeSlanderTimeline(target);
                            }
                            else if (!target.IsAlive)
                            {
                                yield return view.PlayHotokeKnockOutTimeline(target);
                            }
                        }

                        break;

                    // 回復
                    case 2:
                        // HP is increased by the full value with no cap applied in this method.
                        target.hp.Value += rec.value;
                        continue;

                    // それ以外(攻撃上昇、防御上昇)
                    default:
                        // continue skips the debugger line below, so only damage receivers are
                        // written to the debugger.
                        target.AddStatus(effectType, rec.value);
                        continue;

                }

                debugger.SetOutputSkillText(skill_id, rec);
            }

            yield return null;
        }


        /// <summary>
        /// 戦闘終了処理
        /// </summary>
        /// <returns></returns>
        private IEnumerator OnBattleEnd()
        {
            // Stops the BGM, blocks input and resets speed before the result request so result
            // timelines play at normal speed.
            SoundManager.Stop(CalbeTia.Sound.SoundType.BGM);

            SceneSystemManager.SetInputBlocking(true);

            changeAttackButtonState(false);
            Time.timeScale = 1f;

            // The result response fills responseQuestFinish and pointFinishEvents, which are
            // copied into the QuestFinishData singleton for the result screen.
            yield return model.SendResult();

            var battleFinishData = SingletonObject<QuestFinishData>.Instance;
            battleFinishData.reponseQuestFinishData = model.responseQuestFinish;
            battleFinishData.pointFinishEvents = model.pointFinishEvents;

            // clear_rank 4 plays the lose timeline; its callback unblocks input, hides the battle
            // views and shows the result view directly, without the scene transition the other
            // paths use.
            if (model.responseQuestFinish.clear_rank == 4)
            {
                yield return view.PlayBattleLoseTimeline(() =>
               {
                   SceneSystemManager.SetInputBlocking(false);

                    //このシーンから出る処理が遅いのでここでアクティブを切っても問題ないはず
                    view.battleMemberViewHolder.gameObject.SetActive(false);
                   view.battleBackgroundControllerPrefab.SetActive(false);

                   StartCoroutine(view.ShowResultView());
               });
            }
            else
            {

                // is_conquer 1 plays the boss clear timeline instead of the normal one.
                if (battleFinishData.reponseQuestFinishData.is_conquer == 1)
                {
                    yield return view.PlayQuestBossClearTimeline(null);
                }
                else
                {
                    yield return view.PlayQuestClearTimeline(null);
                }

                // Clear scenarios play with input unblocked and the background hidden, one after
                // another.
                if (0 < model.responseQuestFinish.scene.Length)
                {
                    //入力制御リセット
                    SceneSystemManager.SetInputBlocking(false);

                    //クリア演出用のシナリオ再生
                    view.battleBackgroundControllerPrefab.SetActive(false);
                    var sceneData = model.responseQuestFinish.scene;
                    for (int i = 0; i < sceneData.Length; i++)
                    {
                        yield return PlayScenarioEvent(sceneData[i]);
                    }

                    //このシーンから出る処理が遅いのでここでアクティブを切っても問題ないはず
                    view.battleMemberViewHolder.gameObject.SetActive(false);

                    // The result view opens inside a scene transition after the scenarios have
                    // finished.
                    StartCoroutine(SceneSystemManager.Transition(view.ShowResultView()));
                }
                else
                {
                    SceneSystemManager.SetInputBlocking(false);

                    //このシーンから出る処理が遅いのでここでアクティブを切っても問題ないはず
                    view.battleMemberViewHolder.gameObject.SetActive(false);
                    view.battleBackgroundControllerPrefab.SetActive(false);

                    // Without scenarios the result view opens straight after the clear timeline.
                    StartCoroutine(SceneSystemManager.Transition(view.ShowResultView()));
                }
            }
        }

        /// <summary>
        /// エリア移動処理
        /// </summary>
        private IEnumerator OnMoveArea()
        {
            // Locks input and resets the attack button before asking the server for the next
            // square.
            setBlockingImage(true, false);
            raycastOffMemberJintsuImage(false);
            setAttackButtonRotate();
            changeAttackButtonState(false);

            // SendForward replaces forwardData, which ProcessAreaEvent reads.
            yield return model.SendForward();

            model.currentSquareId.Value = model.forwardData.Value.square_id;

            // Event quests skip the minimap marker and the move timeline.
            if(!model.is_event)
            {
                view.battleMinimapView.MarkerMove(model.currentSquareId.Value, false);
                yield return view.PlayMoveAreaTimeline();
            }

            // Waiting here keeps moves and their area events in order; NONE squares call back into
            // OnMoveArea, so each empty square in a row adds one more nested coroutine.
            yield return StartCoroutine(ProcessAreaEvent());
        }

        private IEnumerator ProcessAreaEvent()
        {
            // The square's category from the forward response picks what happens after a move.
            var fcommon = model.forwardData.Value;
            var currentAreaType = (BattleModel.AreaType)Enum.ToObject(typeof(BattleModel.AreaType), fcommon.square_category);

            // Square scenarios play first, then the battle BGM is played again.
            if (0 < fcommon.scene.Length)
            {
                for (int i = 0; i < fcommon.scene.Length; i++)
                {
                    yield return PlayScenarioEvent(fcommon.scene[i]);
                }
                SoundManager.Play(SoundConfigure.GetCommonBgmId(BgmId.ID_00004_BATTLE));
            }

            // Enemy squares spawn directly; medium and last bosses first play their encounter
            // timeline with the route's boss background.
            switch (currentAreaType)
            {
                case BattleModel.AreaType.ENEMY:
                    yield return StartCoroutine(OnSpawnEnemy(model.IsBackAttacked, model.EnemyPartyData));
                    break;

                case BattleModel.AreaType.MEDIUM_BOSS:
                    yield return view.PlayMediumBossEncountTimeline(model.LeaderHotokeId, model.EnemyLeader.character_id, model.CurrentQuestRoute.boss_bg_id);
                    yield return StartCoroutine(OnSpawnEnemy(model.IsBackAttacked, model.EnemyPartyData, true));
                    break;

                case BattleModel.AreaType.LAST_BOSS:
                    yield return view.PlayBigBossEncountTimeline(model.LeaderHotokeId, model.EnemyLeader.character_id, model.CurrentQuestRoute.boss_bg_id);
                    yield return StartCoroutine(OnSpawnEnemy(model.IsBackAttacked, model.EnemyPartyData, true));
                    break;

                case BattleModel.AreaType.ITEM:
                    // Item squares start OnItemGet without waiting, so the tutorial check below
                    // runs immediately.
                    StartCoroutine(OnItemGet(fcommon.reward));
                    break;

                case BattleModel.AreaType.NONE:
                    Debug.Log("currentNone");
                    // Empty squares move on at once.
                    yield return StartCoroutine(OnMoveArea());
                    break;

                default:
                    Debug.LogError("想定外のエリア種類");
                    break;
            }

            // Starts the tutorial only before any battle command has been sent, that is while
            // responseQuestBattle is still null.
            if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.BATTLE_1))
            {
                if (model.responseQuestBattle == null)
                {
                    battleTutorialController.gameObject.SetActive(true);
                    battleTutorialController.BattleTutorial1Start();
                }
            }
            else if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.BATTLE_2))
            {
                if (model.responseQuestBattle == null)
                {
                    battleTutorialController.gameObject.SetActive(true);
                    battleTutorialController.BattleTutorial2Turn(1);
                }
            }
        }

        /// <summary>
        /// ADVの演出
        /// </summary>
        /// <param name="scene_id"></param>
        /// <returns></returns>
        private IEnumerator PlayScenarioEvent(int scene_id, IEnumerator afterAction = null)
        {
            // Scene id 0 means no scenario, so the call returns at once.
            if (scene_id == 0) yield break;

            // Scenarios always run at normal speed; the previous scale is restored afterwards, so
            // a 2x battle goes back to 2x.
            var currentScale = Time.timeScale;
            Time.timeScale = 1f;

            var is_finish = false;
            var master = MasterDataManager.Data.Scene.First(a => a.scene_id == scene_id);
            SingletonObject<GameData>.Instance.play_scenario_id = scene_id;

            GameObject prefab;
            // Type 1 uses the adventure prefab and other types use the battle adv prefab, created
            // under this controller.
            if (master.type == 1)
            {
                prefab = Instantiate(view.adventurePrefab, this.transform);
            }
            else
            {
                prefab = Instantiate(view.battleAdvPrefab, this.transform);
            }

            HeaderManager.SetFrontUI(prefab);
            prefab.GetComponent<Canvas>().overrideSorting = true;

            AdvController controller = prefab.GetComponent<AdvController>();
            // Completion destroys the prefab, ends the wait loop and starts any follow-up
            // coroutine.
            controller.onAdvComplete += (sender, e) =>
            {
                Destroy(prefab);
                is_finish = true;

                if (afterAction != null)
                {
                    StartCoroutine(afterAction);
                }
            };

            if (master.type == 1)
            {
                // Category 3 of type 1 hides the member views and wraps the adv initialization in
                // a scene transition.
                if (master.category == 3)
                {
                    view.battleMemberViewHolder.gameObject.SetActive(false);
                    // 画面遷移フェード
                    yield return StartCoroutine(SceneSystemManager.Transition(controller.Initialize()));
                }
                else
                {
                    yield return StartCoroutine(controller.Initialize());
                }
            }
            else
            {
                yield return StartCoroutine(controller.Initialize());
            }

            while (!is_finish) yield return null;

            // The saved scale is put back only after the scenario has completed.
            Time.timeScale = currentScale;
        }

        private void OnToggleSpeedUp(bool isOn)
        {
            // Persistence uses only whether the key exists: on stores 1, off deletes the key, and
            // Bind checks HasKey.
            Time.timeScale = (isOn == true) ? 2.0f : 1.0f;

            if (isOn)
            {
                PlayerPrefs.SetInt(BATTLE_SPEED_UP_TOGGLE, 1);
                SoundConfigure.Play(SeId.ID_00001_CONFIRM);
            }
            else
            {
                PlayerPrefs.DeleteKey(BATTLE_SPEED_UP_TOGGLE);
                SoundConfigure.Play(SeId.ID_00002_CANCEL);
            }

            // 即Save
            PlayerPrefs.Save();
        }

        /// <summary>
        /// PlayerPrefs keys: the speed toggle is stored by presence, the auto state as its integer
        /// value.
        /// </summary>
        readonly string BATTLE_SPEED_UP_TOGGLE = "battle_speed_up_toggle";
        readonly string BATTLE_AUTO_BUTTON = "battle_auto_state";
        public void OnButtonAuto()
        {
            // Cycles auto state 1, 2, 3 and back to 1; state 3 gives 4 > 3 and wraps to 1, and any
            // value below 3 increments.
            var currentState = model.autoButtonState.Value;

            if (currentState + 1 > 3)
            {
                currentState = 1;
            }
            else
            {
                currentState++;
            }

            model.autoButtonState.Value = currentState;

            SoundConfigure.Play(SeId.ID_00001_CONFIRM);
            PlayerPrefs.SetInt(BATTLE_AUTO_BUTTON, model.autoButtonState.Value);
            PlayerPrefs.Save();
        }

        private void OnEscape()
        {
            // The dialog's children are found by exact name, so DialogImage and the button names
            // must match the prefab.
            var widthdraw = Instantiate(view.widhdrawDialog);
            var dialogImage = widthdraw.transform.Find("DialogImage").gameObject;

            var confrimButton = dialogImage.transform.Find("ConfrimButton").GetComponent<Button>();
            confrimButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            confrimButton.onClick.AddListener(() =>
            {
                // Dropping back to state 1 stops the per-frame auto polling from starting a new
                // attack.
                if (1 < model.autoButtonState.Value)
                {
                    model.autoButtonState.Value = 1;
                }

                // A running timeline is stopped along with every coroutine on this controller,
                // which ends any action in progress before the withdraw starts.
                if (view.playableDirector.state == UnityEngine.Playables.PlayState.Playing)
                {
                    view.playableDirector.Stop();
                    StopAllCoroutines();
                }
                // escapeAction starts after StopAllCoroutines, so it is not stopped by that call.
                StartCoroutine(escapeAction());
                Destroy(widthdraw);

            });

            var cancelButton = dialogImage.transform.Find("CancelButton").GetComponent<Button>();
            cancelButton.SetPlaySE(SeId.ID_00002_CANCEL);
            cancelButton.onClick.AddListener(() =>
            {
                Destroy(widthdraw);
            });

            var closeButton = dialogImage.transform.Find("CloseButton").GetComponent<Button>();
            closeButton.SetPlaySE(SeId.ID_00002_CANCEL);
            closeButton.onClick.AddListener(() =>
            {
                Destroy(widthdraw);
            });
        }

        /// <summary>
        /// 逃走処理
        /// </summary>
        /// <returns></returns>
        private IEnumerator escapeAction()
        {
            // Sends a withdraw with no hotoke and no target, then requests the result in the same
            // way OnBattleEnd does.
            yield return model.SendBattle(BattleModel.BattleType.WITHDRAW, 0, 0);

            Debug.Log("call finishCase1");

            // Resets speed before the result request so later timelines run at normal speed.
            Time.timeScale = 1f;

            yield return model.SendResult();

            // 保持用のシングルトンに詰める
            var battleFinishData = SingletonObject<QuestFinishData>.Instance;
            // リザルト画面で使用する
            battleFinishData.reponseQuestFinishData = model.responseQuestFinish;
            battleFinishData.pointFinishEvents = model.pointFinishEvents;

            //このシーンから出る処理が遅いのでここでアクティブを切っても問題ないはず
            view.battleMemberViewHolder.gameObject.SetActive(false);
            view.battleBackgroundControllerPrefab.SetActive(false);

            StartCoroutine(SceneSystemManager.Transition(view.ShowResultView()));
        }

        private bool CanBeginAttack
        {
            get
            {
                // All three must hold: OnAttack and OnJintsu turn enabled off,
                // changeAttackButtonState switches it, and the tutorial turns interactable off.
                return view.attackButton.interactable && view.attackButton.enabled && view.attackButton.gameObject.activeInHierarchy;
            }
        }

        private void TryDoAutoAttack()
        {
            // A ready jintsu is preferred over a normal attack.
            var memberIndex = CanBeginJintuMemberIdx;
            if (memberIndex != -1)
            {
                view.battleMemberViews[memberIndex].jintsuImage.raycastTarget = false;
                StartCoroutine(OnJintsu(memberIndex));
            }
            else if (CanBeginAttack)
            {
                StartCoroutine(OnAttack());
            }
        }

        private void TryDoAutoAttackState()
        {
            // State 2 only attacks, state 3 also uses jintsu; state 1 does nothing, and the Bind
            // filter never calls this for it.
            var state = model.autoButtonState.Value;

            switch (state)
            {
                // 通常攻撃のみ
                case 2:
                    if (CanBeginAttack)
                    {
                        StartCoroutine(OnAttack());
                    }
                    break;
                // 神通も自動
                case 3:
                    TryDoAutoAttack();
                    break;
            }
        }

        private int CanBeginJintuMemberIdx
        {
            get
            {
                // No jintsu can start while an attack is not allowed.
                if (!CanBeginAttack) return -1;

                // Returns the first member view that is bound with both its jintsu base and effect
                // active in the hierarchy, or -1.
                return view.battleMemberViews
                    .ToList()
                    .FindIndex(each =>
                    {
                        // InActive時に BattleMemberView の Update の IsBinded のフラグが落ちず
                        // 気づかずに設定すると致命的なバグになるので条件に入れてガードしておく
                        return each.isBinded &&
                            each.jintsuImageBase.gameObject.activeInHierarchy &&
                            each.jintsuEffect.gameObject.activeInHierarchy;
                    });
            }
        }

        private void AddEventPoint(int enemy_id)
        {
            // Uses the first EnemyDrop row for the enemy; only object_type 12 adds its quantity as
            // event points, and enemies without a row add nothing.
            List<EnemyDropMaster> list = MasterDataManager.Data.EnemyDrop;
            var data = list.Find(a => a.enemy_id == enemy_id);

            if (data != null)
            {
                if (data.object_type == 12)
                {
                    view.AddEventPoint(data.object_quantity);
                }
            }
        }

        /// <summary>
        /// アイテムゲットタイムラインにつなげるための処理
        /// </summary>
        /// <param name="rewardCommon"></param>
        /// <returns></returns>
        private IEnumerator OnItemGet(ForwardCommonReward rewardCommon)
        {
            // The item timeline features the leader found by leader_slot_no among non-null
            // members.
            var leader_id = model.members.Where(a => a != null).First(a => a.slot_no == model.leader_slot_no).char_id;
            yield return view.PlayItemGetTimeline(leader_id, rewardCommon.info.normal);
            if (0 < rewardCommon.info.bonus.Count)
            {
                // The bonus hotoke's battle bundle is downloaded before the bonus timeline uses
                // it.
                yield return AssetBundleManager.DownloadAssetBundles(new string[] { AssetbundleID.CHARACTER_BATTLE(rewardCommon.hotoke_id) });
                yield return view.PlayItemGetBonusTimeline(rewardCommon.info.bonus, rewardCommon.hotoke_id);
            }

            // A finished forward goes straight to the result view without OnBattleEnd; otherwise
            // the move loop continues.
            if (model.forwardData.Value.is_finish == 1)
            {
                // フェードアウト開始
                yield return StartCoroutine(SceneSystemManager.Transition(view.ShowResultView()));
            }
            else
            {
                //次のエリア移動処理をする
                yield return StartCoroutine(OnMoveArea());
            }
        }

        #region ResumeBattle

        private void TrySetBossBackgroundImageOnResume()
        {
            // Categories 3 and 4 are treated as boss squares, the same test resumeFirstAction
            // uses.
            var currentSquare = model.CurrentQuestSquare;
            var isBossSquare = currentSquare.category == 3 || currentSquare.category == 4;
            Debug.Log("TrySetBossBackgroundImageOnResume isBossSquare=" + isBossSquare + " currentSquare.category=" + currentSquare.category + " currentSquareId=" + model.currentSquareId);
            // The boss background is shown only for a resume inside a boss square's last wave
            // (rest_wave 0) and not for resume_status 1, which moves on instead.
            if (isBossSquare &&
                model.responseQuestResume.common.battle.rest_wave == 0 &&
                model.responseQuestResume.common.resume_status != 1)
            {

                view.TrySetBackgroundImage(model.CurrentQuestRoute.boss_bg_id);
            }
        }

        private IEnumerator InitializeBattleResume()
        {
            // The attack button triggers are set up and disabled before the model exists.
            setAttackButtonRotate();
            changeAttackButtonState(false);

            QuestResumeData questResumeData = SingletonObject<QuestResumeData>.Instance;

            // The model is rebuilt from the resume response; it must be assigned before
            // CreateResumeData, which reads it.
            model = new BattleModel();
            model.CreateCache();
            model.responseQuestResume = questResumeData.responseQuestResumeData;
            // Clearing the singleton's response makes the resume apply once; later scene loads
            // take the sally path in PreInitialize.
            questResumeData.responseQuestResumeData = null;
            model.CreateResumeData();
            model.forwardData.Subscribe(_ => ProcessAreaEvent());

            view.stage_id = debugForcedBackgroundId == 0 ? model.stage_id : debugForcedBackgroundId;
            view.resumeMinimapView(model.responseQuestResume);


            var point = 0;

            // Event resumes start the point display from point_base when point_info is present,
            // and 0 otherwise.
            if (model.event_id > 0 && model.responseQuestResume.events.point_info != null)
            {
                point = model.responseQuestResume.events.point_info.point_base;
            }

            // The view is filled from the resumed members before Bind subscribes to it.
            view.resumeInitialize(model.members, point, model.event_id > 0);

            // Bind runs once here, the same as for a fresh battle, and jintsu taps stay off until
            // resumeFirstAction.
            Bind();
            raycastOffMemberJintsuImage(false);

            // Bgmを戦闘用に切り替え 
            SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00004_BATTLE));

            // Non-event quests rebuild the minimap and place its marker on the resumed square.
            if (model.responseQuestResume.common.event_id == 0)
            {
                view.battleMinimapView.LoadLayout(model.area_id, model.grade, model.quest_id, model.route_id);
                view.battleMinimapView.SetCurrentSquare(model.responseQuestResume.common.square_id);
                view.battleMinimapView.MarkerMove(model.responseQuestResume.common.square_id, true);
            }

            // The minimap is hidden for the start timeline and shown again by later view steps.
            view.battleMinimapView.gameObject.SetActive(false);

            TrySetBossBackgroundImageOnResume();
            // The first callback disables the view's buttons, the second restores HP gauges and
            // then lights jintsu effects, so the gauge check in SetBattleMemberJintsu sees resumed
            // HP.
            yield return view.PlayBattleStartTimeline(false, () =>
            {
                view.ChangeButtonStatus(false);

            }, () =>
            {
                view.ChangeMemberHpAmount(model.members);
                SetBattleMemberJintsu();
            });

            StartCoroutine(resumeFirstAction());
        }


        public void showEquipEffectInfoDialog()
        {
            // Returns only when both seat and party data are null.
            if (SingletonObject<QuestSallyData>.Instance.seatData == null && SingletonObject<QuestSallyData>.Instance.currentPartyData == null) return;

            // The popup is moved to the front UI and stretched to its parent by zeroed offsets.
            var popup = Instantiate(view.equipInfoPopUp);
            HeaderManager.SetFrontUI(popup.gameObject);
            popup.GetComponent<RectTransform>().offsetMin = Vector3.zero;
            popup.GetComponent<RectTransform>().offsetMax = Vector3.zero;

            var sally = SingletonObject<QuestSallyData>.Instance;
            popup.formationPartyData = sally.currentPartyData;
            popup.formationSeatData = sally.seatData;
            popup.formationHotokeData = sally.partyData;
            popup.Initialize();

            popup.partyName.text = sally.currentPartyData.data.name;
            popup.partySymbolImage.SetID(sally.partyNo);
            popup.partySymbolImage.Load();

            // The leader's type and rarity select the leader skill row, whose description and type
            // icon fill the popup.
            var leaderInfo = sally.partyData.Find(a => a.HotokeID == model.LeaderHotokeId);
            var leaderSkillId = MasterDataManager.Data.LeaderSkill.Find(a => a.hotoke_type == leaderInfo.Type && a.rarity == leaderInfo.Rarity).skill_id;

            popup.leaderSkillText.text = MasterDataManager.Data.Skill.Find(a => a.skill_id == leaderSkillId).description;
            popup.leaderSkillTypeSymbolImage.typeID = leaderInfo.Type;

            popup.Show(sally.partyNo);
        }

        private IEnumerator resumeFirstAction()
        {
            // Input stays blocked until the branch for the resume status has run.
            setBlockingImage(true, false);
            view.ChangeButtonStatus(true);

            // Setting the current square before the move timeline keeps the marker and model in
            // step.
            model.currentSquareId.Value = model.responseQuestResume.common.square_id;
            if (model.event_id == 0)
            {
                view.battleMinimapView.MarkerMove(model.currentSquareId.Value, false);
                yield return view.PlayMoveAreaTimeline();
            }

            // resume_status 1 moves on to the next square, 2 resumes a battle, and any other value
            // goes to the result.
            var resume_status = model.responseQuestResume.common.resume_status;

            if (resume_status == 1)
            {
                yield return StartCoroutine(OnMoveArea());

                raycastOffMemberJintsuImage(true);
                yield break;
            }
            else if (resume_status == 2)
            {
                // rest_wave 0 on a boss square switches to the boss BGM and spawns with the boss
                // presentation.
                var rest_wave = model.responseQuestResume.common.battle.rest_wave;

                var resumeCommon = model.responseQuestResume.common;
                int category = 0;
                // The square category comes from the normal, event or hotoke square master, chosen
                // by event_id and hotoke_id.
                if (resumeCommon.event_id == 0 && resumeCommon.hotoke_id == 0)
                {
                    category = MasterDataManager.Data.QuestSquare.First(a => a.area_id == resumeCommon.area_id && a.quest_id == resumeCommon.quest_id && a.square_id == resumeCommon.square_id).category;
                }
                else if (resumeCommon.event_id > 0)
                {
                    category = MasterDataManager.Data.EventQuestSquare.First(a => a.event_id == resumeCommon.event_id && a.quest_id == resumeCommon.quest_id && a.square_id == resumeCommon.square_id).category;
                }
                else
                {
                    category = MasterDataManager.Data.HotokeQuestSquare.First(a => a.hotoke_id == resumeCommon.hotoke_id && a.quest_id == resumeCommon.quest_id && a.square_id == resumeCommon.square_id).category;
                }

                bool isShowBoss = false;
                if (rest_wave == 0)
                {
                    var isBossSquare = (category == 3 || category == 4);

                    if (isBossSquare)
                    {
                        SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00005_BOSS));
                        isShowBoss = true;
                    }
                }

                var enemyData = model.responseQuestResume.common.battle.member.enemy;
                // Enemies are spawned and bound from the resume member list, with no opening enemy
                // actions replayed.
                if (0 < enemyData.Count)
                {
                    yield return view.PlayEnemySpawnTimeline(battleEnemyDefine, enemyData, isShowBoss);
                    BindEnemyView(enemyData);
                }

                setBlockingImage(false, true);
                raycastOffMemberJintsuImage(true);
                changeAttackButtonState(true);
                yield break;
            }

            //3は絶対ここにくる
            setBlockingImage(false, true);
            // Any status other than 1 or 2 goes straight to the result request.
            StartCoroutine(OnBattleEnd());
        }
        #endregion

        private void setAttackButtonRotate()
        {
            // Adds the pointer triggers only once, guarded by the existing component, so repeated
            // calls don't stack subscriptions.
            if (view.attackButton.GetComponent<ObservablePointerEnterTrigger>() == null)
            {
                //↓押下時にEnter、Exitが順番に実行される
                view.attackButton.gameObject.AddComponent<ObservablePointerEnterTrigger>().OnPointerEnterAsObservable().Subscribe(data =>
                {
                    // Enter enlarges attack_btn to 1.05 and enables the animator, playing
                    // btn_attack2 only when the animator was disabled.
                    GameObject grimAttackButton = view.attackButton.transform.Find("attack_btn").gameObject;
                    grimAttackButton.GetComponent<RectTransform>().localScale = new Vector3(1.05f, 1.05f, 1.05f);

                    var grimAniObj = view.attackButton.transform.Find("attack_btn_under").gameObject;
                    var grimAni = grimAniObj.GetComponent<Animator>();
                    if (!grimAni.enabled)
                    {
                        grimAni.enabled = true;
                        grimAni.Play("btn_attack2");
                    }
                    else
                    {
                        grimAni.enabled = true;
                    }
                });

                // Exit restores scale, disables the animator and resets the rotation of the
                // underlay.
                view.attackButton.gameObject.AddComponent<ObservablePointerExitTrigger>().OnPointerExitAsObservable().Subscribe(data =>
                {
                    GameObject grimAttackButton = view.attackButton.transform.Find("attack_btn").gameObject;
                    grimAttackButton.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1f, 1f);

                    var grimAniObj = view.attackButton.transform.Find("attack_btn_under").gameObject;
                    var grimAni = grimAniObj.GetComponent<Animator>();
                    grimAni.enabled = false;

                    var grimAnimRect = grimAniObj.GetComponent<RectTransform>();
                    grimAnimRect.localRotation = Quaternion.identity;
                });
            }
        }

        private void changeAttackButtonState(bool status)
        {
            // Switches the button, its tint and its pointer triggers together.
            view.attackButton.enabled = status;
            setAttackButtonActive(status);
            // The exit trigger is read whenever the enter trigger exists, which holds because
            // setAttackButtonRotate adds both at the same time.
            if (view.attackButton.gameObject.GetComponent<ObservablePointerEnterTrigger>() != null)
            {
                view.attackButton.gameObject.GetComponent<ObservablePointerEnterTrigger>().enabled = status;
                view.attackButton.gameObject.GetComponent<ObservablePointerExitTrigger>().enabled = status;
            }

            //アニメーションを止めて、元の角度のままアニメーションを再生しないように
            if (!status)
            {
                // Disabling also resets scale and rotation, so a disabled animator doesn't leave
                // the underlay tilted.
                GameObject grimAttackButton = view.attackButton.transform.Find("attack_btn").gameObject;
                grimAttackButton.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 1f, 1f);

                var grimAniObj = view.attackButton.transform.Find("attack_btn_under").gameObject;
                var grimAni = grimAniObj.GetComponent<Animator>();
                grimAni.enabled = false;

                var grimAnimRect = grimAniObj.GetComponent<RectTransform>();
                grimAnimRect.localRotation = Quaternion.identity;
            }
        }

        private void setAttackButtonActive(bool isActive)
        {
            // Purely visual: white when usable, 0.4 grey when not, on both button images.
            if (isActive)
            {
                view.attackButton.transform.Find("attack_btn").GetComponent<Image>().color = new Color(1, 1, 1);
                view.attackButton.transform.Find("attack_btn_under").GetComponent<Image>().color = new Color(1, 1, 1);
            }
            else
            {
                view.attackButton.transform.Find("attack_btn").GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f);
                view.attackButton.transform.Find("attack_btn_under").GetComponent<Image>().color = new Color(0.4f, 0.4f, 0.4f);
            }
        }

        /// <summary>
        /// automode切替button無効化
        /// </summary>
        /// <param name="status"></param>
        /// <param name="escapeStatus"></param>
        private void setBlockingImage(bool status, bool escapeStatus)
        {
            // status shows the blocker over the auto toggle; escapeStatus enables escape and the
            // equipment info button together.
            view.autoToggleBlocking.gameObject.SetActive(status);
            view.escapeButton.enabled = escapeStatus;
            view.equipEffectButton.enabled = escapeStatus;
        }

        private void raycastOffMemberJintsuImage(bool status)
        {
            // status true turns raycasts on and false turns them off, only for jintsu images that
            // are enabled.
            foreach (var a in view.battleMemberViews)
            {
                if (a.jintsuImage.enabled)
                {
                    a.jintsuImage.raycastTarget = status;
                }
            }
        }
        /// <summary>
        /// The values match the server's receiver.hit codes 0, 1 and 2, so the casts in the attack
        /// methods stay valid; -1 turns the override off.
        /// </summary>
        private enum DebugHitResult
        {
            NotDebug = -1,
            Miss = 0,       //ミス
            Hit = 1,        //攻撃
            Critical = 2,   //会心
        }
    }

}
