/*
 * Holds the state of one quest battle and exchanges its requests with the server. CreateBattleData
 * builds a model from the sortie singleton, and CreateResumeData fills one from a resume response.
 * Both set the party, the quest ids, the bgm and the stage, plus the is_event and is_hotoke flags
 * that later choose among the normal, hotoke and event protocols. SendForward, SendBattle and
 * SendResult are coroutines: each sends a request, or in the tutorial loads canned JSON, and polls
 * a private flag that the response callback sets. Prefab caches, element affinity and sound lookup
 * support the battle view.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.Object;
using Brasatia.Common.Master;
using Brasatia.Common;
using Brasatia.Quest;
using Brasatia.Protocol.DataFormat.UserData;
using UniRx;

namespace Brasatia.Battle
{
	public class BattleModel : BrasatiaModelBase
	{
		/// <summary>
		/// Cast to int and sent as the action field of every battle request built in
		/// SendBattleRequest.
		/// </summary>
		public enum BattleType
		{
			JINTSU = 1,
			ATTACK = 2,
			WITHDRAW = 3,
		}

		public enum Target
		{
			PARTY,
			ENEMY,
		}

		/// <summary>
		/// Not assigned anywhere in this class.
		/// </summary>
		public bool isBoss;
		public AreaType[] areaData;
		/// <summary>
		/// Party battlers indexed from 0, where index i holds the battler whose slot_id is i + 1;
		/// empty slots are stored as null.
		/// </summary>
		public BattlerData[] members;
		/// <summary>
		/// Read by IsBattleFinished, which calls IsAlive on every entry without a null check.
		/// </summary>
		public BattlerData[] enemies;
		public int event_id;
		public int hotoke_id;
		public int area_id;
		public int grade;
		public int quest_id;
		public int route_id;
		public int guest_id;
		public bool is_event;
		public bool is_hotoke;
		/// <summary>
		/// Copied from the common block of the sortie response that matches the quest kind.
		/// </summary>
		public int[] scenes;
		public int bgm_id;
		public int stage_id;
		public int leader_slot_no;
		/// <summary>
		/// Stays null until the first battle response arrives; the tutorial path reads its turn_num
		/// to pick the next canned turn.
		/// </summary>
		public Brasatia.Protocol.DataFormat.QuestData.BattleCommon responseQuestBattle;
		public Brasatia.Protocol.DataFormat.QuestData.FinishCommon responseQuestFinish;
		/// <summary>
		/// Set only by the event finish callback; the normal and hotoke finish callbacks leave it
		/// as it was.
		/// </summary>
		public Brasatia.Protocol.DataFormat.QuestData.PointFinishEvents pointFinishEvents;
		/// <summary>
		/// Starts at -1 and is not changed here; because it is a ReactiveProperty, subscribers see
		/// each change.
		/// </summary>
		public UniRx.ReactiveProperty<int> currentTargetIndex = new UniRx.ReactiveProperty<int>(-1);
		/// <summary>
		/// Square used by CurrentQuestSquare; it starts at 1, and CreateResumeData overwrites it
		/// with the resumed square.
		/// </summary>
		public UniRx.ReactiveProperty<int> currentSquareId = new UniRx.ReactiveProperty<int>(1);
		public UniRx.ReactiveProperty<int> autoButtonState = new UniRx.ReactiveProperty<int>(1);
		public Brasatia.Protocol.Quest.Resume.ResponseQuestResume responseQuestResume;

		/// <summary>
		/// Replaced as a whole by each forward response, which notifies subscribers; EnemyPartyData
		/// and IsBackAttacked read its encount block and fail while Value is null.
		/// </summary>
		public ReactiveProperty<Brasatia.Protocol.DataFormat.QuestData.ForwardCommon> forwardData = new ReactiveProperty<Brasatia.Protocol.DataFormat.QuestData.ForwardCommon>();

		/// <summary>
		/// Empty until CreateCache runs; CreateResumeData does not fill these caches.
		/// </summary>
		public Dictionary<StatusVfxId, GameObject> statusVfxPrefabs = new Dictionary<StatusVfxId, GameObject>();
		public Dictionary<DamageAffinity, BattleDamageNumberView> damageNumberEffectPrefabs = new Dictionary<DamageAffinity, BattleDamageNumberView>();

		/// <summary>
		/// Completion flags, one per request coroutine: the callback sets the flag to true, and the
		/// waiting coroutine resets it to false so the next call waits again.
		/// </summary>
		private bool _isForward = false;
        private bool _isBattle = false;
		private bool _isResult = false;

		protected override void Release()
		{
		}

		/// <summary>
		/// A battle is finished when either side has no living battler. A null entry in members
		/// counts as not alive.
		/// </summary>
		public bool IsBattleFinished
		{
			get
			{
				return members.All(a => a == null || !a.IsAlive) || enemies.All(a => !a.IsAlive);
			}
		}

		public int LeaderHotokeId
		{
			get
			{
				// Skips empty slots, then takes the battler whose slot_no equals leader_slot_no;
				// First throws if no battler has that slot.
				return members.Where(a => a != null).First(a => a.slot_no == this.leader_slot_no).char_id;
			}
		}

		public List<Brasatia.Protocol.DataFormat.QuestData.BattleMember> EnemyPartyData
		{
			get
			{
				return forwardData.Value.encount.battle.member.enemy;
			}
		}

		public Brasatia.Protocol.DataFormat.QuestData.BattleMember EnemyLeader
		{
			get
			{
				// Single throws unless exactly one enemy has slot_id 1.
				return EnemyPartyData.Where(a => a.slot_id == 1).Single();
			}
		}

		public QuestRouteMaster CurrentQuestRoute
		{
			get
			{
				// The event flag is checked first, so an event quest uses the event tables even if
				// is_hotoke is also set. Single throws when the master data holds zero or several
				// matching routes.
				if (is_event)
				{
					Debug.Log("event_id:" + event_id + " quest_id:" + quest_id + " route_id:" + route_id);
					return MasterDataManager.Data.EventQuestRoute.Where(a => a.event_id == event_id && a.quest_id == quest_id && a.route_id == route_id).Single();
				}
				else
				{
					if(is_hotoke)
					{
						return MasterDataManager.Data.HotokeQuestRoute.Where(a => a.hotoke_id == hotoke_id && a.quest_id == quest_id && a.route_id == route_id).Single();
					}
					else
					{
						return MasterDataManager.Data.QuestRoute.Where(a => a.area_id == area_id && a.quest_id == quest_id && a.route_id == route_id).Single();
					}
				}
			}
		}

		public QuestSquareMaster CurrentQuestSquare
		{
			get
			{
				// Same precedence as CurrentQuestRoute, keyed by the current value of
				// currentSquareId instead of the route.
				if (is_event)
				{
					return MasterDataManager.Data.EventQuestSquare.Where(a => a.event_id == event_id && a.quest_id == quest_id && a.square_id == currentSquareId.Value).Single();
				}
				else
				{
					if (is_hotoke)
					{
						return MasterDataManager.Data.HotokeQuestSquare.Where(a => a.hotoke_id == hotoke_id && a.quest_id == quest_id && a.square_id == currentSquareId.Value).Single();
					}
					else
					{
						return MasterDataManager.Data.QuestSquare.Where(a => a.area_id == area_id && a.quest_id == quest_id && a.square_id == currentSquareId.Value).Single();
					}
				}
			}
		}

		public bool IsBackAttacked
		{
			get
			{
				// True as soon as the encounter's battle data already holds at least one action,
				// whatever that action is.
				return forwardData.Value.encount.battle.action.Count > 0;
			}
		}

		/// <summary>
		/// Must run before ShowDamageNumber, whose dictionary lookup throws KeyNotFoundException
		/// for an affinity that is not cached.
		/// </summary>
		public void CreateCache()
		{
			this.statusVfxPrefabs = CreateBuffEffectCache();
			this.damageNumberEffectPrefabs = CreateDamageNumberEffectCache();
		}

		/// <summary>
		/// Loads one prefab per buff kind from the buff bundle; StatusVfxId.None has no entry.
		/// </summary>
		static Dictionary<StatusVfxId, GameObject> CreateBuffEffectCache()
		{
			var result = new Dictionary<StatusVfxId, GameObject>();
			result.Add(StatusVfxId.AttackUp, AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.BATTLE_EFFECTS_BUFF, "Effect_AtkUp"));
			result.Add(StatusVfxId.AttackDown, AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.BATTLE_EFFECTS_BUFF, "Effect_AtkDown"));
			result.Add(StatusVfxId.DefeceUp, AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.BATTLE_EFFECTS_BUFF, "Effect_DefUp"));
			result.Add(StatusVfxId.DefenceDown, AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.BATTLE_EFFECTS_BUFF, "Effect_DefDown"));
			result.Add(StatusVfxId.Heal, AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.BATTLE_EFFECTS_BUFF, "Effect_Heal"));
			return result;
		}

		/// <summary>
		/// Stores the BattleDamageNumberView component of each prefab, one per affinity: Normal,
		/// Regist and Weak.
		/// </summary>
		static Dictionary<DamageAffinity, BattleDamageNumberView> CreateDamageNumberEffectCache()
		{
			var result = new Dictionary<DamageAffinity, BattleDamageNumberView>();
			result.Add(DamageAffinity.Normal, AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.BATTLE, "Damage_Effect").GetComponent<BattleDamageNumberView>());
			result.Add(DamageAffinity.Regist, AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.BATTLE, "Damage_Effect_resist").GetComponent<BattleDamageNumberView>());
			result.Add(DamageAffinity.Weak, AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.BATTLE, "Damage_Effect_weak").GetComponent<BattleDamageNumberView>());
			return result;
		}

		public void ShowDamageNumber(Transform parent, int value, DamageAffinity affinity, Vector3 offset = default(Vector3))
		{
			// Clones the cached prefab under parent, so the number is placed in the parent's local
			// space.
			var damageNumberView = GameObject.Instantiate(this.damageNumberEffectPrefabs[affinity].gameObject, parent).GetComponent<BattleDamageNumberView>();

			// offset to default position.
			damageNumberView.transform.localPosition += offset;

			var rectTransform = parent.GetComponent<RectTransform>();

			damageNumberView.SetDamageNumber(value);

			// The clone destroys itself after 3 seconds, so callers never have to remove it.
			GameObject.Destroy(damageNumberView.gameObject, 3.0f);
		}

		/// <summary>
		/// Percentage-based and fixed variants of the same stat change share one effect; every
		/// other skill effect type maps to None.
		/// </summary>
		public static StatusVfxId GetStatusVfxId(Brasatia.Common.Master.SkillEffectType effectType)
		{
			switch (effectType)
			{
				case Brasatia.Common.Master.SkillEffectType.PercentagedAttackUp:
				case Brasatia.Common.Master.SkillEffectType.FixedAttackUp:
					return StatusVfxId.AttackUp;
				case Brasatia.Common.Master.SkillEffectType.PercentagedAttackDown:
				case Brasatia.Common.Master.SkillEffectType.FixedAttackDown:
					return StatusVfxId.AttackDown;
				case Brasatia.Common.Master.SkillEffectType.PercentagedDefenceUp:
				case Brasatia.Common.Master.SkillEffectType.FixedDefenceUp:
					return StatusVfxId.DefeceUp;
				case Brasatia.Common.Master.SkillEffectType.PercentagedDefenceDown:
				case Brasatia.Common.Master.SkillEffectType.FixedDefenceDown:
					return StatusVfxId.DefenceDown;
				case Brasatia.Common.Master.SkillEffectType.PercentagedHeal:
				case Brasatia.Common.Master.SkillEffectType.FixedHeal:
					return StatusVfxId.Heal;
				default:
					return StatusVfxId.None;
			}
		}

		/// <summary>
		/// Buffs share one sound and debuffs share another. None and any other id log a warning and
		/// return null.
		/// </summary>
		public static SeId? GetSeIdFromVfxId(StatusVfxId vfxId)
		{
			switch (vfxId)
			{
				case StatusVfxId.AttackUp:
				case StatusVfxId.DefeceUp:
					return CalbeTia.SeId.ID_00019_BUFF;
				case StatusVfxId.AttackDown:
				case StatusVfxId.DefenceDown:
					return CalbeTia.SeId.ID_00020_DEBUFF;
				case StatusVfxId.Heal:
					return CalbeTia.SeId.ID_00021_HEAL;
				default:
					Debug.LogWarning("No sound effect define for vfxId=" + vfxId);
					return null;
			}
		}

		/// <summary>
		/// For a skill effect outside the five stat groups, the lookup returns null, so nothing
		/// plays and a warning is logged.
		/// </summary>
		public static void TryPlaySkillVfxSe(Brasatia.Common.Master.SkillEffectType effectType)
		{
			var vfxId = GetStatusVfxId(effectType);
			var se = GetSeIdFromVfxId(vfxId);
			if (se.HasValue)
			{
				SoundConfigure.Play(se.Value, null);
			}
		}

		// リストからバトルデータを作る処理
		public static BattleModel CreateBattleData()
		{
			// Builds the model from the QuestSallyData singleton, so that singleton must already
			// hold the party, the equipment and the sortie response.
			var battleModel = new BattleModel();

			battleModel.CreateCache();

			var sally = SingletonObject<QuestSallyData>.Instance;

			List<HotokeData> partyData = sally.partyData;
			List<EquipData> equipmentData = sally.equipData;
			List<Brasatia.Protocol.DataFormat.QuestData.BattleMember> memberData = sally.playerData;

			// One entry per party slot, null slots included, so array index i matches the battle
			// member with slot_id i + 1.
			battleModel.members = new BattlerData[partyData.Count];

			for (int i = 0; i < battleModel.members.Length; i++)
			{
				if (partyData[i] == null)
				{
					battleModel.members[i] = null;
				}
				else if (!sally.isHotoke)
				{
					// Array index 0 matches slot_id 1; First throws if the response lacks a member
					// for an occupied slot.
					var target = memberData.First(a => a.slot_id == i + 1);
					battleModel.members[i] = BattlerData.GetBattleCharacterData(target);

					// The party entry is found by matching hotoke_id to the member's character_id,
					// not by the index i; its first equip slot holds a serial number, or a value
					// not above 0 when empty.
					int target_serial_id = partyData.Where(a => a != null).First(a => a.data.hotoke_id == target.character_id).data.equip_slot1;

					// Only a positive serial is looked up in the equipment list, giving the
					// equipped jintsu id and its awakened state (is_awakened == 1).
					if (target_serial_id > 0)
					{
						battleModel.members[i].jintsu_id    = equipmentData.First(a => a.data.serial_id == target_serial_id).data.equip_id;
						battleModel.members[i].IsAwakeEquip = equipmentData.First(a => a.data.serial_id == target_serial_id).data.is_awakened == 1;
					}
				}
				else
				{
					var target = memberData.First(a => a.slot_id == i + 1);
					battleModel.members[i] = BattlerData.GetBattleCharacterData(target);

					// In hotoke quests every member gets the jintsu fixed by the quest master,
					// never awakened; a hotoke_equip of 0 or less leaves the battler's own
					// jintsu_id.
					var questMaster = sally.charQuestData.GetMaster();
					if(questMaster.hotoke_equip > 0)
					{
						battleModel.members[i].jintsu_id = questMaster.hotoke_equip;
						battleModel.members[i].IsAwakeEquip = false;
					}
				}
			}

			battleModel.is_event = sally.isEvent;
			battleModel.is_hotoke = sally.isHotoke;
			battleModel.event_id = sally.isEvent ? sally.eventQuestData.GetMaster().event_id : 0;

			// Fills the ids, scenes, bgm and stage from the response matching the quest kind;
			// leader_slot_no is copied afterwards.
			battleModel = SetBattleModelInfo(battleModel, sally);
			battleModel.leader_slot_no = sally.leader_slotNo;

			return battleModel;
		}

		private static BattleModel SetBattleModelInfo(BattleModel model, QuestSallyData sally)
		{
			// Event takes precedence over hotoke here. In each branch stage_id comes from the
			// bg_id of the route that the server chose.
			if (sally.isEvent)
			{
				model.event_id = sally.eventQuestData.GetMaster().event_id;
				model.area_id = 0;
				model.grade = sally.eventQuestData.GetMaster().grade;
				model.quest_id = sally.eventQuestData.GetMaster().quest_id;
				model.route_id = (int)sally.responseEvent.common.route_id;
				// A positive guest id is turned into a hotoke id through the QuestGuest table, and
				// 0 means no guest; List.Find returns null when the guest is missing, and reading
				// hotoke_id then throws.
				model.guest_id = (int)sally.responseEvent.common.guest_id > 0 ? MasterDataManager.Data.QuestGuest.Find(a => a.guest_id == sally.responseEvent.common.guest_id).hotoke_id : 0;
				model.scenes = sally.responseEvent.common.scene;
				model.bgm_id = sally.eventQuestData.GetMaster().bgm_id;
				var route = MasterDataManager.Data.EventQuestRoute.First(a => a.event_id == sally.eventQuestData.GetMaster().event_id && a.quest_id == model.quest_id && a.route_id == model.route_id);
				model.stage_id = route.bg_id;
			}
			else if (sally.isHotoke)
			{
				// Hotoke quests have no area, grade or guest, so these are set to 0.
				model.hotoke_id = sally.charQuestData.GetMaster().hotoke_id;
				model.event_id = 0;
				model.area_id = 0;
				model.grade = 0;
				model.quest_id = sally.charQuestData.GetMaster().quest_id;
				model.route_id = (int)sally.responseHotoke.common.route_id;
				model.guest_id = 0;
				model.scenes = sally.responseHotoke.common.scene;
				model.bgm_id = sally.charQuestData.GetMaster().bgm_id;
				var route = MasterDataManager.Data.HotokeQuestRoute.First(a => a.hotoke_id == model.hotoke_id && a.quest_id == model.quest_id && a.route_id == model.route_id);
				model.stage_id = route.bg_id;
			}
			else
			{
				model.event_id = 0;
				model.area_id = sally.questData.GetMaster().area_id;
				model.grade = sally.questData.GetMaster().grade;
				model.quest_id = sally.questData.GetMaster().quest_id;
				model.route_id = (int)sally.response.common.route_id;
				model.guest_id = (int)sally.response.common.guest_id > 0 ? MasterDataManager.Data.QuestGuest.Find(a => a.guest_id == sally.response.common.guest_id).hotoke_id : 0;
				model.scenes = sally.response.common.scene;
				model.bgm_id = sally.questData.GetMaster().bgm_id;
				var route = MasterDataManager.Data.QuestRoute.First(a => a.area_id == model.area_id && a.quest_id == model.quest_id && a.route_id == (int)sally.response.common.route_id);
				model.stage_id = route.bg_id;
			}
			return model;
		}

		public IEnumerator SendForward()
		{

			// A nonzero tutorial progress swaps the server call for a bundled JSON file; for
			// progress 2 the asset name is "quest_foward_2".
			if (GameData.GetBattleTutorialProgress() != 0)
			{
				string name = "quest_foward_";
				name = name + GameData.GetBattleTutorialProgress().ToString();
				yield return AssetBundleManager.LoadAssetAsync<TextAsset>(AssetbundleID.TUTORIAL, name, res =>
				{
					// Only the common block of the canned forward response is kept, as in the
					// server callbacks.
					forwardData.Value = JsonUtility.FromJson<Brasatia.Protocol.Quest.Forward.ResponseQuestForward>(res.text).common;
					_isForward = true;
				});
			}
			else
			{
				SendForwardRequest();
			}

			// Waits one frame at a time until a callback, or the tutorial load above, sets the
			// flag.
			while (!_isForward)
			{
				yield return null;
			}
			_isForward = false;
			
		}


		private void SendForwardRequest()
		{
			// Normal quests are chosen only when both flags are false; if both are set, the hotoke
			// endpoint wins.
			if (is_event == false && is_hotoke == false)
			{
				Brasatia.Protocol.Quest.Forward.RequestQuestForward request = new Brasatia.Protocol.Quest.Forward.RequestQuestForward();
				Brasatia.Protocol.Quest.Forward.Protocol_QuestForward.Send(request, (UnityEngine.Events.UnityAction<CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.Quest.Forward.ResponseQuestForward>>)ReceiveQuestForwardRequest, true);
			}
			else if(is_hotoke == true)
			{
				Brasatia.Protocol.HotokeQuest.Forward.RequestHotokequestForward request = new Brasatia.Protocol.HotokeQuest.Forward.RequestHotokequestForward();
				Brasatia.Protocol.HotokeQuest.Forward.Protocol_HotokequestForward.Send(request, (UnityEngine.Events.UnityAction<CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.HotokeQuest.Forward.ResponseHotokequestForward>>)ReceiveHotokeQuestForwardRequest, true);
			}
			else
			{
				Brasatia.Protocol.Event.Forward.RequestEventForward request = new Brasatia.Protocol.Event.Forward.RequestEventForward();
				Brasatia.Protocol.Event.Forward.Protocol_EventForward.Send(request, (UnityEngine.Events.UnityAction<CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.Event.Forward.ResponseEventForward>>)ReceiveEventForwardRequest, true);
			}
		}

		public void ReceiveQuestForwardRequest(CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.Quest.Forward.ResponseQuestForward> res)
		{
			// Status 1 counts as success; any other status throws from inside the callback, and
			// the flag stays false.
			if (res.status == 1)
			{
				this.forwardData.Value = res.data.result.common;
				_isForward = true;
			}
			else
			{
				throw new UnityException("quest forward response status is error. status=" + res.status);
			}
		}

		public void ReceiveEventForwardRequest(CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.Event.Forward.ResponseEventForward> res)
		{
			if (res.status == 1)
			{
				this.forwardData.Value = res.data.result.common;
				_isForward = true;
			}
			else
			{
				throw new UnityException("event forward response status is error. status=" + res.status);
			}
		}

		public void ReceiveHotokeQuestForwardRequest(CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.HotokeQuest.Forward.ResponseHotokequestForward> res)
		{
			if (res.status == 1)
			{
				this.forwardData.Value = res.data.result.common;
				_isForward = true;
			}
			else
			{
				throw new UnityException("hotokequest forward response status is error. status=" + res.status);
			}
		}

		//戦闘コマンドを送る
		public IEnumerator SendBattle(BattleType action, int hotoke_id = 0, int target_slot = 0)
		{
            if (GameData.GetBattleTutorialProgress() != 0)
            {
                // The name combines the tutorial progress with the next turn number. With progress
                // 1 and a previous turn_num of 3 it becomes "tutorial_quest_battle_1_4"; before
                // any response it ends in "_1".
                string assetName = "tutorial_quest_battle_" + GameData.GetBattleTutorialProgress().ToString() + "_";
                assetName += (responseQuestBattle == null ? "1" : (responseQuestBattle.battle.turn_num + 1).ToString());

                yield return AssetBundleManager.LoadAssetAsync<TextAsset>(AssetbundleID.TUTORIAL, assetName, res =>
                {
                    this.responseQuestBattle = JsonUtility.FromJson<Brasatia.Protocol.Quest.Battle.ResponseQuestBattle>(res.text).common;
                    _isBattle = true;
                });
            }
            else
            {
                // The action, hotoke_id and target_slot arguments are used only on this path; the
                // tutorial path ignores them.
                SendBattleRequest(action, hotoke_id, target_slot);
            }



            // The flag is cleared only after the wait, so a flag left true by an earlier callback
            // would let this loop end at once.
            while (!_isBattle)
            {
                yield return null;
            }

            _isBattle = false;
        }


        /// <summary>
        /// Every variant sends the same three fields; the protocol is picked with the same flag
        /// precedence as SendForwardRequest.
        /// </summary>
        private void SendBattleRequest(BattleType action, int hotoke_id = 0, int target_slot = 0)
        {
            if (is_event == false && is_hotoke == false)
            {
                Brasatia.Protocol.Quest.Battle.RequestQuestBattle request = new Brasatia.Protocol.Quest.Battle.RequestQuestBattle();
                request.action = (int)action;
                request.hotoke_id = hotoke_id;
                request.target_slot = target_slot;
                Brasatia.Protocol.Quest.Battle.Protocol_QuestBattle.Send(request, (UnityEngine.Events.UnityAction<CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.Quest.Battle.ResponseQuestBattle>>)ReceiveQuestBattleRequest, true);
            }
            else if (is_hotoke == true)
            {
                Brasatia.Protocol.HotokeQuest.Battle.RequestHotokequestBattle request = new Brasatia.Protocol.HotokeQuest.Battle.RequestHotokequestBattle();
                request.action = (int)action;
                request.hotoke_id = hotoke_id;
                request.target_slot = target_slot;
                Brasatia.Protocol.HotokeQuest.Battle.Protocol_HotokequestBattle.Send(request, (UnityEngine.Events.UnityAction<CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.HotokeQuest.Battle.ResponseHotokequestBattle>>)ReceiveHotokeQuestRequest, true);
            }
            else
            {
                Brasatia.Protocol.Event.Battle.RequestEventBattle request = new Brasatia.Protocol.Event.Battle.RequestEventBattle();
                request.action = (int)action;
                request.hotoke_id = hotoke_id;
                request.target_slot = target_slot;
                Brasatia.Protocol.Event.Battle.Protocol_EventBattle.Send(request, (UnityEngine.Events.UnityAction<CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.Event.Battle.ResponseEventBattle>>)ReceiveEventQuestRequest, true);
            }
		}


		public void ReceiveQuestBattleRequest(CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.Quest.Battle.ResponseQuestBattle> res)
		{
			if (res.status == 1)
			{
				this.responseQuestBattle = res.data.result.common;
				_isBattle = true;
			}
			else
			{
				throw new UnityException("quest battle response status is error. status=" + res.status);
			}
		}

		public void ReceiveEventQuestRequest(CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.Event.Battle.ResponseEventBattle> res)
		{
			if (res.status == 1)
			{
				// Event and hotoke battle responses are stored in the same responseQuestBattle
				// field as normal quests.
				this.responseQuestBattle = res.data.result.common;
				_isBattle = true;
			}
			else
			{
				throw new UnityException("event battle response status is error. status=" + res.status);
			}
		}

		public void ReceiveHotokeQuestRequest(CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.HotokeQuest.Battle.ResponseHotokequestBattle> res)
		{
			if (res.status == 1)
			{
				this.responseQuestBattle = res.data.result.common;
				_isBattle = true;
			}
			else
			{
				throw new UnityException("hotokequest battle response status is error. status=" + res.status);
			}
		}

		//討伐完了して結果を送信
		public IEnumerator SendResult()
		{
			// Cleared before sending, so a flag left over from an earlier response cannot end the
			// wait early.
			_isResult = false;

			// No tutorial branch here: the finish request always goes to the server.
			SendBattleResultRequest();

			while (!this._isResult)
			{
				yield return null;
			}
			_isResult = false;
		}

		private void SendBattleResultRequest()
		{
			if (is_event == false && is_hotoke == false)
			{
				Brasatia.Protocol.Quest.Finish.RequestQuestFinish request = new Brasatia.Protocol.Quest.Finish.RequestQuestFinish();
				Brasatia.Protocol.Quest.Finish.Protocol_QuestFinish.Send(request, (UnityEngine.Events.UnityAction<CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.Quest.Finish.ResponseQuestFinish>>)ReceiveQuestFinish, true);
			}
			else if (is_hotoke == true)
			{
				Brasatia.Protocol.HotokeQuest.Finish.RequestHotokequestFinish request = new Brasatia.Protocol.HotokeQuest.Finish.RequestHotokequestFinish();
				Brasatia.Protocol.HotokeQuest.Finish.Protocol_HotokequestFinish.Send(request, (UnityEngine.Events.UnityAction<CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.HotokeQuest.Finish.ResponseHotokequestFinish>>)ReceiveHotokeQuestFinish, true);
			}
			else
			{
				Brasatia.Protocol.Event.Finish.RequestEventFinish request = new Brasatia.Protocol.Event.Finish.RequestEventFinish();
				Brasatia.Protocol.Event.Finish.Protocol_EventFinish.Send(request, (UnityEngine.Events.UnityAction<CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.Event.Finish.ResponseEventFinish>>)ReceiveEventFinish, true);
			}
		}

		private void ReceiveQuestFinish(CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.Quest.Finish.ResponseQuestFinish> res)
		{
			if (res.status == 1)
			{
				this.responseQuestFinish = res.data.result.common;
				_isResult = true;
			}
			else
			{
				throw new UnityException("quest finish response status is error. status=" + res.status);
			}
		}

		private void ReceiveEventFinish(CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.Event.Finish.ResponseEventFinish> res)
		{
			if (res.status == 1)
			{
				this.responseQuestFinish = res.data.result.common;
				// Event finishes also carry point events, which only this callback stores.
				this.pointFinishEvents = res.data.result.events;
				_isResult = true;
			}
			else
			{
				throw new UnityException("event finish response status is error. status=" + res.status);
			}
		}

		private void ReceiveHotokeQuestFinish(CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.HotokeQuest.Finish.ResponseHotokequestFinish> res)
		{
			if (res.status == 1)
			{
				this.responseQuestFinish = res.data.result.common;
				_isResult = true;
			}
			else
			{
				throw new UnityException("hotokequest finish response status is error. status=" + res.status);
			}
		}

		public int GetRecoverTargetIndex()
		{
			//回復対象決める（HP最小のやつ）
			var minHp = this.members.Where(a => a != null && a.hp.Value > 0).Min(a => a.hp.Value);
            // Returns the slot_no of the first member with that HP, not its array index; dead
            // members cannot match because minHp is above 0.
            var index = this.members.Where(a => a != null).First(a => a.hp.Value == minHp).slot_no;
			return index;
		}

		/// <summary>
		/// The elements form a cycle: an Earth attack is Weak against Water, Water against Fire,
		/// Fire against Wind and Wind against Earth. The reverse pair gives Regist, so Fire on
		/// Water is Regist, while Fire on Earth and same-element pairs fall through to Normal.
		/// </summary>
		public DamageAffinity GetDamageAffinity(ElementType attackerElement, ElementType targetElement)
		{
			switch (attackerElement)
			{
				case ElementType.Earth:
					if (targetElement == ElementType.Water) return DamageAffinity.Weak;
					if (targetElement == ElementType.Wind) return DamageAffinity.Regist;
					break;

				case ElementType.Water:
					if (targetElement == ElementType.Fire) return DamageAffinity.Weak;
					if (targetElement == ElementType.Earth) return DamageAffinity.Regist;
					break;

				case ElementType.Fire:
					if (targetElement == ElementType.Wind) return DamageAffinity.Weak;
					if (targetElement == ElementType.Water) return DamageAffinity.Regist;
					break;

				case ElementType.Wind:
					if (targetElement == ElementType.Earth) return DamageAffinity.Weak;
					if (targetElement == ElementType.Fire) return DamageAffinity.Regist;
					break;

				default:
					break;
			}

			return DamageAffinity.Normal;
		}

		public enum AreaType
		{
			NONE = 0,
			ITEM,
			ENEMY,
			MEDIUM_BOSS,
			LAST_BOSS,
		}

		public enum HitResult
		{
			MISS = 0,
			HIT,
			CRITICAL,
		}

		public enum ActionType
		{
			/// <summary>
			/// Explicit values starting at 1, like EffectType below.
			/// </summary>
			NORMAL_ATTACK = 0x01,
			COLLABO_ATTACK = 0x02,
			JINTSU = 0x03,
			GUEST_ATTACK = 0x04,
            CONTINUED_DAMAGE = 0x05,
		}

		public enum EffectType
		{
			ATTACK = 0x01,
			RECOVERY = 0x02,
			BUFF_ATTACK = 0x03,
			BUFF_DEFENCE = 0x04,
			DEBUFF_ATTACK = 0x05,
			DEBUFF_DEFENCE = 0x06,
            CONTINUED_DAMAGE = 0x07,
		}
        
        /// <summary>
        /// A plain struct, so copies are independent; is_enemy is an int, not a bool.
        /// </summary>
        public struct ContinuedDamageParam
        {
            public int is_enemy;
            public int target_slot;
            public int value;
        }



		/// <summary>
		/// Rebuilds the model from responseQuestResume, which must be set first. The party always
		/// has six slots, and the quest ids and flags are derived from the resume data instead of
		/// the sortie singleton.
		/// </summary>
		public void CreateResumeData()
		{
			var players = responseQuestResume.common.battle.member.player;

			members = new BattlerData[6];
			for (int i = 0; i < members.Length; i++)
			{
				// already dead, not create battler data.
				if (players.Where(a => a.slot_id == i + 1).Count() <= 0)
				{
					members[i] = null;
				}
				else
				{
					// Array index i again matches slot_id i + 1.
					members[i] = BattlerData.GetBattleCharacterData(players.Where(a => a.slot_id == i + 1).First());

					// A hotoke_id of 0 means the party's own equipment applies, read from the
					// player data in the GameData singleton.
					if (responseQuestResume.common.hotoke_id == 0)
					{
						int equip_serial = CalbeTia.Object.SingletonObject<GameData>.Instance.hotoke.First(a => a.hotoke_id == members[i].char_id).equip_slot1;
						if (equip_serial > 0)
						{
							// FirstOrDefault is followed by a member access, so an equipped serial
							// that is missing from the equip list throws NullReferenceException.
							members[i].jintsu_id = CalbeTia.Object.SingletonObject<GameData>.Instance.equip.FirstOrDefault(a => a.serial_id == equip_serial).equip_id;
							members[i].IsAwakeEquip = CalbeTia.Object.SingletonObject<GameData>.Instance.equip.FirstOrDefault(a => a.serial_id == equip_serial).is_awakened == 1;
						}
					}
					else
					{
						// In hotoke quests the quest master fixes the jintsu; IsAwakeEquip is not
						// set on this path.
						int jintsu_id = MasterDataManager.Data.HotokeQuest.Find(each => each.hotoke_id == responseQuestResume.common.hotoke_id && each.quest_id == responseQuestResume.common.quest_id).hotoke_equip;
						members[i].jintsu_id = jintsu_id;
					}
				}
			}

			// Checks the event id before the hotoke id, so a response with both positive is
			// handled as an event quest.
			if (responseQuestResume.common.event_id > 0)
			{
				//イベントクエ
				var eventQuest = MasterDataManager.Data.EventQuest.First(a => a.event_id == responseQuestResume.common.event_id && a.grade == responseQuestResume.common.grade && a.quest_id == responseQuestResume.common.quest_id);
				bgm_id = eventQuest.bgm_id;
				guest_id = eventQuest.guest_id != 0 ? MasterDataManager.Data.QuestGuest.First(a => a.guest_id == eventQuest.guest_id).hotoke_id : 0;
				var route = MasterDataManager.Data.EventQuestRoute.First(a => a.event_id == responseQuestResume.common.event_id && a.quest_id == responseQuestResume.common.quest_id && a.route_id == responseQuestResume.common.route_id);
				stage_id = route.bg_id;
			}
			else if (responseQuestResume.common.hotoke_id > 0)
			{
				//名主クエ
				var questCommon = responseQuestResume.common;
				var hotokeQuest = MasterDataManager.Data.HotokeQuest.First(a => a.hotoke_id == questCommon.hotoke_id && a.quest_id == questCommon.quest_id);
				bgm_id = hotokeQuest.bgm_id;
				guest_id = 0;
				var route = MasterDataManager.Data.HotokeQuestRoute.First(a => a.hotoke_id == questCommon.hotoke_id && a.quest_id == questCommon.quest_id && a.route_id == questCommon.route_id);
				stage_id = route.bg_id;
			}
			else
			{
				//クエスト本編
				var quest = MasterDataManager.Data.Quest.First(a => a.area_id == responseQuestResume.common.area_id && a.grade == responseQuestResume.common.grade && a.quest_id == responseQuestResume.common.quest_id);
				bgm_id = quest.bgm_id;
				guest_id = quest.guest_id != 0 ? MasterDataManager.Data.QuestGuest.First(a => a.guest_id == quest.guest_id).hotoke_id : 0;
				var route = MasterDataManager.Data.QuestRoute.First(a => a.area_id == quest.area_id && a.quest_id == quest.quest_id && a.route_id == responseQuestResume.common.route_id);
				stage_id = route.bg_id;
			}

			// The identifiers and flags are copied only after the master lookups, which read the
			// resume data directly.
			leader_slot_no = (int)responseQuestResume.common.party.leader_slot;
			event_id = (int)responseQuestResume.common.event_id;
			hotoke_id = (int)responseQuestResume.common.hotoke_id;
			area_id = (int)responseQuestResume.common.area_id;
			grade = (int)responseQuestResume.common.grade;
			quest_id = (int)responseQuestResume.common.quest_id;
			route_id = (int)responseQuestResume.common.route_id;
			// The flags are derived from positive ids, matching the branch chosen above.
			is_event = responseQuestResume.common.event_id > 0;
			is_hotoke = responseQuestResume.common.hotoke_id > 0;
			// Set last; assigning a different value notifies currentSquareId subscribers, which by
			// then can read the fully rebuilt model.
			currentSquareId.Value = (int)responseQuestResume.common.square_id;
		}

    }
}
