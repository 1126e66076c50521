/*
 * Moves and animates one garden object, whether a character, a floor or wall furniture piece or a
 * linden object, on an isometric grid, turning grid cells into local positions and a depth z. Each
 * frame, Update first runs down a tap or animation wait and then an action wait; after that it
 * steps an action state machine for wandering, duty or bath recovery and advances the current
 * path. A path is a MoveData of grid points, per-segment speeds and facings. SetMoveData picks a
 * path, StartMove places the object on its first point, and ProgressPawnMove with OnMoveArrive
 * walks it one segment at a time until OnMoveComplete moves the action state on. Taps come from
 * UniRx streams built on UpdateAsObservable, and a linden object runs a coroutine that marks its
 * harvest ready after five minutes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UniRx;
using UniRx.Triggers;
using Brasatia.Common.Master;
using CalbeTia;
using CalbeTia.Sound;
using Spine;
using Spine.Unity;
using System.Linq;


namespace Brasatia.Garden
{
	/// <summary>
	/// One instance drives one garden object; currentObjectType decides which branches of
	/// SetDirection, SetPosition, GetWorldPositionByIso and CalcPositionZ apply, and
	/// currentPawnActionType with currentActionStateType and currentMoveState make up the state
	/// machine that Update advances.
	/// </summary>
	public class GardenObjectController : MonoBehaviour
	{
		/// <summary>
		/// Tap streams cast their rays through this camera from the pointer's screen position, so
		/// it must be assigned before SetLindenTapReaction or SetDutyTapReaction produces any
		/// events.
		/// </summary>
		public Camera camera;

		/// <summary>
		/// Linden behaviour in this class is keyed on IsLindenObj, which needs FURNITURE plus a
		/// LINDEN furniture category; the LINDEN value here matches no case in
		/// GetWorldPositionByIso or CalcPositionZ.
		/// </summary>
		public enum ObjectType
		{
			PAWN,
			FURNITURE,
			LINDEN
		}
		/// <summary>
		/// Chooses between floor placement with skin swaps for PAWN and floor or wall placement
		/// with sprite swaps for FURNITURE.
		/// </summary>
		public ObjectType currentObjectType = ObjectType.PAWN;

		/// <summary>
		/// Null until SetNextMovePos or SetMoveData assigns a path; StartMove and OnMoveProgress
		/// index it directly, and the AUTO move type does nothing while it is null.
		/// </summary>
		private MoveData currentMoveData = null;
		/// <summary>
		/// Set true by a linden tap and back to false when the linden skeleton is reset after the
		/// tap animation's wait ends.
		/// </summary>
		private bool operated
		{
			get; set;
		} = false;

		private readonly int lindenFruitTime = 300;

		/// <summary>
		/// Parallel arrays indexed by moveIndex: posXList and posYList are grid points,
		/// moveSpeedList[i] is the local-units-per-second speed of the segment from point i to i+1,
		/// and directionList[i] is cast to FacingDirection for that segment, with -1 keeping the
		/// current facing. directionList may be null or empty, but moveSpeedList needs an entry for
		/// every segment start.
		/// </summary>
		public class MoveData
		{
			public int[] posXList;
			public int[] posYList;
			public float[] moveSpeedList;
			public int[] directionList;
		}

		public class BaloonMessageData
		{
			public int hotokeId;
			public bool isSpecial;
			public string text;
		}

		/// <summary>
		/// Moved to just in front of the character when a bath stay begins and stopped while the
		/// return path plays.
		/// </summary>
		public WaterfallShower shower;

		/// <summary>
		/// Marks whether the current duty path is the return leg; OnMoveComplete flips it at the
		/// end of each leg, and StartMove only hides the object for the outbound leg.
		/// </summary>
		[System.ObsoleteAttribute("PawnActionStateTypeとの二重管理になっているようなので統合整理したい")]
		private bool isDutyReturnMove = false;
		/// <summary>
		/// Outbound duty legs choose this, and the return legs derive from it, so it must survive
		/// between the two legs; see SetDutyAnimationPattern.
		/// </summary>
		public int dutyAnimationPattern = 0;

		/// <summary>
		/// Both waits are loaded into actionWaitCounter, which drops 0.1 per frame rather than per
		/// second, so 60 lasts 600 frames and 90 lasts 900 frames.
		/// </summary>
		private float dutyMoveWaitCount = 60.0f;
		/// <summary>
		/// Used with waitIntervalCount as the hidden wait before an outbound duty leg starts.
		/// </summary>
		private float dutyMoveResetWaitCount = 90.0f;

		/// <summary>
		/// An extra delay added once to the next outbound duty wait; StartMove resets it to zero
		/// after using it.
		/// </summary>
		public float waitIntervalCount = 0.0f;

		/// <summary>
		/// Balloon timers run in seconds: after each idle or bath line the next one is scheduled 30
		/// plus a random 0 to 30, so 30 to 60 seconds later.
		/// </summary>
		public const float BALOON_SHOW_INTERVAL = 30.0f;
		public const float BALOON_RANDOM_COUNT_MIN = 0.0f;
		public const float BALOON_RANDOM_COUNT_MAX = 30.0f;
		/// <summary>
		/// Counted down in seconds by Update only while a balloon object is assigned;
		/// TryPlayIdleAction fires once it is at or below 0.1.
		/// </summary>
		public float messageWaitcount = 60.0f;
		public GameObject messageBaloonObj;
		public GameObject lindenCounterObj;

		public GameObject gridAnchor;

		/// <summary>
		/// Fourteen preset paths, an outbound and a return for each of three duties and four baths,
		/// rebuilt by initMoveData on every SetMoveData call.
		/// </summary>
		private MoveData moveDataDutyCooking = null;
		private MoveData moveDataDutyCookingReturn = null;
		private MoveData moveDataDutyClean = null;
		private MoveData moveDataDutyCleanReturn = null;
		private MoveData moveDataDutyFarm = null;
		private MoveData moveDataDutyFarmReturn = null;
		private MoveData moveDataBath1 = null;
		private MoveData moveDataBathReturn1 = null;
		private MoveData moveDataBath2 = null;
		private MoveData moveDataBathReturn2 = null;
		private MoveData moveDataBath3 = null;
		private MoveData moveDataBathReturn3 = null;
		private MoveData moveDataBath4 = null;
		private MoveData moveDataBathReturn4 = null;

		/// <summary>
		/// Index of the point where the current segment starts; the segment runs to point
		/// moveIndex+1. OnMoveProgress and CalcPositionZ also key animation switches and depth
		/// offsets on it.
		/// </summary>
		private int moveIndex = 0;

		/// <summary>
		/// Segment endpoints in local space, already lowered by 0.24 in y and carrying the depth
		/// from CalcPositionZ; ProgressPawnMove compares the object's position to moveFinishPos to
		/// detect arrival.
		/// </summary>
		private Vector3 moveStartPos = new Vector3(0, 0, 0);
		private Vector3 moveFinishPos = new Vector3(0, 0, 0);

		/// <summary>
		/// NO_MOVE makes ProgressPawnMove idle, MOVE_END makes it call OnMoveComplete, and any
		/// other state moves the object toward moveFinishPos.
		/// </summary>
		public PawnMoveType currentMoveType = PawnMoveType.NO_MOVE;
		public PawnMoveStateType currentMoveState = PawnMoveStateType.NO_MOVE;
		/// <summary>
		/// SetPosition only schedules the first wander for a character when this is true.
		/// </summary>
		public bool isMovable = false;

		/// <summary>
		/// The wait range is in actionWaitCounter units, so 0.1 to 5.0 becomes 1 to 50 frames of
		/// waiting.
		/// </summary>
		private float randomWaitMin = 0.1f;
		private float randomWaitMax = 5.0f;
		/// <summary>
		/// Speed given to both entries of the two-point wandering paths built by SetNextMovePos.
		/// </summary>
		private float randomMoveSpeed = 1.0f;
		/// <summary>
		/// Frame-counted: Update subtracts 0.1 on each frame that has no animation wait, and calls
		/// ProgressPawnAction only once it is at or below zero.
		/// </summary>
		public float actionWaitCounter = 0.0f;
		/// <summary>
		/// Counted in seconds; while it is positive Update skips both action and move progression,
		/// which freezes a character in place during taps, idle talk and pinch animations.
		/// </summary>
		public float animationWaitCounter = 0.0f;

		/// <summary>
		/// One-shot callback that Update runs once animationWaitCounter crosses zero, after the
		/// default skeleton is restored, and then clears.
		/// </summary>
		private System.Action nextAnimation;

		/// <summary>
		/// Set once a pinch idle loop is playing so that repeated StartPinchMove calls do not
		/// restart it; FinishPinchMove clears it.
		/// </summary>
		public bool isAnimationRestricted = false;

		/// <summary>
		/// Set while the pointer is held after pressing on this object; the release stream treats a
		/// set flag as a completed tap.
		/// </summary>
		public bool isTap = false;

		/// <summary>
		/// Grid cell of the object, or of the start of the current wandering hop.
		/// </summary>
		public int currentPosX = 0;
		public int currentPosY = 0;
		/// <summary>
		/// Initial layout cell and facing copied from the layout data in SetFurnitureData.
		/// </summary>
		public int resetPosX = 0;
		public int resetPosY = 0;
		public FacingDirection resetDirection;
		public FacingDirection facingDirection;
		/// <summary>
		/// Target cell of the current wandering hop; SetMoveData compares it with currentPosX and
		/// currentPosY to choose the walking facing.
		/// </summary>
		public int afterPosX = 0;
		public int afterPosY = 0;

		/// <summary>
		/// Bath slot 1 to 4, set by IN_BATH_n and used to pick the matching OUT_BATH_n path when
		/// the stay ends.
		/// </summary>
		public int recoveryIndex = 0;
		/// <summary>
		/// The bath stay wait is recoveryTime plus recoveryRandTime in actionWaitCounter units;
		/// recoveryRandTime alone is also the hidden wait before a bath path starts.
		/// </summary>
		private float recoveryTime = 60.0f;
		public float recoveryRandTime = 0.0f;

		/// <summary>
		/// Selects which handler ProgressPawnAction runs and which branches of OnMoveProgress,
		/// OnMoveComplete and CalcPositionZ apply.
		/// </summary>
		public PawnActionType currentPawnActionType = PawnActionType.WANDERING;
		public PawnActionStateType currentActionStateType = PawnActionStateType.INIT_WAIT;
		/// <summary>
		/// Animation to resume after a character tap; ProgressPawnMove restores it as a loop on the
		/// next moving frame and then clears it, and it stays pending while the character is not
		/// moving.
		/// </summary>
		public string backupAnimationName = string.Empty;

		/// <summary>
		/// Master record of the placed furniture; its category makes IsLindenObj true and its
		/// asymmetry flag makes SetDirection swap sprites.
		/// </summary>
		public FurnitureMaster currentFurnitureData = null;
		/// <summary>
		/// Wall furniture is placed with CalcWallPosition at z 0 and faces by the side of the wall
		/// it is on.
		/// </summary>
		public bool isWallFurniture = false;
		public string serialTag = string.Empty;
		public bool isNewSettingFurniture = false;

		/// <summary>
		/// Not serialized, so it is only set through SetHotokeData; serif lookup and voice ids are
		/// keyed on it.
		/// </summary>
		[System.NonSerialized]
		public int hotokeId;

		/// <summary>
		/// RIGHT counts as reversed: SetDirection turns the object -180 degrees about y and
		/// character skins use the left suffix.
		/// </summary>
		public bool IsReversed
		{
			get
			{
				return this.facingDirection == FacingDirection.RIGHT;
			}
		}

		/// <summary>
		/// True only for furniture whose master data is in the LINDEN category; OnTap and Update
		/// use it to route taps and skeleton resets to the linden code.
		/// </summary>
		public bool IsLindenObj
		{
			get
			{
				return this.currentObjectType == ObjectType.FURNITURE &&
						this.currentFurnitureData != null &&
						this.currentFurnitureData.category1 == FurnitureCategory1.LINDEN;
			}
		}

		/// <summary>
		/// Marks a ready harvest: the next linden tap or release invokes OnClickLindenObject,
		/// clears this and restarts the five-minute timer.
		/// </summary>
		public bool isGetLinden = false;

		private const int LINDEN_GET_MINUTE = 5;

		/// <summary>
		/// Any positive animation wait counts, so a zero-length animation leaves no wait.
		/// </summary>
		private bool HasAnimationWait { get{ return animationWaitCounter > 0.0f; } }

		/// <summary>
		/// Parses startAt with DateTime.Parse, which throws FormatException for unparsable text,
		/// then compares start plus five minutes with the local clock: if that time has passed the
		/// linden goes straight to its ready 03_stay animation, otherwise the coroutine timer
		/// starts. For example, a start three minutes back leaves two minutes for UpdateLindenTime
		/// to wait.
		/// </summary>
		public void SetLindenData(string startAt)
		{
			var startTime = System.DateTime.Parse(startAt);

			var currentTime = System.DateTime.Now;
			var setTime = startTime.AddMinutes(5);
			// Stored on both branches so that a later timer or tap balloon measures elapsed time
			// from the harvest start.
			lindenGetTime = startTime;
			if(setTime <= currentTime) {
				isGetLinden = true;
				var skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
				Linden.SetLindenAnimation(skeletonAnimation, "03_stay");
			}
			else {
				SetLindenTimer();
			}
		}

		/// <summary>
		/// With null layout data only the master record and a LEFT facing are set, and positions
		/// keep their current values.
		/// </summary>
		public void SetFurnitureData(GardenController.LayoutData setLayoutData, FurnitureMaster masterData)
		{
			this.currentFurnitureData = masterData;

			if(setLayoutData != null)
			{
				this.currentPosX = setLayoutData.position1;
				this.currentPosY = setLayoutData.position2;
				this.resetPosX = this.currentPosX;
				this.resetPosY = this.currentPosY;
				this.facingDirection = setLayoutData.facingDirection;
				this.resetDirection = this.facingDirection;
			}
			else
			{
				this.facingDirection = FacingDirection.LEFT;
			}
		}

		public void SetHotokeData(HotokeMaster master)
		{
			this.hotokeId = master.hotoke_id;
		}


		/// <summary>
		/// 吹き出しと音声の再生処理を行います。
		/// </summary>
		public void PlaySerif(int hotokeId, VoiceId voiceId, bool playVoice = true)
		{
			// The special idle line is skipped here because PlaySpecialAnimation shows its balloon
			// and plays its voice from the skeleton callback, with the balloon timed to the clip
			// length. For other lines the balloon always shows for 4 seconds, but the voice plays
			// only when requested, after the LINDEN tutorial flag is cleared and while no garden
			// popup is shown.
			if (voiceId != VoiceId.ID_04301_GARDEN_IDLE_SPECIAL) {
				var messageBaloonController = this.messageBaloonObj.GetComponent<PawnMessageController>();
				messageBaloonController.showBaloon(GetSerif(hotokeId, voiceId), 4.0f);

				var isViewPopup = FindObjectOfType<GardenController>().viewPopup;
				if (playVoice && GameData.CheckClearTutorialFlag(Consts.TutorialProgress.LINDEN) && !isViewPopup) {
					SoundManager.Play(SoundConfigure.GetCommonVoiceId(hotokeId, voiceId));
				}
			}
		}

		/// <summary>
		/// Takes the first serif whose hotoke id and voice id both match; LINQ First throws
		/// InvalidOperationException when there is none.
		/// </summary>
		public string GetSerif(int hotokeId, VoiceId voiceId) {
			var serifData = MasterDataManager.Data.Serif.Where(each => each.hotoke_id == hotokeId).Where(each => each.voice_id == (int)voiceId).First();
			return serifData.serif;
		}

		/// <summary>
		/// Staggers the first balloon to 10 to 40 seconds after start so that objects created
		/// together do not all talk at once.
		/// </summary>
		void Start()
		{
			this.messageWaitcount = 10.0f + UnityEngine.Random.Range(BALOON_RANDOM_COUNT_MIN, BALOON_RANDOM_COUNT_MAX);
			if(this.currentObjectType == ObjectType.LINDEN)
			{
				
			}
		}

		/// <summary>
		/// Order matters: an animation wait pauses everything else, and on the frame it runs out
		/// the default skeleton is restored before nextAnimation runs, so the callback's animation
		/// is not overwritten. Without a wait, the action state only advances once
		/// actionWaitCounter is used up, but the path keeps moving on every frame, including during
		/// an action wait.
		/// </summary>
		void Update()
		{
			// 吹き出し表示
			if (this.messageBaloonObj != null && this.messageWaitcount > 0.0f) {
				this.messageWaitcount -= Time.deltaTime;
			}
			// タップアクションアニメーションウエイトカウント
			if (this.HasAnimationWait)
			{
				// Once this subtraction takes the counter to zero or below, HasAnimationWait turns
				// false and the reset below runs in this same frame, exactly once.
				this.animationWaitCounter -= Time.deltaTime;
				if (!HasAnimationWait) {
					if (this.currentObjectType == ObjectType.PAWN) {
						SetCommonSkeletonData();
					} else if (IsLindenObj) {
						SetCommonLindenSkeletonData();
					}
					if (nextAnimation != null) {
						nextAnimation();
						nextAnimation = null;
					}
				}
			}
			else
			{
				// ウエイトカウント(動く前の待ち、動いた後の待ち)
				if (this.actionWaitCounter > 0.0f)
				{
					// A fixed step per frame, not deltaTime, so a wait of 5.0 lasts 50 frames at
					// any frame rate.
					this.actionWaitCounter -= 0.1f;
				}
				else
				{
					this.ProgressPawnAction();
				}
				this.ProgressPawnMove();
			}
		}

		/// <summary>
		/// These are sequential ifs, so a handler that changes currentPawnActionType could let a
		/// later check run in the same frame; the bath handler is last, so its switch to
		/// RECOVERY_FINISH is not handled again until the next frame.
		/// </summary>
		private void ProgressPawnAction()
		{
			if(this.currentPawnActionType == PawnActionType.WANDERING)
			{
				this.ProgressWanderingAction();
			}
			if(this.currentPawnActionType == PawnActionType.DUTY)
			{
				this.ProgressDutyAction();
			}
			if(this.currentPawnActionType == PawnActionType.RECOVERY)
			{
				this.ProgressBathAction();
			}
		}

		/// <summary>
		/// MOVE_END is checked before movement, so OnMoveComplete runs on the frame after
		/// OnMoveArrive finds no further segment.
		/// </summary>
		private void ProgressPawnMove()
		{
			if(this.currentMoveState != PawnMoveStateType.NO_MOVE)
			{
				if(this.currentMoveState == PawnMoveStateType.MOVE_END)
				{
					this.OnMoveComplete();
				}
				else
				{
					// Puts back the animation saved by a tap now that the character is moving
					// again, looping because walk cycles repeat.
					if(this.backupAnimationName.Length >= 1)
					{
						var skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
						skeletonAnimation.loop = true;
						skeletonAnimation.AnimationName = this.backupAnimationName;
						this.backupAnimationName = string.Empty;
					}

					// Arrival is taken within 0.01 local units because MoveTowards lands exactly
					// on the target, and OnMoveArrive snaps to the next start point anyway.
					if(Vector3.Distance(this.gameObject.transform.localPosition, this.moveFinishPos) > 0.01f)
					{
						this.OnMoveProgress();
					}
					else
					{
						this.OnMoveArrive();
					}
				}
			}
		}

		/// <summary>
		/// WAIT_BEFORE_MOVE starts the two-point hop set up earlier by SetNextMovePos through the
		/// AUTO move type, and WAIT_AFTER_MOVE tries one idle talk and then parks the character in
		/// ACTION_FINISH, which this method does not leave.
		/// </summary>
		private void ProgressWanderingAction()
		{
			if(this.currentActionStateType == PawnActionStateType.WAIT_BEFORE_MOVE)
			{
				this.currentActionStateType = PawnActionStateType.MOVE;
				this.SetMoveData(PawnMoveType.AUTO);
			}
			else if(this.currentActionStateType == PawnActionStateType.WAIT_AFTER_MOVE)
			{
				this.TryPlayIdleAction();
				this.currentActionStateType = PawnActionStateType.ACTION_FINISH;
			}
		}

		/// <summary>
		/// Reinitializes the skeleton through Pawn.Initialize with a callback; when that callback
		/// runs it plays the special voice, under the same tutorial and popup checks as PlaySerif,
		/// and shows the balloon for the clip length plus 1.5 seconds, so a 2.5-second clip gives a
		/// 4-second balloon. The object turns LEFT only when Initialize reports success.
		/// </summary>
		private void PlaySpecialAnimation() {
			var skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
			skeletonAnimation.loop = false;
			System.Action action = () => {
				bool isViewPopup = GameObject.FindObjectOfType<GardenController>().viewPopup;
				if (GameData.CheckClearTutorialFlag(Consts.TutorialProgress.LINDEN) && !isViewPopup) {
					SoundManager.Play(SoundConfigure.GetCommonVoiceId(this.hotokeId, VoiceId.ID_04301_GARDEN_IDLE_SPECIAL));
				}
				var voiceName = SoundConfigure.GetCommonVoiceName(this.hotokeId, VoiceId.ID_04301_GARDEN_IDLE_SPECIAL);
				var setVoiceClip = AssetBundleManager.LoadAsset<AudioClip>(AssetbundleID.CHARACTER_SOUNDS(this.hotokeId), voiceName);
				var baloonTime = setVoiceClip.length + 1.5f;
				var controller = this.messageBaloonObj.GetComponent<PawnMessageController>();
				controller.showBaloon(GetSerif(this.hotokeId, VoiceId.ID_04301_GARDEN_IDLE_SPECIAL), baloonTime);
			};
			var result = Pawn.Initialize(skeletonAnimation, this.hotokeId, true, action, "Default");

			if(result) {
				this.SetDirection(FacingDirection.LEFT);
			}
		}

		/// <summary>
		/// Range(0, 100) on ints returns 0 to 99, so values 0 to 29 give a 30 percent chance of the
		/// special action, and holding the primary mouse button forces it. Both paths reset the
		/// balloon timer to 30 to 60 seconds and set animationWaitCounter to the length of the
		/// animation now playing, so Update freezes the character until it ends and then restores
		/// its default skeleton. Returns false without any change while the timer is above 0.1.
		/// </summary>
		private bool TryPlayIdleAction()
		{			
			if(this.messageWaitcount <= 0.1)
			{
				bool isSpecialAction = UnityEngine.Random.Range(0, 100) < 30;
				if(Input.GetMouseButton(0)){
					isSpecialAction = true;
				}
				this.messageWaitcount = BALOON_SHOW_INTERVAL + UnityEngine.Random.Range(BALOON_RANDOM_COUNT_MIN, BALOON_RANDOM_COUNT_MAX);
				var controller = this.messageBaloonObj.GetComponent<PawnMessageController>();
				if(isSpecialAction) { //スペシャルアクション
					this.PlaySerif(this.hotokeId, VoiceId.ID_04301_GARDEN_IDLE_SPECIAL);
					PlaySpecialAnimation();
				}
				else { //通常アクション
					this.PlaySerif(this.hotokeId, VoiceId.ID_04201_GARDEN_IDLE);
				}
				//通常のアクションを再生-> トークを再生
				var skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
				this.animationWaitCounter = Pawn.GetCurrentAnimationDuration(skeletonAnimation);

				return true;
			}
			return false;
		}

		/// <summary>
		/// An off-screen duty wait is shown by a disabled renderer; both branches act only while it
		/// is disabled and enable it first, so each runs once per leg even though the state they
		/// check stays the same afterwards.
		/// </summary>
		private void ProgressDutyAction()
		{
			if(this.currentActionStateType == PawnActionStateType.WAIT_RETURN_MOVE)
			{
				var meshRenderer = this.gameObject.GetComponent<MeshRenderer>();
				if(!meshRenderer.enabled)
				{
					Debug.Log("ProgressDutyAction-SetDutyAnimation WAIT_RETURN_MOVE");
					meshRenderer.enabled = true;
					// The return path is set before the animation because SetDutyAnimationPattern
					// derives the return pattern from the new return move type and the outbound
					// pattern still held in the field.
					this.SetDutyReturnMoveData();
					this.SetDutyAnimation();
				}
			}
			else if(this.currentActionStateType == PawnActionStateType.WAIT_BEFORE_MOVE)
			{
				var meshRenderer = this.gameObject.GetComponent<MeshRenderer>();
				if(!meshRenderer.enabled)
				{
					Debug.Log("ProgressDutyAction-SetDutyAnimation WAIT_BEFORE_MOVE");
					meshRenderer.enabled = true;
					this.currentActionStateType = PawnActionStateType.MOVE;
					// StartMove has already loaded this path and placed the object on its first
					// point, so setting MOVE_START is enough to resume walking from there.
					this.currentMoveState = PawnMoveStateType.MOVE_START;
					this.SetDutyAnimation();
				}
			}
		}

		/// <summary>
		/// Maps each outbound duty to its return path; any other move type leaves the path
		/// untouched.
		/// </summary>
		private void SetDutyReturnMoveData()
		{
			switch(this.currentMoveType)
			{
				case PawnMoveType.DUTY_CLEAN: this.SetMoveData(PawnMoveType.DUTY_CLEAN_RETURN); break;
				case PawnMoveType.DUTY_COOKING: this.SetMoveData(PawnMoveType.DUTY_COOKING_RETURN); break;
				case PawnMoveType.DUTY_FARM: this.SetMoveData(PawnMoveType.DUTY_FARM_RETURN); break;
			}
		}

		/// <summary>
		/// Outbound legs choose a pattern and return legs adjust the one left by the outbound leg:
		/// cleaning picks 1 or 3 and returns with 2 or 4, cooking picks 3 and returns with 4, and
		/// farming picks 2 or 4 and returns with 1 or 3. Range(0, 2) on ints gives 0 or 1, so 0*2+1
		/// is 1 and 1*2+1 is 3.
		/// </summary>
		private void SetDutyAnimationPattern()
		{
			switch(this.currentMoveType)
			{
				case PawnMoveType.DUTY_CLEAN: this.dutyAnimationPattern = UnityEngine.Random.Range(0, 2) * 2 + 1; break;

				case PawnMoveType.DUTY_CLEAN_RETURN: this.dutyAnimationPattern += 1; break;

				case PawnMoveType.DUTY_COOKING: this.dutyAnimationPattern = 3; break;

				case PawnMoveType.DUTY_FARM: this.dutyAnimationPattern = UnityEngine.Random.Range(0, 2) * 2 + 2; break;

				case PawnMoveType.DUTY_COOKING_RETURN: this.dutyAnimationPattern += 1; break;

				case PawnMoveType.DUTY_FARM_RETURN: this.dutyAnimationPattern -= 1; break;
			}
		}


		/// <summary>
		/// Refreshes the pattern for the current move type and then plays the looping duty
		/// animation of the matching kind; move types outside the six duty types change nothing.
		/// </summary>
		private void SetDutyAnimation()
		{
			var skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();

			this.SetDutyAnimationPattern();

			switch(this.currentMoveType)
			{
				case PawnMoveType.DUTY_CLEAN:
				case PawnMoveType.DUTY_CLEAN_RETURN:
					Pawn.SetDutyAnimation(skeletonAnimation, Pawn.DutyType.clean, this.dutyAnimationPattern, true);
					break;

				case PawnMoveType.DUTY_COOKING:
				case PawnMoveType.DUTY_COOKING_RETURN:
					Pawn.SetDutyAnimation(skeletonAnimation, Pawn.DutyType.cook, this.dutyAnimationPattern, true);
					break;

				case PawnMoveType.DUTY_FARM:
				case PawnMoveType.DUTY_FARM_RETURN:
					Pawn.SetDutyAnimation(skeletonAnimation, Pawn.DutyType.farm, this.dutyAnimationPattern, true);
					break;
			}
		}

		/// <summary>
		/// WAIT_BEFORE_MOVE follows the hidden delay set by StartMove for a bath entry: the
		/// character is shown and walks the bath path. WAIT_AFTER_MOVE follows the bath stay: the
		/// action type changes to RECOVERY_FINISH before the exit path is set, so the exit is
		/// handled by the RECOVERY_FINISH branches of OnMoveProgress, CalcPositionZ and
		/// OnMoveComplete, and this handler does not run again.
		/// </summary>
		private void ProgressBathAction()
		{
			if(this.currentActionStateType == PawnActionStateType.WAIT_BEFORE_MOVE)
			{
				var meshRenderer = this.gameObject.GetComponent<MeshRenderer>();
				meshRenderer.enabled = true;
				
				this.currentActionStateType = PawnActionStateType.MOVE;
				this.currentMoveState = PawnMoveStateType.MOVE_START;
			}
			else if(this.currentActionStateType == PawnActionStateType.WAIT_AFTER_MOVE)
			{
				this.currentPawnActionType = PawnActionType.RECOVERY_FINISH;
				// A recoveryIndex outside 1 to 4 sets no exit path, and only the bath-out line
				// plays.
				switch(this.recoveryIndex)
				{
					case 1: this.SetMoveData(PawnMoveType.OUT_BATH_1); break;
					case 2: this.SetMoveData(PawnMoveType.OUT_BATH_2); break;
					case 3: this.SetMoveData(PawnMoveType.OUT_BATH_3); break;
					case 4: this.SetMoveData(PawnMoveType.OUT_BATH_4); break;
				}
				this.PlaySerif(this.hotokeId, VoiceId.ID_04501_GARDEN_BATH_OUT);
			}
		}

		/// <summary>
		/// Runs on every moving frame, so each animation or skin switch below is reapplied on each
		/// frame of its segment rather than only once.
		/// </summary>
		private void OnMoveProgress()
		{
			//お風呂に入るアニメーション切り替え
			if(this.currentPawnActionType == PawnActionType.RECOVERY)
			{
				// Entry path switches by segment: index 2 swaps to the naked skin facing right,
				// index 3 plays bath_mov and index 5 plays bath_in.
				var skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
				switch(this.moveIndex)
				{
					case 2: Pawn.SetPawnSkin(skeletonAnimation, Pawn.SkinNameDefines._00_naked_, Pawn.SkinNameSuffix.right); break;

					case 3: Pawn.SetPawnAnimation(skeletonAnimation, Pawn.AnimationNameDefines.bath_mov); break;

					case 5: Pawn.SetPawnAnimation(skeletonAnimation, Pawn.AnimationNameDefines.bath_in); break;
				}
			}

			//お風呂から出るアニメーション切り替え
			if(this.currentPawnActionType == PawnActionType.RECOVERY_FINISH)
			{
				// Exit path: index 0 puts on the naked skin facing left with bath_out, index 2
				// plays bath_mov, and index 4 turns the character right and walks. The shower is
				// stopped on every frame of the exit path.
				var skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
				switch(this.moveIndex)
				{
					case 0: 
						Pawn.SetPawnSkin(skeletonAnimation, Pawn.SkinNameDefines._00_naked_, Pawn.SkinNameSuffix.left);
						Pawn.SetPawnAnimation(skeletonAnimation, Pawn.AnimationNameDefines.bath_out);
						break;

					case 2: 
						Pawn.SetPawnAnimation(skeletonAnimation, Pawn.AnimationNameDefines.bath_mov);
						break;

					case 4: 
						this.SetDirection(FacingDirection.RIGHT);
						Pawn.SetPawnAnimation(skeletonAnimation, Pawn.AnimationNameDefines.walk); 
						break;
				}
				this.shower.StopShower();
			}

			//移動の方向が指定されている場合は向きを指定
			if(this.currentMoveData.directionList != null && this.currentMoveData.directionList.Length >= 1)
			{
				// directionList must have an entry at moveIndex whenever it is non-empty; -1 keeps
				// the facing the previous segment set.
				int directionId = this.currentMoveData.directionList[this.moveIndex];
				if(directionId != -1)
				{
					this.SetDirection((FacingDirection)directionId);
				}
			}

			//移動処理
			var moveSpeed = this.currentMoveData.moveSpeedList[this.moveIndex] * UnityEngine.Time.deltaTime;
			// MoveTowards never overshoots, so at speed 5 and 60 frames per second the object
			// moves about 0.083 units per frame and lands exactly on moveFinishPos.
			var movePos = Vector3.MoveTowards(this.gameObject.transform.localPosition, this.moveFinishPos, moveSpeed);
			this.gameObject.transform.localPosition = movePos;
		}

		/// <summary>
		/// posXList.Length &gt; moveIndex + 2 means a point exists past the current end point. For
		/// a three-point path the first arrival has moveIndex 0 and 3 &gt; 2, so the index becomes
		/// 1 for the segment from point 1 to point 2; the next arrival gives 3 &gt; 3, false, so
		/// the move ends.
		/// </summary>
		private void OnMoveArrive()
		{
			//移動経路配列が次の配列を持っているなら次の移動をセットする
			if(this.currentMoveData.posXList.Length > this.moveIndex + 2)
			{
				// The index is raised before the positions are computed because CalcPositionZ
				// reads moveIndex for its depth offsets, so the new segment gets its own layering.
				this.moveIndex += 1;

				this.moveStartPos = this.GetWorldPositionByIso(this.currentMoveData.posXList[this.moveIndex], this.currentMoveData.posYList[this.moveIndex]);
				// Snaps onto the new start point so that any leftover distance within the arrival
				// tolerance does not build up over segments; the -0.24 y offset matches character
				// placement in SetPosition.
				this.gameObject.transform.localPosition = new Vector3(this.moveStartPos.x, this.moveStartPos.y + -0.24f, this.CalcPositionZ(this.currentMoveData.posXList[this.moveIndex], this.currentMoveData.posYList[this.moveIndex]));

				this.moveFinishPos = this.GetWorldPositionByIso(this.currentMoveData.posXList[this.moveIndex + 1], this.currentMoveData.posYList[this.moveIndex + 1]);
				this.moveFinishPos = new Vector3(this.moveFinishPos.x, this.moveFinishPos.y + -0.24f, this.CalcPositionZ(this.currentMoveData.posXList[this.moveIndex + 1], this.currentMoveData.posYList[this.moveIndex + 1]));
				
				this.currentMoveState = PawnMoveStateType.MOVE_HUB;
			}
			else
			{
				this.currentMoveState = PawnMoveStateType.MOVE_END;
			}
		}

		/// <summary>
		/// Each branch decides what follows a finished path: wandering waits and then hops again, a
		/// bath starts the stay, a bath exit only clears the move type, and duty alternates between
		/// the outbound and return legs.
		/// </summary>
		private void OnMoveComplete()
		{
			if(this.currentPawnActionType == PawnActionType.WANDERING) //待機からの移動だったなら
			{
				this.currentMoveState = PawnMoveStateType.NO_MOVE;
				this.currentMoveType = PawnMoveType.NO_MOVE;
				this.currentActionStateType = PawnActionStateType.WAIT_AFTER_MOVE;
				// Between 1 and 50 frames of idle before ProgressWanderingAction runs the
				// WAIT_AFTER_MOVE step.
				this.actionWaitCounter = UnityEngine.Random.Range(this.randomWaitMin, this.randomWaitMax);

				//アニメーション変更(歩きから待機へ)
				var skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
				Pawn.SetPawnAnimation(skeletonAnimation, Pawn.AnimationNameDefines.stay);
			}
			else if(this.currentPawnActionType == PawnActionType.RECOVERY) //休憩施設に入った
			{
				// Arrival at a bath; OnMoveCompleteBath starts the stay.
				this.OnMoveCompleteBath();
			}
			else if(this.currentPawnActionType == PawnActionType.RECOVERY_FINISH) //休憩が終わった
			{
				// Only the move type is cleared; the move state and action state are left as they
				// are.
				this.currentMoveType = PawnMoveType.NO_MOVE;
			}
			else if(this.currentPawnActionType == PawnActionType.DUTY && !this.isDutyReturnMove) //仲間が仕事場を出た
			{				
				// After the outbound leg the character hides for dutyMoveWaitCount, and then
				// ProgressDutyAction shows it and starts the return path.
				this.isDutyReturnMove = true;

				this.currentMoveState = PawnMoveStateType.NO_MOVE;
				this.currentActionStateType = PawnActionStateType.WAIT_RETURN_MOVE;
				this.actionWaitCounter = this.dutyMoveWaitCount;
				
				var meshRenderer = this.gameObject.GetComponent<MeshRenderer>();
				meshRenderer.enabled = false;
			}
			else if(this.currentPawnActionType == PawnActionType.DUTY && this.isDutyReturnMove) //仲間が仕事場から戻ってきた
			{				
				// FINISH_RETURN_MOVE is not handled by any action handler in this class, so the
				// character stays put after the return leg.
				this.isDutyReturnMove = false;

				this.currentMoveType = PawnMoveType.NO_MOVE;
				this.currentMoveState = PawnMoveStateType.NO_MOVE;
				this.currentActionStateType = PawnActionStateType.FINISH_RETURN_MOVE;
			}
		}

		/// <summary>
		/// Starts a bath stay: movement stops, one of two looping bath idles plays with even odds,
		/// and actionWaitCounter holds the stay length so that ProgressBathAction runs the exit
		/// once it is used up.
		/// </summary>
		private void OnMoveCompleteBath()
		{
			this.currentMoveState = PawnMoveStateType.NO_MOVE;
			this.currentMoveType = PawnMoveType.NO_MOVE;
			this.currentActionStateType = PawnActionStateType.WAIT_AFTER_MOVE;
			
			var skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
			
			var randomValue = UnityEngine.Random.Range(0.0f, 100.0f);
			skeletonAnimation.loop = true;
			if(randomValue < 50.0f)
			{
				Pawn.SetPawnAnimation(skeletonAnimation, Pawn.AnimationNameDefines.bath_idle_1);
			}
			else
			{
				Pawn.SetPawnAnimation(skeletonAnimation, Pawn.AnimationNameDefines.bath_idle_2);
			}

			// 60 plus recoveryRandTime counter units; with recoveryRandTime 0 that is 600 frames.
			this.actionWaitCounter = this.recoveryTime + this.recoveryRandTime;

			// Only z changes, to 0.1 less than the character's world z, so the shower stays
			// aligned in x and y while drawing at a depth next to the character.
			this.shower.transform.position = new Vector3(this.shower.transform.position.x, this.shower.transform.position.y, this.transform.position.z - 0.1f);
			this.shower.PlayShower();

			// Restarting the balloon timer keeps an idle talk from following straight after the
			// bath-in line.
			this.messageWaitcount = BALOON_SHOW_INTERVAL + UnityEngine.Random.Range(BALOON_RANDOM_COUNT_MIN, BALOON_RANDOM_COUNT_MAX);
			var controller = this.messageBaloonObj.GetComponent<PawnMessageController>();
			if(controller != null) {
				this.PlaySerif(this.hotokeId, VoiceId.ID_04401_GARDEN_BATH_IN);
			}
		}

		/// <summary>
		/// Builds fresh arrays for every preset path on each call, so no path is shared with one
		/// that was changed earlier. Points are grid cells, which GetWorldPositionByIso turns into
		/// local positions; for example cooking goes (5,20) to (28,20) to (28,4), two segments at
		/// speed 5.
		/// </summary>
		public void initMoveData()
		{
			//料理場所への移動
			this.moveDataDutyCooking = new MoveData();
			// Each return path lists the outbound points in reverse order.
			this.moveDataDutyCooking.posXList = new int[]{5, 28, 28};
			this.moveDataDutyCooking.posYList = new int[]{20, 20, 4};
			this.moveDataDutyCooking.moveSpeedList = new float[]{5.0f, 5.0f, 5.0f};
			this.moveDataDutyCooking.directionList = new int[]{1, -1, -1};
			this.moveDataDutyCookingReturn = new MoveData();
			this.moveDataDutyCookingReturn.posXList = new int[]{28, 28, 5};
			this.moveDataDutyCookingReturn.posYList = new int[]{4, 20, 20};
			this.moveDataDutyCookingReturn.moveSpeedList = new float[]{5.0f, 5.0f, 5.0f};
			this.moveDataDutyCookingReturn.directionList = new int[]{0, -1, -1};

			//洗濯場所への移動
			this.moveDataDutyClean = new MoveData();
			this.moveDataDutyClean.posXList = new int[]{27, 27, 5};
			this.moveDataDutyClean.posYList = new int[]{4, 19, 19};
			this.moveDataDutyClean.moveSpeedList = new float[]{5.0f, 5.0f, 5.0f};
			this.moveDataDutyClean.directionList = new int[]{0, -1, -1};
			this.moveDataDutyCleanReturn = new MoveData();
			this.moveDataDutyCleanReturn.posXList = new int[]{5, 27, 27};
			this.moveDataDutyCleanReturn.posYList = new int[]{19, 19, 4};
			this.moveDataDutyCleanReturn.moveSpeedList = new float[]{5.0f, 5.0f, 5.0f};
			this.moveDataDutyCleanReturn.directionList = new int[]{1, -1, -1};

			//農場への移動
			this.moveDataDutyFarm = new MoveData();
			// Farm paths have four points and three segments; OnMoveProgress applies each speed on
			// its own segment, so the 50 on segment 1 makes that stretch much faster than the
			// others.
			this.moveDataDutyFarm.posXList = new int[]{11, 11, 10, 6};
			this.moveDataDutyFarm.posYList = new int[]{33, 21, 19, 19};
			this.moveDataDutyFarm.moveSpeedList = new float[]{5.0f, 50.0f, 3.0f, 5.0f};
			this.moveDataDutyFarm.directionList = new int[]{1, -1, 0, -1};
			this.moveDataDutyFarmReturn = new MoveData();
			this.moveDataDutyFarmReturn.posXList = new int[]{6, 10, 11, 11};
			this.moveDataDutyFarmReturn.posYList = new int[]{19, 19, 21, 33};
			this.moveDataDutyFarmReturn.moveSpeedList = new float[]{3.0f, 50.0f, 20.0f, 5.0f};
			this.moveDataDutyFarmReturn.directionList = new int[]{-1, 0, -1, -1};

			//お風呂1への移動
			this.moveDataBath1 = new MoveData();
			// Bath paths have seven points and so six segments, indices 0 to 5, which are the
			// indices that the animation switches in OnMoveProgress and the depth offsets in
			// CalcPositionZ key on; the four baths differ only in the final y and in some speeds.
			this.moveDataBath1.posXList = new int[]{5, 8, 8, 8, 8, 7, 7};
        	this.moveDataBath1.posYList = new int[]{20, 20, 23, 24, 26, 26, 33};
			this.moveDataBath1.directionList = new int[]{1, 0, -1, -1, -1, -1, -1};
        	this.moveDataBath1.moveSpeedList = new float[]{5.0f, 20.0f, 20.0f, 40.0f, 40.0f, 10.0f, 5.0f};
			this.moveDataBathReturn1 = new MoveData();
			this.moveDataBathReturn1.posXList = new int[]{7, 7, 8, 8, 8, 8, 5};
        	this.moveDataBathReturn1.posYList = new int[]{33, 26, 26, 24, 23, 20, 20};
			this.moveDataBathReturn1.directionList = new int[]{-1, -1, -1, -1, -1, 0, 0};
        	this.moveDataBathReturn1.moveSpeedList = new float[]{5.0f, 10.0f, 40.0f, 40.0f, 20.0f, 20.0f, 5.0f};

			//お風呂2への移動
			this.moveDataBath2 = new MoveData();
			this.moveDataBath2.posXList = new int[]{5, 8, 8, 8, 8, 7, 7};
        	this.moveDataBath2.posYList = new int[]{20, 20, 23, 24, 26, 26, 31};
			this.moveDataBath2.directionList = new int[]{1, 0, -1, -1, -1, -1, -1};
        	this.moveDataBath2.moveSpeedList = new float[]{5.0f, 40.0f, 40.0f, 80.0f, 80.0f, 20.0f, 5.0f};
			this.moveDataBathReturn2 = new MoveData();
			this.moveDataBathReturn2.posXList = new int[]{7, 7, 8, 8, 8, 8, 5};
        	this.moveDataBathReturn2.posYList = new int[]{31, 26, 26, 24, 23, 20, 20};
			this.moveDataBathReturn2.directionList = new int[]{-1, -1, -1, -1, -1, 0, 0};
        	this.moveDataBathReturn2.moveSpeedList = new float[]{5.0f, 10.0f, 40.0f, 40.0f, 20.0f, 20.0f, 5.0f};

			//お風呂3への移動
			this.moveDataBath3 = new MoveData();
			this.moveDataBath3.posXList = new int[]{5, 8, 8, 8, 8, 7, 7};
        	this.moveDataBath3.posYList = new int[]{20, 20, 23, 24, 26, 26, 29};
			this.moveDataBath3.directionList = new int[]{1, 0, -1, -1, -1, -1, -1};
        	this.moveDataBath3.moveSpeedList = new float[]{5.0f, 40.0f, 40.0f, 80.0f, 80.0f, 20.0f, 5.0f};
			this.moveDataBathReturn3 = new MoveData();
			this.moveDataBathReturn3.posXList = new int[]{7, 7, 8, 8, 8, 8, 5};
        	this.moveDataBathReturn3.posYList = new int[]{29, 26, 26, 24, 23, 20, 20};
			this.moveDataBathReturn3.directionList = new int[]{-1, -1, -1, -1, -1, 0, 0};
        	this.moveDataBathReturn3.moveSpeedList = new float[]{5.0f, 10.0f, 40.0f, 40.0f, 20.0f, 20.0f, 5.0f};

			//お風呂4への移動
			this.moveDataBath4 = new MoveData();
			this.moveDataBath4.posXList = new int[]{5, 8, 8, 8, 8, 7, 7};
        	this.moveDataBath4.posYList = new int[]{20, 20, 23, 24, 26, 26, 27};
			this.moveDataBath4.directionList = new int[]{1, 0, -1, -1, -1, -1, -1};
        	this.moveDataBath4.moveSpeedList = new float[]{5.0f, 40.0f, 40.0f, 80.0f, 80.0f, 20.0f, 5.0f};
			this.moveDataBathReturn4 = new MoveData();
			this.moveDataBathReturn4.posXList = new int[]{7, 7, 8, 8, 8, 8, 5};
        	this.moveDataBathReturn4.posYList = new int[]{27, 26, 26, 24, 23, 20, 20};
			this.moveDataBathReturn4.directionList = new int[]{-1, -1, -1, -1, -1, 0, 0};
        	this.moveDataBathReturn4.moveSpeedList = new float[]{5.0f, 10.0f, 40.0f, 40.0f, 20.0f, 20.0f, 5.0f};
		}

		/// <summary>
		/// Three chained streams make up a linden tap. The press stream raycasts on each press not
		/// over the UI and lets through only hits on this object; the hold stream starts after such
		/// a press and counts hold time; the release stream ends the hold stream and
		/// RepeatUntilDestroy subscribes it again, so each press and release is one gesture until
		/// the object is destroyed.
		/// </summary>
		public void SetLindenTapReaction()
		{
			bool hitFlg = false;
			// The tap animation in this Select runs for a hit on any collider when no animation
			// wait is active, before the Where below narrows the stream to this object.
			var hitObservable = this.UpdateAsObservable()
				.Where(_ => Input.GetMouseButtonDown(0) && !UGUI.IsUGuiBlockingInput())
				.Select(_ => camera.ScreenPointToRay(Input.mousePosition))
				.Select(x =>
				{
					RaycastHit hit;
					bool isHit = Physics.Raycast(x.origin, x.direction, out hit, Mathf.Infinity);
					if(isHit && !this.HasAnimationWait)
					{
						hitFlg = true;
						Debug.Log("isHit");
						//アニメーションを手だす
						var skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
						Linden.SetLindenAnimation(skeletonAnimation, "01_tap");
						animationWaitCounter = Pawn.GetCurrentAnimationDuration(skeletonAnimation);
					}
					return Tuple.Create(isHit, hit);
				})
				.Where(x => x.Item1 && x.Item2.collider.gameObject == gameObject);

			// On release the hold time is reset; if the hold counted as a tap, a ready harvest is
			// collected, its time restarted from the time system clock and a new timer started.
			var disposable = this.UpdateAsObservable()
				.Where(_ => Input.GetMouseButtonUp(0))
				.Select(_ => Input.mousePosition)
				.Select(x =>
				{
					clickCounter = 0.0f;
					if(this.isTap)
					{
						Debug.Log("isMouseUp");
						isTap = false;
						if(isGetLinden) {
							OnClickLindenObject.Invoke();
							isGetLinden = false;
							this.lindenGetTime = TimeSystemManager.Instance.Now;
							SetLindenTimer();
						}
					}
					return new Vector3(0, 0, 0);
				});


			// Counts held seconds in clickCounter: a release before 1 second counts as a tap,
			// while at 1 second or more isTap is cleared and isPawnPinch is set, so the later
			// release does not collect. A hold of 0.4 seconds is a tap; a hold of 1.2 seconds is
			// not.
			this.UpdateAsObservable()
				.Where(_ => Input.GetMouseButton(0) && !UGUI.IsUGuiBlockingInput())
				.SkipUntil(hitObservable)
				.TakeUntil(disposable)
				.Select(_ => Input.mousePosition)
				.Select(x =>
				{
					Physics.Raycast(camera.ScreenPointToRay(x), out var hit, 1 << LayerMask.NameToLayer("DropBg"));
					return hit.point;
				})
				.Select(x => new Vector3(x.x, x.y, gameObject.transform.position.z))
				.RepeatUntilDestroy(this)
				.SubscribeWithState(this, (x, self) =>
				{
					if(!isTap) 
					{ 
						Debug.Log("isTap"); 
						isTap = true; 
					}
					clickCounter += 1.0f * Time.deltaTime;
					if(clickCounter >= 1.0f){
						isTap = false; 
						isPawnPinch = true;
					}
				});
		}

		/// <summary>
		/// Start of the current harvest wait; both UpdateLindenTime and the tap balloon's remaining
		/// minutes use it.
		/// </summary>
		public System.DateTime lindenGetTime;
		/// <summary>
		/// Last elapsed span computed by UpdateLindenTime, read by TryLindenPlayTapAction for the
		/// remaining minutes.
		/// </summary>
		public System.TimeSpan lindeGetTimeSpan;
		/// <summary>
		/// Each call starts one UpdateLindenTime coroutine on this MonoBehaviour.
		/// </summary>
		public void SetLindenTimer() {
			StartCoroutine(UpdateLindenTime());
		}
		/// <summary>
		/// Polls once per frame against the time system clock and, once elapsed minutes reach 5,
		/// switches to the ready 03_stay animation and sets isGetLinden. TimeSpan.Minutes is the
		/// minutes component (0 to 59) of the span, not its total.
		/// </summary>
		public IEnumerator UpdateLindenTime() {
			while(true)
			{
				lindeGetTimeSpan = TimeSystemManager.Instance.Now - lindenGetTime;
				if(lindeGetTimeSpan.Minutes >= 5)
				{
					break;
				}
				yield return null;
			}
			var skeletonAnimation = this.GetComponent<SkeletonAnimation>();
			Linden.SetLindenAnimation(skeletonAnimation, "03_stay");
			isGetLinden = true;
		}

		/// <summary>
		/// Same press, hold and release streams as the linden version, but with no hold timer: any
		/// release after a press on this object calls OnTap.
		/// </summary>
		public void SetDutyTapReaction()
		{
			bool hitFlg = false;
			var hitObservable = this.UpdateAsObservable()
				.Where(_ => Input.GetMouseButtonDown(0) && !UGUI.IsUGuiBlockingInput())
				.Select(_ => camera.ScreenPointToRay(Input.mousePosition))
				.Select(x =>
				{
					RaycastHit hit;
					bool isHit = Physics.Raycast(x.origin, x.direction, out hit, Mathf.Infinity);
					if(isHit)
					{
						hitFlg = true;
						Debug.Log("isHit");
					}
					return Tuple.Create(isHit, hit);
				})
				.Where(x => x.Item1 && x.Item2.collider.gameObject == gameObject);

			var disposable = this.UpdateAsObservable()
				.Where(_ => Input.GetMouseButtonUp(0))
				.Select(_ => Input.mousePosition)
				.Select(x =>
				{
					if(this.isTap)
					{
						Debug.Log("isMouseUp");
						this.isTap = false;
						this.OnTap();
					}
					return new Vector3(0, 0, 0);
				});


			this.UpdateAsObservable()
				.Where(_ => Input.GetMouseButton(0) && !UGUI.IsUGuiBlockingInput())
				.SkipUntil(hitObservable)
				.TakeUntil(disposable)
				.Select(_ => Input.mousePosition)
				.Select(x =>
				{
					Physics.Raycast(camera.ScreenPointToRay(x), out var hit, 1 << LayerMask.NameToLayer("DropBg"));
					return hit.point;
				})
				.Select(x => new Vector3(x.x, x.y, gameObject.transform.position.z))
				.RepeatUntilDestroy(this)
				.SubscribeWithState(this, (x, self) =>
				{
					if(!this.isTap) 
					{ 
						Debug.Log("isTap"); 
						this.isTap = true; 
					}
				});
		}

		//前回終了時の進捗を元にオブジェクトの座標などを設定
		public void StartMove()
		{
			// Duty move types get their tap streams here, so each duty leg started through
			// StartMove subscribes them again.
			if(this.currentMoveType == PawnMoveType.DUTY_CLEAN || 
				this.currentMoveType == PawnMoveType.DUTY_COOKING || 
				this.currentMoveType == PawnMoveType.DUTY_FARM ||
				this.currentMoveType == PawnMoveType.DUTY_CLEAN_RETURN || 
				this.currentMoveType == PawnMoveType.DUTY_COOKING_RETURN || 
				this.currentMoveType == PawnMoveType.DUTY_FARM_RETURN) {
					this.SetDutyTapReaction();
			}
			// Needs currentMoveData with at least one point; the object snaps to point 0 even when
			// the path has no second point.
			this.moveIndex = 0;
			this.moveStartPos = this.GetWorldPositionByIso(this.currentMoveData.posXList[0], this.currentMoveData.posYList[0]);
			this.gameObject.transform.localPosition = new Vector3(this.moveStartPos.x, this.moveStartPos.y + -0.24f, this.CalcPositionZ(this.currentMoveData.posXList[0], this.currentMoveData.posYList[0]));

			// Paths of one point stop after the snap and leave the move state as it was.
			if(this.currentMoveData.posXList.Length >= 2 && this.currentMoveData.posYList.Length >= 2)
			{
				this.moveFinishPos = this.GetWorldPositionByIso(this.currentMoveData.posXList[1], this.currentMoveData.posYList[1]);
				this.moveFinishPos = new Vector3(this.moveFinishPos.x, this.moveFinishPos.y + -0.24f, this.CalcPositionZ(this.currentMoveData.posXList[1], this.currentMoveData.posYList[1]));

				// By default the path starts on the next moving frame; bath entries and outbound
				// duty legs below replace this with a hidden wait.
				this.currentMoveState = PawnMoveStateType.MOVE_START;
				
				//お風呂へ入る際は自分を非表示にして動作開始
				if(this.currentMoveType == PawnMoveType.IN_BATH_1 || 
					this.currentMoveType == PawnMoveType.IN_BATH_2 ||
					this.currentMoveType == PawnMoveType.IN_BATH_3 ||
					this.currentMoveType == PawnMoveType.IN_BATH_4)
				{
					// The object hides and waits recoveryRandTime counter units before
					// ProgressBathAction shows it and sets MOVE_START.
					var meshRenderer = this.gameObject.GetComponent<MeshRenderer>();
					meshRenderer.enabled = false;
					this.currentMoveState = PawnMoveStateType.NO_MOVE;
					this.currentActionStateType = PawnActionStateType.WAIT_BEFORE_MOVE;
					this.actionWaitCounter = this.recoveryRandTime;
				}
				//作業に行く前やおわり(戻ってきたとき)は消えて移動する
				else if(this.currentPawnActionType == PawnActionType.DUTY && !this.isDutyReturnMove)
				{
					// Only outbound legs hide here, because isDutyReturnMove is already true when
					// a return leg starts, so return legs walk at once.
					var meshRenderer = this.gameObject.GetComponent<MeshRenderer>();
					meshRenderer.enabled = false;
					this.currentMoveState = PawnMoveStateType.NO_MOVE;
					this.currentActionStateType = PawnActionStateType.WAIT_BEFORE_MOVE;

					// For example, with waitIntervalCount 30 the wait is 120 counter units, 1200
					// frames, and the extra delay is used only this once.
					this.actionWaitCounter = this.dutyMoveResetWaitCount + this.waitIntervalCount;
					this.waitIntervalCount = 0.0f;
				}
			}
        }

		/// <summary>
		/// Rebuilds the presets, records the move type, picks the matching path, sets the starting
		/// facing and calls StartMove; bath entries also record which bath slot is in use. A type
		/// with no case only updates currentMoveType.
		/// </summary>
		public void SetMoveData(PawnMoveType moveType)
		{
			this.initMoveData();
			this.currentMoveType = moveType;
			switch(moveType)
			{
				case PawnMoveType.DUTY_COOKING: 
					this.currentMoveData = this.moveDataDutyCooking;
					this.SetDirection(FacingDirection.RIGHT);
					this.StartMove();
					break;

				case PawnMoveType.DUTY_COOKING_RETURN: 
					this.currentMoveData = this.moveDataDutyCookingReturn;
					this.StartMove();
					break;

				case PawnMoveType.DUTY_CLEAN: 
					this.currentMoveData = this.moveDataDutyClean;
					this.StartMove();
					break;

				case PawnMoveType.DUTY_CLEAN_RETURN: 
					this.currentMoveData = this.moveDataDutyCleanReturn;
					this.SetDirection(FacingDirection.RIGHT);
					this.StartMove();
					break;

				case PawnMoveType.DUTY_FARM: 
					this.currentMoveData = this.moveDataDutyFarm;
					this.SetDirection(FacingDirection.RIGHT);
					this.StartMove();
					break;

				case PawnMoveType.DUTY_FARM_RETURN: 
					this.currentMoveData = this.moveDataDutyFarmReturn;
					this.SetDirection(FacingDirection.RIGHT);
					this.StartMove();
					break;

				case PawnMoveType.IN_BATH_1: 
					this.recoveryIndex = 1;
					this.currentMoveData = this.moveDataBath1;
					this.SetDirection(FacingDirection.RIGHT);
					this.StartMove();
					break;

				case PawnMoveType.IN_BATH_2: 
					this.recoveryIndex = 2;
					this.currentMoveData = this.moveDataBath2;
					this.SetDirection(FacingDirection.RIGHT);
					this.StartMove();
					break;

				case PawnMoveType.IN_BATH_3: 
					this.recoveryIndex = 3;
					this.currentMoveData = this.moveDataBath3;
					this.SetDirection(FacingDirection.RIGHT);
					this.StartMove();
					break;

				case PawnMoveType.IN_BATH_4: 
					this.recoveryIndex = 4;
					this.currentMoveData = this.moveDataBath4;
					this.SetDirection(FacingDirection.RIGHT);
					this.StartMove();
					break;

				case PawnMoveType.OUT_BATH_1: 
					this.currentMoveData = this.moveDataBathReturn1;
					this.SetDirection(FacingDirection.RIGHT);
					this.StartMove();
					break;

				case PawnMoveType.OUT_BATH_2: 
					this.currentMoveData = this.moveDataBathReturn2;
					this.SetDirection(FacingDirection.RIGHT);
					this.StartMove();
					break;

				case PawnMoveType.OUT_BATH_3: 
					this.currentMoveData = this.moveDataBathReturn3;
					this.SetDirection(FacingDirection.RIGHT);
					this.StartMove();
					break;

				case PawnMoveType.OUT_BATH_4: 
					this.currentMoveData = this.moveDataBathReturn4;
					this.SetDirection(FacingDirection.RIGHT);
					this.StartMove();
					break;

				case PawnMoveType.AUTO:
					// Reuses the two-point hop from SetNextMovePos and turns the walk into a
					// looping walk animation.
					if(this.currentMoveData != null)
					{
						//入りも出も村のfacingDirectionのため、以下のように処理してある
						PawnView.FacingDirection direction = PawnView.FacingDirection.LEFT;
						// RIGHT when the hop goes to a larger x or a smaller y: from (3,5) to
						// (6,5) faces RIGHT, and from (6,5) to (6,8) faces LEFT. The PawnView
						// facing is cast to FacingDirection by its underlying value.
						if(this.currentPosX < this.afterPosX || this.currentPosY > this.afterPosY)
						{
							direction = PawnView.FacingDirection.RIGHT;
						}
						else
						{
							direction = PawnView.FacingDirection.LEFT;
						}
						this.SetDirection((FacingDirection)direction);

						var skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
						skeletonAnimation.loop = true;
						Pawn.SetPawnAnimation(skeletonAnimation, Pawn.AnimationNameDefines.walk);
						this.StartMove();
					}
					break;
            }
        }

		/// <summary>
		/// Characters react with a talk animation and linden furniture with a harvest or status
		/// reaction; other furniture ignores taps.
		/// </summary>
		public void OnTap()
		{
			if (this.currentObjectType == ObjectType.PAWN) {
				this.TryPlayTapAction();
			} else if(this.IsLindenObj) {
				this.TryLindenPlayTapAction();
			}
		}


		/// <summary>
		/// Reinitializes the character skeleton in its default looping state with the normal skin,
		/// its suffix matching the current facing; Update calls this when a tap or talk wait ends.
		/// </summary>
		public void SetCommonSkeletonData()
		{
			var skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
			skeletonAnimation.loop = true;
			Pawn.Initialize(skeletonAnimation, this.hotokeId, false, null, "Default");
			Pawn.SetPawnSkin(skeletonAnimation, 
					Pawn.SkinNameDefines._01_nomal_, 
					this.IsReversed ? Pawn.SkinNameSuffix.left : Pawn.SkinNameSuffix.right);
		}



		/// <summary>
		/// Reinitializes the linden skeleton without looping before a tap animation.
		/// </summary>
		public void SetLindenSkeletonData()
		{
			var skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
			skeletonAnimation.loop = false;
			Linden.Initialize(skeletonAnimation, "Default");
		}
		/// <summary>
		/// Also sets the resting 01_stay animation and clears operated; Update calls this for
		/// linden objects when the tap animation's wait ends.
		/// </summary>
		public void SetCommonLindenSkeletonData()
		{
			var skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
			skeletonAnimation.loop = false;
			Linden.Initialize(skeletonAnimation, "Default");
			Linden.SetLindenAnimation(skeletonAnimation, "01_stay");
			operated = false;
		}

		/// <summary>
		/// Ignored while an animation wait is active. The animation to resume is saved first, with
		/// stay saved as walk, and then the skeleton is reset to play a one-shot reaction. Duty
		/// move types play their duty animation with the matching voice line, and anything else
		/// plays the tap animation with the idle line. The wait is set to that animation's length,
		/// so the character stops until it ends.
		/// </summary>
		public void TryPlayTapAction()
		{
			if (!HasAnimationWait)
			{
				var skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
				if (skeletonAnimation.AnimationName == Pawn.AnimationNameDefines.stay.ToString()) {
					backupAnimationName = Pawn.AnimationNameDefines.walk.ToString();
				} else {
					backupAnimationName = skeletonAnimation.AnimationName;
				}
				this.SetCommonSkeletonData();
				skeletonAnimation.loop = false;
				//何でもない場合、通常の会話
				var voiceId = VoiceId.ID_04201_GARDEN_IDLE;
				switch(this.currentMoveType)
				{
					case PawnMoveType.DUTY_COOKING:
					case PawnMoveType.DUTY_COOKING_RETURN:
						Pawn.SetDutyAnimation(skeletonAnimation, Pawn.DutyType.cook, this.dutyAnimationPattern, false);
						voiceId = VoiceId.ID_04601_DUTY_COOK;
						break;
						
					case PawnMoveType.DUTY_CLEAN:
					case PawnMoveType.DUTY_CLEAN_RETURN:
						Pawn.SetDutyAnimation(skeletonAnimation, Pawn.DutyType.clean, this.dutyAnimationPattern, false);
						voiceId = VoiceId.ID_04801_DUTY_CLEAN;
						break;
							
					case PawnMoveType.DUTY_FARM:
					case PawnMoveType.DUTY_FARM_RETURN:
						Pawn.SetDutyAnimation(skeletonAnimation, Pawn.DutyType.farm, this.dutyAnimationPattern, false);
						voiceId = VoiceId.ID_04701_DUTY_FARM;
						break;

					default:
						Pawn.SetPawnAnimation(skeletonAnimation, Pawn.AnimationNameDefines.tap);
						break;
				}
				this.PlaySerif(this.hotokeId, voiceId);
				this.animationWaitCounter = Pawn.GetCurrentAnimationDuration(skeletonAnimation);
			}
		}

		public void TryLindenPlayTapAction()
		{
			if (!HasAnimationWait)
			{
				var skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
				// Read before the skeleton is reinitialized, because SetLindenSkeletonData resets
				// it.
				backupAnimationName = skeletonAnimation.AnimationName;
				this.SetLindenSkeletonData();
				skeletonAnimation.loop = false;
				// Maps each stay stage to its tap animation, and any other name to the first
				// stage.
				switch(skeletonAnimation.AnimationName)
				{
					case "01_stay":
						Linden.SetLindenAnimation(skeletonAnimation, "01_tap");
						break;
					case "02_stay":
						Linden.SetLindenAnimation(skeletonAnimation, "02_tap");
						break;
					case "03_stay":
						Linden.SetLindenAnimation(skeletonAnimation, "03_tap");
						break;
					default:
						Linden.SetLindenAnimation(skeletonAnimation, "01_tap");
						break;
				}
				animationWaitCounter = Pawn.GetCurrentAnimationDuration(skeletonAnimation);	
				// A ready harvest plays the confirm sound, is collected through
				// OnClickLindenObject and restarts the five-minute wait from the time system
				// clock.
				if(isGetLinden) {
					SoundConfigure.Play(SeId.ID_00001_CONFIRM);
					OnClickLindenObject.Invoke();
					isGetLinden = false;
					this.lindenGetTime = TimeSystemManager.Instance.Now;
					SetLindenTimer();
				}
				else
				{
					SoundConfigure.Play(SeId.ID_00003_SELECT);
					var messageBaloonController = this.messageBaloonObj.GetComponent<PawnMessageController>();
					// The held quantity is read from the bill entry with id 18 and shows as 0 when
					// there is none.
					var lindenBill = GameData.Instance.bill.Find(a => a.bill_id == 18);
					int quantity = lindenBill != null ? lindenBill.quantity : 0;
					// Remaining minutes are 5 minus the minutes of the last measured span, so 2
					// minutes elapsed shows 3.
					string baloonMessage = "次の収穫まで\n" + (5 - lindeGetTimeSpan.Minutes).ToString() + "分\n" + "所持数 : " + quantity.ToString();
					messageBaloonController.showBaloon(baloonMessage, 4.0f);
				}
				operated = true;
			}
		}

		/// <summary>
		/// Shows a floating count made from a plus sign, the count and a suffix on the linden
		/// counter object.
		/// </summary>
		public void ViewLindenCountObj(int count)
		{
			var lindenCountController = this.lindenCounterObj.GetComponent<LindenCountController>();
			var getMessage = "+" + count.ToString() + "個";
			lindenCountController.showBaloon(getMessage);
		}


		/// <summary>
		/// The first call plays one of three pick animations once, waits for its length and queues
		/// the matching pick idle loop to follow; later calls while already pinched only start a
		/// random idle loop when no wait is active and no loop is running. Every call stops path
		/// movement and sets PINCH_MOVE, which no action handler in this class matches, so the
		/// character stays until FinishPinchMove.
		/// </summary>
		public void StartPinchMove()
		{
			// A callback queued by an earlier animation would otherwise run over the pinch
			// animation once its wait ends.
			nextAnimation = null;

			//摘む動作開始
			if(this.currentActionStateType != PawnActionStateType.PINCH_MOVE)
			{
				var skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();

				this.SetCommonSkeletonData();
				skeletonAnimation.loop = false;
				// Range(0, 3) on ints gives 0, 1 or 2, and the closure below captures this same
				// value so the idle loop matches the pick animation.
				var pick_num = Random.Range(0, 3);
				switch(pick_num)
				{
					case 0:
						Pawn.SetPawnAnimation(skeletonAnimation, Pawn.AnimationNameDefines.pick_1);
						break;
					case 1:
						Pawn.SetPawnAnimation(skeletonAnimation, Pawn.AnimationNameDefines.pick_2);
						break;
					case 2:
						Pawn.SetPawnAnimation(skeletonAnimation, Pawn.AnimationNameDefines.pick_3);
						break;
				}
				animationWaitCounter = Pawn.GetCurrentAnimationDuration(skeletonAnimation);
				this.nextAnimation = () => {
					var skeletonAnimation_ = this.gameObject.GetComponent<SkeletonAnimation>();
					skeletonAnimation_.loop = true;
					switch(pick_num)
					{
						case 0:
							Pawn.SetPawnAnimation(skeletonAnimation_, Pawn.AnimationNameDefines.pick_idle_1);
							break;
						case 1:
							Pawn.SetPawnAnimation(skeletonAnimation_, Pawn.AnimationNameDefines.pick_idle_2);
							break;
						case 2:
							Pawn.SetPawnAnimation(skeletonAnimation_, Pawn.AnimationNameDefines.pick_idle_3);
							break;
					}
					this.isAnimationRestricted = true;
				};
			}
			//摘む動作待機開始
			if (!this.HasAnimationWait && !this.isAnimationRestricted)
			{
				// Also reached on the first call if the pick animation had zero length, since no
				// wait was then set.
				var skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();

				skeletonAnimation.loop = true;
				switch(Random.Range(0, 3))
				{
					case 0:
						Pawn.SetPawnAnimation(skeletonAnimation, Pawn.AnimationNameDefines.pick_idle_1);
						break;
					case 1:
						Pawn.SetPawnAnimation(skeletonAnimation, Pawn.AnimationNameDefines.pick_idle_2);
						break;
					case 2:
						Pawn.SetPawnAnimation(skeletonAnimation, Pawn.AnimationNameDefines.pick_idle_3);
						break;
				}
				this.isAnimationRestricted = true;
			}
			this.currentMoveState = PawnMoveStateType.NO_MOVE;
			this.currentMoveType = PawnMoveType.NO_MOVE;
			this.currentActionStateType = PawnActionStateType.PINCH_MOVE;
		}

		/// <summary>
		/// Returns the character to wandering with a 1 to 50 frame wait and plays one of two
		/// release animations. The animation wait and pending callback are cleared so that Update
		/// neither resets the skeleton over the release nor starts the pick idle loop.
		/// </summary>
		public void FinishPinchMove()
		{
			this.currentMoveState = PawnMoveStateType.NO_MOVE;
			this.currentMoveType = PawnMoveType.NO_MOVE;
			this.currentActionStateType = PawnActionStateType.WAIT_BEFORE_MOVE;
			this.actionWaitCounter = UnityEngine.Random.Range(this.randomWaitMin, this.randomWaitMax);

			var skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();

			switch(UnityEngine.Random.Range(0, 2))
			{
				case 0:
					Pawn.SetPawnAnimation(skeletonAnimation, Pawn.AnimationNameDefines.pick_release_1);
					break;
				case 1:
					Pawn.SetPawnAnimation(skeletonAnimation, Pawn.AnimationNameDefines.pick_release_2);
					break;
			}
			this.isAnimationRestricted = false;
			animationWaitCounter = 0;
			nextAnimation = null;
		}


		/// <summary>
		/// Sets up a two-point wandering hop without moving the object; ProgressWanderingAction
		/// starts it later through SetMoveData with AUTO. directionList is left null, so
		/// OnMoveProgress keeps the facing chosen from currentPos and afterPos.
		/// </summary>
		public void SetNextMovePos(int startX, int startY, int endX, int endY)
		{
			this.currentMoveData = new MoveData();

			this.currentMoveData.posXList = new int[]{startX, endX};
			this.currentMoveData.posYList = new int[]{startY, endY};
			this.currentMoveData.moveSpeedList = new float[]{randomMoveSpeed, randomMoveSpeed};

			this.currentPosX = startX;
			this.currentPosY = startY;
			this.afterPosX = endX;
			this.afterPosY = endY;
		}

		/// <summary>
		/// Flips the current facing: a RIGHT facing becomes LEFT and any other becomes RIGHT.
		/// </summary>
		public void SetReverseDirection(FacingDirection direction)
		{
			this.SetDirection(this.IsReversed ? FacingDirection.LEFT : FacingDirection.RIGHT);
		}			

		/// <summary>
		/// Rotation sets the visual flip for every object type; characters also need a skin with
		/// the matching suffix unless their skeleton is a special one, and asymmetric furniture
		/// needs its mirrored sprite.
		/// </summary>
		public void SetDirection(FacingDirection direction)
		{
			this.facingDirection = direction;
			this.gameObject.transform.localRotation = Quaternion.Euler(0, this.IsReversed ? -180 : 0, 0);

			switch(this.currentObjectType)
			{
				case ObjectType.PAWN:
					var skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
					if (!Pawn.IsSpecialSkeleton(skeletonAnimation)) {
						Pawn.SetPawnSkin(skeletonAnimation, Pawn.SkinNameDefines._01_nomal_, this.IsReversed ? Pawn.SkinNameSuffix.left : Pawn.SkinNameSuffix.right);
					}
				break;

				case ObjectType.FURNITURE:
					if(this.currentFurnitureData != null && this.currentFurnitureData.IsAsymmetry)
					{
						var furnitureView = this.GetComponent<FurnitureView>();
						furnitureView.SetSprite(this.currentFurnitureData.furniture_id, this.IsReversed);
					}
				break;
			}
		}

		/// <summary>
		/// Characters are lowered 0.24 in y like every path point, and a movable character also
		/// gets a 1 to 50 frame wait before its first wander. Floor furniture takes its depth from
		/// CalcPositionZ, while wall furniture sits at z 0.
		/// </summary>
		public void SetPosition(int posX, int posY)
		{
			var movePos = new Vector3(0, 0, 0);

			this.currentPosX = posX;
			this.currentPosY = posY;

			movePos = this.GetWorldPositionByIso(posX, posY);

			switch(this.currentObjectType)
			{
				case ObjectType.PAWN:
					this.gameObject.transform.localPosition = new Vector3(movePos.x, movePos.y + -0.24f, this.CalcPositionZ(posX, posY));

					if(this.isMovable)
					{
						this.currentActionStateType = PawnActionStateType.WAIT_BEFORE_MOVE;
						this.actionWaitCounter = UnityEngine.Random.Range(this.randomWaitMin, this.randomWaitMax);
					}
				break;

				case ObjectType.FURNITURE:
					var furnitureView = this.GetComponent<FurnitureView>();
					if(!this.isWallFurniture)
					{
						this.gameObject.transform.localPosition = new Vector3(movePos.x, movePos.y, this.CalcPositionZ(posX, posY));
					}
					else
					{
						this.gameObject.transform.localPosition = new Vector3(movePos.x, movePos.y, 0.0f);
					}
				break;
			}
		}

		/// <summary>
		/// Isometric floor mapping: each step in x moves right 0.446 and down 0.18, and each step
		/// in y moves left 0.446 and down 0.18. For (5,20), x is -0.4 + (-15)(0.446) = -7.09 and y
		/// is 6.2 - 25(0.18) = 1.7.
		/// </summary>
		private Vector3 CalcFloorPosition(int x, int y)
		{
			float x_ = -0.4f + (x - y) * 0.446f;
			float y_ = 6.2f + (x + y) * -0.18f;
			float z_ = 0.0f;
			return new Vector3(x_, y_, z_);
		}

		private Vector3 CalcWallPosition(int x, int y)
		{
			//壁HEAVYを基準に設定
			var calc_x = 1.61f + x * 0.446f;
			// Wall cells start 1.61 right and 5.31 up, move 0.446 per column and drop 0.46 per
			// row.
			var calc_y = 5.31f + y * -0.46f;

			// The extra y offset is zero for columns 0 and -1 and drops 0.18 per column further
			// out on either side: column 2 gives -0.36 and column -2 gives -0.18.
			float smallWallIndex = -0.18f;
			float widthIndex = (float)x;
			if(x < 0)
			{
				smallWallIndex = -smallWallIndex;
				widthIndex += 1.0f;
			}
			var limitOffsetY = smallWallIndex * widthIndex;

			return new Vector3(calc_x, calc_y + limitOffsetY, 0);
		}

		public Vector3 GetWorldPositionByIso(int posX, int posY)
		{
			var pos = new Vector3();
			// Character and floor furniture use the floor mapping and wall furniture uses the wall
			// mapping; any other object type gets the zero vector.
			switch(this.currentObjectType)
			{
				case ObjectType.PAWN:
					pos = this.CalcFloorPosition(posX, posY);
					break;

				case ObjectType.FURNITURE:
					if(!this.isWallFurniture)
					{
						pos = this.CalcFloorPosition(posX, posY);
					}
					else
					{
						// Computing a wall position also sets the facing, with negative columns
						// facing RIGHT, so calling this changes the object's rotation and possibly
						// its sprite.
						pos = this.CalcWallPosition(posX, posY);
						//左右に設置する場合があるので、事前調整
						this.SetDirection((posX < 0) ? FacingDirection.RIGHT : FacingDirection.LEFT);
					}
					break;
			}
			return pos;
		}

		//主にピンチアウト、ピンチインのアニメーション位置調整用にモーションの動きと対して、Z指定レイヤー
		public float CalcPositionZ(int posX, int posY)
		{
			// Depth starts at x + y and the result is negated, so cells with a larger sum, and any
			// offsets added below, end up with a more negative z.
			float calcPos = posX + posY;
			//Pawnが洗濯場から出た、もしくは洗濯場に入るまでのイベントは長い家具の後ろを出すためにZ位置を変更
			switch(this.currentObjectType)
			{
				case ObjectType.PAWN:
					// The four cleaning and farm duty types add 7 to the depth on every segment.
					if(this.currentMoveType == PawnMoveType.DUTY_CLEAN || 
						this.currentMoveType == PawnMoveType.DUTY_CLEAN_RETURN ||
						this.currentMoveType == PawnMoveType.DUTY_FARM ||
						this.currentMoveType == PawnMoveType.DUTY_FARM_RETURN)
					{
						calcPos += 7.0f;
					}

					//家具設置されたときのpawn調整
					if(this.currentPawnActionType != PawnActionType.DUTY)
					{
						// Holds for x from 12 to 29 with y from 24 to 33; for example a wandering
						// character at (20,30) gets 50 + 30 = 80 and returns -80.
						if((posY >= 21 && posX >= 12 && posY >= 24 && posX <= 29 && posY <= 33))
						{
							calcPos += 30.0f;
						}
					}
					else
					{
						//農場行きの時に右下に移動時だけ早くなるので同時間になるよう調整
						if(this.currentMoveType == PawnMoveType.DUTY_FARM || this.currentMoveType == PawnMoveType.DUTY_FARM_RETURN)
						{
							// Outbound farm adds 30 on segments 0 and 1, and the farm return adds
							// it on segments 1 to 3, on top of the 7 above.
							if(this.currentMoveType == PawnMoveType.DUTY_FARM)
							{
								switch(this.moveIndex) {
									case 0: 
									case 1:
										calcPos += 30.0f;
										break;
								}
							}
							if(this.currentMoveType == PawnMoveType.DUTY_FARM_RETURN)
							{
								switch(this.moveIndex) {
									case 1: 
									case 2: 
									case 3:
										calcPos += 30.0f;
										break;
								}
							}
						}
					}

					//風呂場に入ることのPawn調整
					if(this.currentPawnActionType == PawnActionType.RECOVERY)
					{
						// Segments 1 to 4 of both the entry and the exit bath paths add 20; since
						// moveIndex is raised before OnMoveArrive computes depth, each new segment
						// start and end point gets the offset for the new segment.
						switch(this.moveIndex)
						{
							case 1: 
							case 2: 
							case 3: 
							case 4:
								calcPos += 20.0f;
							break;
						}
					}

					if(this.currentPawnActionType == PawnActionType.RECOVERY_FINISH)
					{
						switch(this.moveIndex)
						{
							case 1: 
							case 2: 
							case 3: 
							case 4:
								calcPos += 20.0f;
							break;
						}
					}
				break;

				case ObjectType.FURNITURE:
					//家具設置されたときのfurniture調整
					if((posY >= 21 && posX >= 12 && posY >= 24 && posX <= 29 && posY <= 33))
					{
						calcPos += 30.0f;
					}
				break;
			}

			return -calcPos;
		}

		/// <summary>
		/// Shows or hides the placement grid under the object's anchor.
		/// </summary>
		public void ShowGrid(bool isShow)
		{
			this.gridAnchor.SetActive(isShow);
		}

		public void PawnDestroy()
		{
			Destroy(gameObject);
		}

		/// <summary>
		/// Serialized event, invoked when a ready linden harvest is collected by tap or release;
		/// the add method creates it if it is null.
		/// </summary>
		public UnityEvent OnClickLindenObject;
		public void AddListenerToLindenObjectClick(UnityAction action)
		{
			if (OnClickLindenObject == null) {
				OnClickLindenObject = new UnityEvent();
			}
			OnClickLindenObject.AddListener(action);
		}

		/// <summary>
		/// Removes the given listener when the event exists and does nothing when it is null.
		/// </summary>
		public void AddListenerFromLindenObjectClick(UnityAction action)
		{
			if(OnClickLindenObject != null) {
				OnClickLindenObject.RemoveListener(action);
			}
		}
		/// <summary>
		/// Seconds the pointer has been held in the linden hold stream; reset on each release.
		/// </summary>
		private float clickCounter = 0.0f;
		/// <summary>
		/// Set after a linden press has been held for one second; this class only sets it.
		/// </summary>
		public bool isPawnPinch = false;
    }
}
