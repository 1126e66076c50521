/*
 * Battle screen view. It builds the stage, member and enemy views at start and exposes updates for
 * buttons, HP gauges, status turns and event points. Each effect method that plays a timeline
 * collects, where needed, a dictionary from track name to animator or sprite and hands it to
 * PlayTimeline. PlayTimeline loads the PlayableAsset, binds the entries on the shared
 * playableDirector, yields until playback stops and then runs an optional callback. Member and
 * enemy arrays are indexed from 0, while track names count from 1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using CalbeTia.Sound;
using Brasatia.Battle.Result;
using Brasatia.Common.Master;
using Brasatia.Formation;
using Brasatia.Helper;
using Brasatia.Protocol.DataFormat.Common;
using Brasatia.Protocol.DataFormat.QuestData;
using Brasatia.Protocol.Quest.Resume;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace Brasatia.Battle
{
    /// <summary>
    /// バトル画面のView。操作ボタン、味方・敵のビュー、ミニマップと、タイムラインによる各演出を持つ
    /// Timelines come from the battle bundle; their tracks are named after what they animate
    /// (Member1.., Enemy1.., Effect), and each Play*Timeline ends when the director stops.
    /// </summary>
    public class BattleView : ViewBase
    {
        /// <summary>
        /// ChangeButtonStatus toggles the interactivity of these controls together, except
        /// equipEffectButton.
        /// </summary>
        [Header("----Buttons----")]
        public Button attackButton;
        public Button autoButton;
        public Button escapeButton;
        public Button equipEffectButton;
        public Toggle speedUpToggle;
        public Image autoToggleBlocking;
        /// <summary>
        /// Auto button sprites by auto state - 1 (1 manual, 2 auto attack, 3 auto jintsu).
        /// </summary>
        public Sprite[] autoButtonSprites;

        [Header("----Members / Enemies----")]
        public Transform battleMemberViewHolder;
        /// <summary>
        /// Member views are matched by array index for faces and HP, and by SlotNo when a
        /// BattlerData arrives; index 0 binds to the track Member1.
        /// </summary>
        public BattleMemberView[] battleMemberViews;
        /// <summary>
        /// Enemy views stay hidden until SetEnemies shows one for each living enemy; index i binds
        /// to the track Enemy(i+1).
        /// </summary>
        public BattleEnemyView[] battleEnemyViews;
        public Image jintsuTargetMask;
        public Transform effectHolder;

        /// <summary>
        /// After LoadStage runs, battleBackgroundControllerPrefab refers to the instance it created
        /// under battleBackgroundHolder, and the object it referenced before has been destroyed.
        /// </summary>
        [Header("----Stage----")]
        public GameObject battleBackgroundControllerPrefab;
        public Transform battleBackgroundHolder;
        public Image backgroundImage;
        public BattleMinimapView battleMinimapView;
        public Text eventPointText;

        [Header("----Dialogs / Prefabs----")]
        public BattleDefeatDialogView battleDefeatDialogView;
        public BattleVictoryDialogView battleVictoryDialogView;
        public BattleItemGetDialogView battleItemGetDialogView;
        public RewardElementList itemGetRewardList;
        public GameObject adventurePrefab;
        public GameObject battleAdvPrefab;
        public GameObject widhdrawDialog;
        public EquipEffectInfoPopup equipInfoPopUp;
        public ResultController resultControllerPref;
        public Transform resultHolder;

        /// <summary>
        /// Shared by every timeline: each PlayTimeline call swaps in a new asset and new bindings.
        /// </summary>
        public PlayableDirector playableDirector;

        /// <summary>
        /// Must be set before Initialize, because LoadStage and the stage background both read it.
        /// </summary>
        [NonSerialized]
        public int stage_id;
        /// <summary>
        /// ポイント型イベント中（敵撃破でポイント加算）
        /// </summary>
        [NonSerialized]
        public bool isPointEvent;

        /// <summary>
        /// Point counter shown in eventPointText. It is reset to 0 in Initialize, restored by
        /// resumeInitialize and increased by AddEventPoint, and every change goes through
        /// UpdateEventPoint.
        /// </summary>
        private int eventPoint;

        protected override IEnumerator Initialize()
        {
            // Point mode needs both a pollution-type current event and the sally data's isEvent
            // flag; otherwise the counter text is hidden.
            isPointEvent = EventMaster.GetCurrentEventType == Quest.HOTOKE_EVENT_TYPE.HOTOKE_EVENT_TYPE_POLLUTION && SingletonObjectInstance.isEvent;
            eventPointText.gameObject.SetActive(isPointEvent);
            eventPoint = 0;
            UpdateEventPoint();

            // The mask, background and dialogs start hidden; the timelines and background calls
            // turn them on when needed.
            jintsuTargetMask.gameObject.SetActive(false);
            backgroundImage.gameObject.SetActive(false);
            battleDefeatDialogView.gameObject.SetActive(false);
            battleVictoryDialogView.gameObject.SetActive(false);
            battleItemGetDialogView.gameObject.SetActive(false);

            // LoadStage swaps in the stage bundle's street. The background image id is 30000 +
            // stage_id, so stage 12 loads 30012.
            LoadStage();
            TrySetStageBackgroundImage();

            foreach (var memberView in battleMemberViews)
            {
                yield return memberView.DoInitialize();
            }
            // Enemy views are initialized but hidden right away; SetEnemies shows them when an
            // encounter starts.
            foreach (var enemyView in battleEnemyViews)
            {
                yield return enemyView.DoInitialize();
                enemyView.gameObject.SetActive(false);
            }
            yield return battleMinimapView.DoInitialize();
            yield return battleDefeatDialogView.DoInitialize();
            yield return battleVictoryDialogView.DoInitialize();
            yield return battleItemGetDialogView.DoInitialize();
            itemGetRewardList.Initialize();

            // Faces follow party order: slot i shows partyData[i]. Slots past the party's end get
            // id 0 and are hidden, and so do all slots when partyData is null.
            var sally = SingletonObjectInstance;
            for (int i = 0; i < battleMemberViews.Length; i++)
            {
                var hotoke = (sally.partyData != null && i < sally.partyData.Count) ? sally.partyData[i] : null;
                SetMemberFace(i, hotoke == null ? 0 : hotoke.HotokeID);
            }
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }

        /// <summary>
        /// Shared quest sally data singleton, which holds the party and the event flag.
        /// </summary>
        private static Quest.QuestSallyData SingletonObjectInstance
        {
            get { return CalbeTia.Object.SingletonObject<Quest.QuestSallyData>.Instance; }
        }

        #region Stage

        /// <summary>
        /// The stage bundle holds the scrolling street; it replaces the scene's placeholder.
        /// </summary>
        private void LoadStage()
        {
            // Looks for the prefab named BattleBackgroundController in the stage's bundle; when it
            // is missing, the current street stays as it is.
            var stagePrefab = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.BATTLE_STAGE(stage_id), "BattleBackgroundController");
            if (stagePrefab == null) return;
            // The street already in the scene is destroyed so that only one instance sits under
            // battleBackgroundHolder.
            if (battleBackgroundControllerPrefab != null) Destroy(battleBackgroundControllerPrefab);
            battleBackgroundControllerPrefab = Instantiate(stagePrefab, battleBackgroundHolder);
        }

        /// <summary>
        /// 背景画像は 30000 + ステージID
        /// </summary>
        private void TrySetStageBackgroundImage()
        {
            // Example: stage_id 7 gives id 30007, which serves as both the bundle key and the
            // sprite name.
            TrySetBackgroundImage(30000 + stage_id);
        }

        /// <summary>
        /// Ids of 0 or less keep the current background.
        /// </summary>
        public void TrySetBackgroundImage(int backgroundId)
        {
            // This also covers boss encounters whose background id is 0.
            if (backgroundId <= 0) return;
            var name = backgroundId.ToString();
            backgroundImage.sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.BACKGROUND(name), name);
            // Resets to opaque white, undoing the alpha that HideBackgroundImage fades down.
            backgroundImage.color = Color.white;
            backgroundImage.gameObject.SetActive(true);
        }

        /// <summary>
        /// エリア移動前に背景（ボス背景）を消す
        /// </summary>
        public IEnumerator HideBackgroundImage()
        {
            // Fades the alpha linearly over 0.3 seconds of frame time; at t = 0.15 the alpha is
            // 0.5.
            for (float t = 0f; t < 0.3f; t += Time.deltaTime)
            {
                backgroundImage.color = new Color(1f, 1f, 1f, 1f - t / 0.3f);
                yield return null;
            }
            // After the fade the boss image is hidden and the stage background is loaded again,
            // which shows it at full opacity.
            backgroundImage.gameObject.SetActive(false);
            TrySetStageBackgroundImage();
        }

        #endregion

        #region Buttons / Members

        public void ChangeAutoButtonImage(int state)
        {
            // state is 1-based and clamped to the sprite range: with 3 sprites, state 2 picks
            // index 1 and state 5 picks index 2.
            var index = Mathf.Clamp(state - 1, 0, autoButtonSprites.Length - 1);
            // With no sprites the clamp yields -1, so the array is only read when it has entries.
            if (autoButtonSprites.Length > 0)
            {
                autoButton.image.sprite = autoButtonSprites[index];
            }
        }

        public void ChangeButtonStatus(bool status)
        {
            attackButton.interactable = status;
            escapeButton.interactable = status;
            autoButton.interactable = status;
            speedUpToggle.interactable = status;
        }

        public void ChangeMemberHpAmount(BattlerData[] members)
        {
            // Walks only as far as the shorter array; a null entry leaves that member's gauge as
            // it was.
            for (int i = 0; i < battleMemberViews.Length && i < members.Length; i++)
            {
                if (members[i] == null) continue;
                // The float cast avoids integer division: hp 30 out of maxHp 120 fills 0.25.
                battleMemberViews[i].hitPointGauge.fillAmount = (float)members[i].hp.Value / members[i].maxHp;
            }
        }

        /// <summary>
        /// ターン終了時に状態異常の残りターンを減らす
        /// </summary>
        public void StatusUpdate()
        {
            // Only bound member views and active enemy views count down their status turns.
            foreach (var memberView in battleMemberViews.Where(each => each.isBinded))
            {
                memberView.UpdateStatus();
            }
            foreach (var enemyView in battleEnemyViews.Where(each => each != null && each.gameObject.activeSelf))
            {
                enemyView.UpdateStatus();
            }
        }

        /// <summary>
        /// hotokeId 0 hides the member view (empty slot).
        /// </summary>
        private void SetMemberFace(int index, int hotokeId, string faceName = "nomal_character_")
        {
            // A view is shown for any nonzero id and hidden for 0; for 0 the early return then
            // skips the sprite load.
            battleMemberViews[index].gameObject.SetActive(hotokeId != 0);
            if (hotokeId == 0) return;
            // The sprite name is the prefix plus the id padded to five digits, so id 123 with the
            // default prefix becomes nomal_character_00123.
            battleMemberViews[index].battleMemberFace.sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.CHARACTER_BATTLE(hotokeId), faceName + string.Format("{0:D5}", hotokeId));
        }

        /// <summary>
        /// 再開時：メンバーとイベントポイントを復元する
        /// </summary>
        public void resumeInitialize(BattlerData[] members, int point, bool isEvent)
        {
            StartCoroutine(DoInitialize());
            // Here the point-event test takes isEvent from the saved state instead of from the
            // sally data.
            isPointEvent = isEvent && EventMaster.GetCurrentEventType == Quest.HOTOKE_EVENT_TYPE.HOTOKE_EVENT_TYPE_POLLUTION;
            eventPointText.gameObject.SetActive(isPointEvent);
            eventPoint = point;
            UpdateEventPoint();
            // Faces come from the saved battlers' char_id; a missing or null entry hides that
            // slot.
            for (int i = 0; i < battleMemberViews.Length; i++)
            {
                var member = i < members.Length ? members[i] : null;
                SetMemberFace(i, member == null ? 0 : member.char_id);
            }
        }

        /// <summary>
        /// 再開時：クリア済みのマスをミニマップに反映する
        /// </summary>
        public void resumeMinimapView(ResponseQuestResume resume)
        {
            // The minimap is rebuilt from the common section of the resume response.
            var common = resume.common;
            battleMinimapView.SetMasterData(common.area_id, common.event_id, common.hotoke_id, common.grade, common.quest_id, common.route_id);
        }

        public void AddEventPoint(int quantity)
        {
            eventPoint += quantity;
            UpdateEventPoint();
        }

        private void UpdateEventPoint()
        {
            eventPointText.text = eventPoint.ToString();
        }

        /// <summary>
        /// Runs action after the given number of frames.
        /// </summary>
        public IEnumerator DelayedAction(int frames, Action action)
        {
            // With frames 0 the action runs at once; with frames 2 it runs after two yielded
            // frames.
            for (int i = 0; i < frames; i++)
            {
                yield return null;
            }
            action();
        }

        #endregion

        #region Effects

        /// <summary>
        /// 共通エフェクト（攻撃・会心など）を演出用の親の下に生成する
        /// </summary>
        public GameObject AddCommonEffect(string effectName)
        {
            // Loaded from the attack effects bundle and parented under effectHolder, so it moves
            // with the effect layer.
            var prefab = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.BATTLE_EFFECTS_ATTACK, effectName);
            return Instantiate(prefab, effectHolder);
        }

        /// <summary>
        /// The effect is placed at target's position plus offset, still under the effect holder.
        /// </summary>
        public GameObject AddSetPositionCommonEffect(string effectName, Transform target, Vector3 offset)
        {
            var effect = AddCommonEffect(effectName);
            // The world position is taken from the target first, then offset is added in
            // effectHolder's local space.
            effect.transform.position = target.position;
            effect.transform.localPosition += offset;
            return effect;
        }

        /// <summary>
        /// Indexes out of range are skipped; each effect destroys itself after 3 seconds.
        /// </summary>
        public void PlayStatusVfxOnMember(GameObject prefab, int[] indexes)
        {
            foreach (var i in indexes.Where(each => 0 <= each && each < battleMemberViews.Length))
            {
                // Each effect is parented to the member's face so that it follows it, and is
                // destroyed after 3 seconds.
                Destroy(Instantiate(prefab, battleMemberViews[i].battleMemberFace.transform), 3f);
            }
        }

        public void PlayStatusVfxOnEnemy(GameObject prefab, int[] indexes)
        {
            foreach (var i in indexes.Where(each => 0 <= each && each < battleEnemyViews.Length))
            {
                Destroy(Instantiate(prefab, battleEnemyViews[i].portraitCenterPositionLocator), 3f);
            }
        }

        #endregion

        #region Timelines

        /// <summary>
        /// Loads a timeline, binds the named tracks, plays it and waits for its end; onEnd runs
        /// when it stops.
        /// </summary>
        private IEnumerator PlayTimeline(string bundleName, string timelineName, Dictionary<string, UnityEngine.Object> bindings = null, Action onEnd = null)
        {
            // The timeline is loaded by name from the given bundle and replaces the director's
            // current asset.
            playableDirector.playableAsset = AssetBundleManager.LoadAsset<PlayableAsset>(bundleName, timelineName);
            if (bindings != null)
            {
                foreach (var binding in bindings)
                {
                    // Keys are track names such as Member1 or Effect.
                    playableDirector.Bind(binding.Key, binding.Value);
                }
            }
            // Waits until the director stops and passes onEnd along, so the callback runs once the
            // timeline ends.
            yield return playableDirector.Play(onEnd);
        }

        private IEnumerator PlayTimeline(string timelineName, Dictionary<string, UnityEngine.Object> bindings = null, Action onEnd = null)
        {
            // Short form for timelines kept in the main battle bundle.
            return PlayTimeline(AssetbundleID.BATTLE, timelineName, bindings, onEnd);
        }

        private Dictionary<string, UnityEngine.Object> MemberBindings(IEnumerable<int> indexes)
        {
            // Out-of-range indexes are dropped and duplicates removed, because ToDictionary throws
            // on a repeated key; index 0 becomes Member1.
            return indexes.Where(each => 0 <= each && each < battleMemberViews.Length)
                .Distinct()
                .ToDictionary(each => "Member" + (each + 1), each => (UnityEngine.Object)battleMemberViews[each].animator);
        }

        private Dictionary<string, UnityEngine.Object> AttackBindings(int attackerIdx, int targetIdx, GameObject effect, bool isEnemyAttack)
        {
            // For an enemy attack, both the attacker and the target are bound. For a member attack
            // only the target enemy is bound and attackerIdx goes unused, which is why those
            // callers pass -1.
            var bindings = new Dictionary<string, UnityEngine.Object>();
            if (isEnemyAttack)
            {
                if (0 <= attackerIdx && attackerIdx < battleEnemyViews.Length) bindings["Attacker"] = battleEnemyViews[attackerIdx].animator;
                if (0 <= targetIdx && targetIdx < battleMemberViews.Length) bindings["Target"] = battleMemberViews[targetIdx].animator;
            }
            else if (0 <= targetIdx && targetIdx < battleEnemyViews.Length)
            {
                bindings["Target"] = battleEnemyViews[targetIdx].animator;
                // The effect is moved onto the targeted enemy's portrait center.
                if (effect != null) effect.transform.position = battleEnemyViews[targetIdx].portraitCenterPositionLocator.position;
            }
            if (effect != null)
            {
                // An effect with no parent is moved under effectHolder keeping its world position;
                // one made by AddCommonEffect already has that parent.
                if (effect.transform.parent == null) effect.transform.SetParent(effectHolder, true);
                bindings["Effect"] = effect.GetComponent<Animator>();
            }
            return bindings;
        }

        public IEnumerator PlayQuestStartTimeline(int area_id, int leader_hotoke_id, int guest_id, Action onStart)
        {
            SetGuest(guest_id);
            // Every member slot is bound. onStart is handed to PlayTimeline as its end callback,
            // so it runs when this timeline finishes.
            yield return PlayTimeline("QuestStartTimeline", MemberBindings(Enumerable.Range(0, battleMemberViews.Length)), onStart);
        }

        /// <summary>
        /// Shows the minimap only for normal quests, then plays the start timeline with every
        /// member slot bound.
        /// </summary>
        public IEnumerator PlayBattleStartTimeline2(int guest_id, bool isNormalQuest, Action onEnd)
        {
            SetGuest(guest_id);
            battleMinimapView.gameObject.SetActive(isNormalQuest);
            yield return PlayTimeline("BattleStartTimeline", MemberBindings(Enumerable.Range(0, battleMemberViews.Length)), onEnd);
        }

        /// <summary>
        /// 再開時の開始演出。onStart は再生前、onEnd は終了後
        /// </summary>
        public IEnumerator PlayBattleStartTimeline(bool isNormalQuest, Action onStart, Action onEnd)
        {
            battleMinimapView.gameObject.SetActive(isNormalQuest);
            if (onStart != null) onStart();
            yield return PlayTimeline("BattleStartTimeline", MemberBindings(Enumerable.Range(0, battleMemberViews.Length)), onEnd);
        }

        /// <summary>
        /// お助けキャラ（0はなし）。The model keeps the guest as its hotoke id.
        /// </summary>
        private void SetGuest(int guestHotokeId)
        {
            // Ids of 0 or less leave the Guest track unbound.
            if (guestHotokeId <= 0) return;
            effectHolder.gameObject.SetActive(true);
            // The guest's back-view sprite, named back_character_ plus the five-digit id, is bound
            // to the Guest track.
            var image = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.CHARACTER_BATTLE(guestHotokeId), "back_character_" + string.Format("{0:D5}", guestHotokeId));
            playableDirector.Bind("Guest", image);
        }

        /// <summary>
        /// Places and shows one enemy view per living enemy (by the define's layout for that
        /// count) before the spawn timeline; extra views are hidden.
        /// </summary>
        private Dictionary<string, UnityEngine.Object> SetEnemies(BattleEnemyDefine define, List<BattleMember> enemies)
        {
            // The layout is chosen by the total enemy count, dead enemies included.
            var formation = define != null ? define.GetFormation(enemies.Count) : null;
            var bindings = new Dictionary<string, UnityEngine.Object>();
            for (int i = 0; i < battleEnemyViews.Length; i++)
            {
                var view = battleEnemyViews[i];
                // A view shows only when an enemy exists at that index and still has hp. For
                // example, with 3 enemies and the second at 0 hp, views 1 and 3 appear under the
                // three-enemy layout and are bound as Enemy1 and Enemy3.
                var isShow = i < enemies.Count && 0 < enemies[i].hp;
                view.gameObject.SetActive(isShow);
                if (!isShow) continue;

                // Sprite names pad the id to four digits, so character 12 becomes enemy_0012; the
                // target mark and tint are reset as well.
                view.SetImage(string.Format("enemy_{0:D4}", enemies[i].character_id));
                view.targetMark.gameObject.SetActive(false);
                view.image.color = Color.white;
                // Positions apply only when the layout has an entry for this index; otherwise the
                // view keeps its scene placement.
                if (formation != null && i < formation.positions.Length)
                {
                    view.transform.localPosition = formation.positions[i];
                    view.transform.localScale = Vector3.one * formation.scale;
                }
                bindings["Enemy" + (i + 1)] = view.animator;
            }
            return bindings;
        }

        public IEnumerator PlayEnemySpawnTimeline(BattleEnemyDefine define, List<BattleMember> enemies, bool isShowBoss)
        {
            // Enemies are placed and shown before the timeline loads, so its tracks animate views
            // that are already visible.
            var bindings = SetEnemies(define, enemies);
            yield return PlayTimeline(AssetbundleID.BATTLE_EFFECTS_ENEMYSPAWN, isShowBoss ? "BossSpawnTimeline" : "EnemySpawnTimeline", bindings);
        }

        public IEnumerator PlayEnemySpawnBackAttackTimeline(BattleEnemyDefine define, List<BattleMember> enemies, bool isShowBoss)
        {
            var bindings = SetEnemies(define, enemies);
            yield return PlayTimeline(AssetbundleID.BATTLE_EFFECTS_ENEMYSPAWN, isShowBoss ? "BossSpawnBackAttackTimeline" : "EnemySpawnBackAttackTimeline", bindings);
        }

        public IEnumerator PlayMediumBossEncountTimeline(int leaderHotokeId, int bossCharacterId, int bossBackgroundId)
        {
            yield return PlayBossEncountTimeline("MediumBossEncountTimeline", leaderHotokeId, bossCharacterId, bossBackgroundId);
        }

        public IEnumerator PlayBigBossEncountTimeline(int leaderHotokeId, int bossCharacterId, int bossBackgroundId)
        {
            yield return PlayBossEncountTimeline("BigBossEncountTimeline", leaderHotokeId, bossCharacterId, bossBackgroundId);
        }

        /// <summary>
        /// The boss background replaces the stage background when the encounter ends.
        /// </summary>
        private IEnumerator PlayBossEncountTimeline(string timelineName, int leaderHotokeId, int bossCharacterId, int bossBackgroundId)
        {
            // Switches to the boss BGM before the encounter timeline starts.
            SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00005_BOSS));
            var bindings = new Dictionary<string, UnityEngine.Object>
            {
                { "Leader", AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.CHARACTER_BATTLE(leaderHotokeId), "nomal_character_" + string.Format("{0:D5}", leaderHotokeId)) },
                { "Boss", AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.BATTLE, string.Format("enemy_{0:D4}", bossCharacterId)) },
            };
            // When the timeline ends, the boss background replaces the stage one; an id of 0 or
            // less keeps the current background.
            yield return PlayTimeline(AssetbundleID.BATTLE_EFFECTS_BOSSENTRY, timelineName, bindings, () => TrySetBackgroundImage(bossBackgroundId));
        }

        public IEnumerator PlayMoveAreaTimeline()
        {
            yield return PlayTimeline("MoveAreaTimeline");
        }

        public IEnumerator PlayPushAttackTimeline()
        {
            yield return PlayTimeline("PushAttackTimeline", new Dictionary<string, UnityEngine.Object> { { "AttackButton", attackButton.GetComponent<Animator>() } });
        }

        public IEnumerator PlayAttackPrepareTimeline()
        {
            yield return PlayTimeline("AttackPrepareTimeline");
        }

        public IEnumerator PlayAttackEndTimeline()
        {
            yield return PlayTimeline("AttackEndTimeline");
        }

        public IEnumerator PlayFadeOutMemberFaceTimeline(int[] memberIndexes)
        {
            yield return PlayTimeline(AssetbundleID.BATTLE_EFFECTS_MEMBER, "FadeOutMemberFaceTimeline", MemberBindings(memberIndexes));
        }

        public IEnumerator PlayFadeInMemberFaceTimeline(int[] memberIndexes)
        {
            yield return PlayTimeline(AssetbundleID.BATTLE_EFFECTS_MEMBER, "FadeInMemberFaceTimeline", MemberBindings(memberIndexes));
        }

        /// <summary>
        /// 連携演出。special_id が 0 より大きいときは特殊連携のタイムライン
        /// </summary>
        public IEnumerator PlayCombinationTimeline(int mainCharId, int[] partnerCharIds, int special_id)
        {
            // The main character becomes Face1 and the partners follow as Face2 onward.
            var charIds = new[] { mainCharId }.Concat(partnerCharIds).ToArray();
            var bindings = new Dictionary<string, UnityEngine.Object>();
            for (int i = 0; i < charIds.Length; i++)
            {
                bindings["Face" + (i + 1)] = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.CHARACTER_BATTLE(charIds[i]), "nomal_character_" + string.Format("{0:D5}", charIds[i]));
            }
            // The normal timeline name carries the face count, so a main character with two
            // partners plays CombinationTimeline3.
            var timelineName = special_id > 0 ? "SpecialCombinationTimeline" : string.Format("CombinationTimeline{0}", charIds.Length);
            yield return PlayTimeline(AssetbundleID.BATTLE_EFFECTS_COMBINATION, timelineName, bindings);
        }

        public IEnumerator PlayAttackTimeline(int attackerCharId, int targetIdx, int attack_type, GameObject effect, bool isCritical = false)
        {
            // Critical hits use the critical voice. Otherwise an even attack_type uses 03202 and
            // an odd one uses 03201; for example, attack_type 4 plays 03202.
            SoundManager.Play(SoundConfigure.GetCommonVoiceId(attackerCharId, isCritical ? VoiceId.ID_03301_BATTLE_ATTACK_CRITICAL : (attack_type % 2 == 0 ? VoiceId.ID_03202_BATTLE_ATTACK : VoiceId.ID_03201_BATTLE_ATTACK)));
            // The attack effect is destroyed when the timeline ends.
            yield return PlayTimeline(isCritical ? "CriticalAttackTimeline" : "AttackTimeline", AttackBindings(-1, targetIdx, effect, false), () => Destroy(effect));
        }

        public IEnumerator PlayMissAttackTimeline(int attackerCharId, int targetIdx, GameObject effect)
        {
            SoundManager.Play(SoundConfigure.GetCommonVoiceId(attackerCharId, VoiceId.ID_03401_BATTLE_ATTACK_MISS));
            yield return PlayTimeline("MissAttackTimeline", AttackBindings(-1, targetIdx, effect, false), () => Destroy(effect));
        }

        public IEnumerator PlayLinkAttackDamageTimeline(int targetIdx)
        {
            // Binds only the target enemy; no effect object is involved.
            yield return PlayTimeline("LinkAttackDamageTimeline", AttackBindings(-1, targetIdx, null, false));
        }

        public IEnumerator PlayEnemyAttackTimeline(int attackerIdx, int targetIdx, GameObject effect, bool isCritical = false)
        {
            yield return PlayTimeline(isCritical ? "EnemyCriticalAttackTimeline" : "EnemyAttackTimeline", AttackBindings(attackerIdx, targetIdx, effect, true), () => Destroy(effect));
        }

        public IEnumerator PlayEnemyMissAttackTimeline(int attackerIdx, int targetIdx, GameObject effect)
        {
            yield return PlayTimeline("EnemyMissAttackTimeline", AttackBindings(attackerIdx, targetIdx, effect, true), () => Destroy(effect));
        }

        /// <summary>
        /// 撃破された敵は選択できなくなり、演出後に非表示
        /// </summary>
        public IEnumerator PlayEnemyDeathTimeline(int targetIdx)
        {
            // Out-of-range indexes play nothing.
            if (targetIdx < 0 || battleEnemyViews.Length <= targetIdx) yield break;
            var enemyView = battleEnemyViews[targetIdx];
            // The dying enemy stops taking touches and loses its target mark before the timeline,
            // and is hidden only when the timeline ends.
            enemyView.image.raycastTarget = false;
            enemyView.targetMark.gameObject.SetActive(false);
            yield return PlayTimeline(AssetbundleID.BATTLE_EFFECTS_ENEMYKNOCKEDOUT, "EnemyDeathTimeline",
                new Dictionary<string, UnityEngine.Object> { { "Enemy", enemyView.animator } },
                () => enemyView.gameObject.SetActive(false));
        }

        /// <summary>
        /// 中傷（HPが減った）演出：顔をダメージ顔にする
        /// </summary>
        public IEnumerator PlayHotokeSlanderTimeline(BattlerData target)
        {
            // The view is found by slot number, not by array index; if nothing matches, nothing
            // plays.
            var index = Array.FindIndex(battleMemberViews, each => each.SlotNo == target.slot_no);
            if (index < 0) yield break;
            // Swaps in the damage face, which also makes the view active.
            SetMemberFace(index, target.char_id, "damage_character_");
            yield return PlayTimeline(AssetbundleID.BATTLE_EFFECTS_MEMBER, "HotokeSlanderTimeline", MemberBindings(new[] { index }));
        }

        /// <summary>
        /// 離脱演出（顔の減光はBattleMemberViewがHPで行う）
        /// </summary>
        public IEnumerator PlayHotokeKnockOutTimeline(BattlerData target)
        {
            // Uses the same slot-number lookup as the slander effect.
            var index = Array.FindIndex(battleMemberViews, each => each.SlotNo == target.slot_no);
            if (index < 0) yield break;
            yield return PlayTimeline(AssetbundleID.BATTLE_EFFECTS_MEMBER, "HotokeKnockOutTimeline", MemberBindings(new[] { index }));
        }

        /// <summary>
        /// 継続ダメージ：対象ごとにダメージを反映して数値を出す
        /// </summary>
        public IEnumerator PlayContinueDamageTimeline(List<BattleModel.ContinuedDamageParam> targets, int skill_id, int skill_target)
        {
            var bindings = new Dictionary<string, UnityEngine.Object>();
            foreach (var target in targets)
            {
                // is_enemy 1 means an enemy target; any other value searches the members. Targets
                // whose slot matches no view are skipped, and two targets on one view share one
                // binding.
                if (target.is_enemy == 1)
                {
                    var index = Array.FindIndex(battleEnemyViews, each => each.SlotNo == target.target_slot);
                    if (index >= 0) bindings["Enemy" + (index + 1)] = battleEnemyViews[index].animator;
                }
                else
                {
                    var index = Array.FindIndex(battleMemberViews, each => each.SlotNo == target.target_slot);
                    if (index >= 0) bindings["Member" + (index + 1)] = battleMemberViews[index].animator;
                }
            }
            yield return PlayTimeline("ContinueDamageTimeline", bindings);
        }

        /// <summary>
        /// 専用神通（レア度3以上）：覚醒済みは覚醒画像
        /// </summary>
        public IEnumerator PlayExclusiveJintsuTimeline(int charId, int jintsuId, bool isAwake)
        {
            SoundManager.Play(SoundConfigure.GetCommonVoiceId(charId, VoiceId.ID_03801_BATTLE_ATTACK_JINTSU));
            // Awake jintsu use the awake image id from EquipData; otherwise the jintsu id itself
            // picks the effects.
            var imageId = isAwake ? EquipData.GetEquipImageId(jintsuId, true) : jintsuId;
            // Null effects are dropped, so only assets that exist get bound.
            var bindings = Jintsu.GetJintsuEffects(imageId)
                .Where(each => each.Value != null)
                .ToDictionary(each => each.Key, each => (UnityEngine.Object)each.Value);
            yield return PlayTimeline(AssetbundleID.BATTLE_EFFECTS_JINTSU, "ExclusiveJintsuTimeline", bindings);
        }

        public IEnumerator PlayNormalJintsuTimeline(int jintsuId)
        {
            yield return PlayTimeline(AssetbundleID.BATTLE_EFFECTS_JINTSU, "NormalJintsuTimeline",
                new Dictionary<string, UnityEngine.Object> { { "Icon", Jintsu.GetIconOriginSprite(jintsuId) } });
        }

        public IEnumerator PlayJintsuAttackEffect(int[] enemyIndexes)
        {
            // Same filtering as MemberBindings, keyed Enemy1 onward.
            var bindings = enemyIndexes.Where(each => 0 <= each && each < battleEnemyViews.Length)
                .Distinct()
                .ToDictionary(each => "Enemy" + (each + 1), each => (UnityEngine.Object)battleEnemyViews[each].animator);
            // The sound starts together with the timeline.
            SoundConfigure.Play(SeId.ID_00045_JINTSU_EFFECT);
            yield return PlayTimeline(AssetbundleID.BATTLE_EFFECTS_JINTSU, "JintsuAttackTimeline", bindings);
        }

        /// <summary>
        /// 神通の説明（イラストとセリフ）。他の演出と並行して流す
        /// </summary>
        public IEnumerator PlayJintsuDescription(int jintsuId, bool isAwake)
        {
            // First throws if jintsuId has no equip row or the chosen skill has no skill row, so
            // both must exist in the master.
            var master = MasterDataManager.Data.Equip.First(a => a.equip_id == jintsuId);
            var prefab = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.BATTLE_EFFECTS_EQUIPDESCRIPTION, "EquipDescription");
            var description = Instantiate(prefab, effectHolder);
            var text = description.GetComponentInChildren<Text>();
            // Awake jintsu show the awake skill's description; the text is only set when the
            // prefab has a Text child.
            if (text != null) text.text = MasterDataManager.Data.Skill.First(a => a.skill_id == (isAwake ? master.awake_skill_id : master.skill_id)).description;
            // The description stays on screen for two seconds and is then destroyed.
            yield return new WaitForSeconds(2f);
            Destroy(description);
        }

        /// <summary>
        /// 敵の怨瑳（スキル）演出
        /// </summary>
        public IEnumerator EnemyEnsaTimeline(int enemyCharId)
        {
            // The enemy is found among active views by sprite name, enemy_ plus the four-digit id;
            // with no match the timeline plays without an Enemy binding.
            var index = Array.FindIndex(battleEnemyViews, each => each.gameObject.activeSelf && each.image.sprite != null && each.image.sprite.name == string.Format("enemy_{0:D4}", enemyCharId));
            var bindings = new Dictionary<string, UnityEngine.Object>();
            if (index >= 0) bindings["Enemy"] = battleEnemyViews[index].animator;
            yield return PlayTimeline(AssetbundleID.BATTLE_EFFECTS_ENSA, "EnemyEnsaTimeline", bindings);
        }

        public IEnumerator PlayQuestClearTimeline(Action onEnd)
        {
            // The dialog is activated first, so the timeline plays on a visible object.
            battleVictoryDialogView.gameObject.SetActive(true);
            yield return PlayTimeline("QuestClearTimeline", null, onEnd);
        }

        public IEnumerator PlayQuestBossClearTimeline(Action onEnd)
        {
            battleVictoryDialogView.gameObject.SetActive(true);
            yield return PlayTimeline("QuestBossClearTimeline", null, onEnd);
        }

        public IEnumerator PlayBattleLoseTimeline(Action onEnd)
        {
            battleDefeatDialogView.gameObject.SetActive(true);
            yield return PlayTimeline("BattleLoseTimeline", null, onEnd);
        }

        /// <summary>
        /// アイテム取得演出：リーダーの顔と取得アイテム
        /// </summary>
        public IEnumerator PlayItemGetTimeline(int leaderHotokeId, List<RewardInfo> rewards)
        {
            // Set to false for the normal reward and true for bonus rewards, in both cases before
            // PlayItemGet activates the dialog.
            battleItemGetDialogView.ShowSupportFlg = false;
            yield return PlayItemGet("ItemGetTimeline", leaderHotokeId, rewards);
        }

        /// <summary>
        /// 追加報酬：報酬をくれた仏の顔で出す
        /// </summary>
        public IEnumerator PlayItemGetBonusTimeline(List<RewardInfo> rewards, int hotokeId)
        {
            battleItemGetDialogView.ShowSupportFlg = true;
            yield return PlayItemGet("ItemGetBonusTimeline", hotokeId, rewards);
        }

        /// <summary>
        /// The dialog waits for its continue button after the timeline.
        /// </summary>
        private IEnumerator PlayItemGet(string timelineName, int hotokeId, List<RewardInfo> rewards)
        {
            battleItemGetDialogView.gameObject.SetActive(true);
            var face = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.CHARACTER_BATTLE(hotokeId), "nomal_character_" + string.Format("{0:D5}", hotokeId));
            var bindings = new Dictionary<string, UnityEngine.Object> { { "Face", face } };
            // Rewards are filled in before the timeline, so the list is ready when it appears.
            itemGetRewardList.UpdateElement(rewards, true);
            yield return PlayTimeline(AssetbundleID.BATTLE_EFFECTS_ITEMGET, timelineName, bindings);

            var isContinue = false;
            // Old listeners are cleared so that a closure from a previous item dialog cannot end
            // this wait.
            battleItemGetDialogView.continueButton.onClick.RemoveAllListeners();
            battleItemGetDialogView.continueButton.onClick.AddListener(() => isContinue = true);
            while (!isContinue) yield return null;
            // Hidden only after the continue button has set isContinue.
            battleItemGetDialogView.gameObject.SetActive(false);
        }

        #endregion

        /// <summary>
        /// リザルト画面を生成して初期化する（フェード中に呼ばれる）
        /// </summary>
        public IEnumerator ShowResultView()
        {
            // Hides the shared header, then builds the result controller under resultHolder and
            // brings it to the front before awaiting its setup.
            HeaderManager.controller.headerVisible = false;
            var resultController = Instantiate(resultControllerPref, resultHolder);
            resultController.targetTransform = resultHolder;
            HeaderManager.SetFrontUI(resultController.gameObject);
            yield return resultController.DoInitialize();
        }
    }
}
