/*
 * Lets the player change which seats are attached to one hotoke. The changes are made on working
 * copies of the seat and hotoke lists. SetUp deep-copies the lists, wires the buttons, draws the
 * inventory and the three slot icons, and selects the first slot. Picking a slot records it, and
 * picking an inventory seat then equips that seat into the recorded slot on the copied hotoke.
 * Decision sends the edited hotoke through the model and emits DECISION on OnCloseView when the
 * callback runs; Cancel rebuilds the copies from the model, and Close emits CANCEL without sending
 * anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using CalbeTia.Manager;
using CalbeTia;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat;
using Brasatia.Tutorial;
using Brasatia.Protocol.DataFormat.UserData;


namespace Brasatia.Formation
{
	/// <summary>
	/// セット変更　舎利選択画面
	/// </summary>
	public class SeatListViewController : MonoBehaviour
	{
		/// <summary>
		/// 決定キャンセル
		/// </summary>
		public const Boolean DECISION = true;
		/// <summary>
		/// These are the values pushed through OnCloseView: DECISION after the equip response, and
		/// CANCEL from the return button.
		/// </summary>
		public const Boolean CANCEL = false;

		/// <summary>
		/// 編成家出情報
		/// </summary>
		public FormationModel model;

		/// <summary>
		/// 編成家出画面
		/// </summary>
		public SeatListView seatListView;

		/// <summary>
		/// 画面遷移管理
		/// </summary>
		public Subject<Boolean> OnCloseView;

		/// <summary>
		/// 選択中の仏
		/// </summary>
		public HotokeData targetHotoke { get; private set; }

		/// <summary>
		/// 現在所持している舎利
		/// </summary>
		public List<SeatData> allSeatListCopy { get; private set; }

		/// <summary>
		/// This is a deep copy, so equip edits never reach the caller's list; Cancel replaces it
		/// wholesale.
		/// </summary>
		public List<HotokeData> allHotokeListCopy { get; private set; }

		/// <summary>
		/// This is the slot that the next inventory pick fills. SelectSeat compares it with the
		/// enum default to decide whether a pick equips anything.
		/// </summary>
		private HotokeData.SeatSlotID lastSelectSeatSlotID;
		/// <summary>
		/// Set on every inventory pick and reset to 0 once that pick has been equipped.
		/// </summary>
		private int lastSelectSeatSerialID;
		/// <summary>
		/// Must run before any handler below, because it creates OnCloseView anew; listeners must
		/// subscribe after this call. The Rx subscriptions use AddTo(this), so they are disposed
		/// with this component.
		/// </summary>
		public void SetUp(List<SeatData> allSeatList,List<HotokeData> allHotokeList,int targetHotokeID)
		{
			//　初期化
			OnCloseView = new Subject<Boolean>();

			// The lists are copied so that edits stay local until Decision sends them.
			this.allSeatListCopy = CopyUtil.DeepCopy(allSeatList);
			this.allHotokeListCopy = CopyUtil.DeepCopy(allHotokeList);
			// targetHotoke is a separate copy of the matching entry, so edits to it are not seen
			// through allHotokeListCopy.
			this.targetHotoke = CopyUtil.DeepCopy(allHotokeListCopy.Find(each => each.data.hotoke_id == targetHotokeID));

			seatListView.Initialize();

			seatListView.characterImage.Id = targetHotokeID;
			seatListView.characterImage.Load();

			//　決定
			seatListView.decisionButton.SetPlaySE(SeId.ID_00001_CONFIRM);
			seatListView.decisionButton.onClick.AddListener(() => { Decision(); });

			//　キャンセル
			seatListView.cancelButton.OnClickAsObservable()
				.Subscribe(_ => Cancel(model.GetAllSeatList(),model.GetAllHotokeList(),targetHotokeID))
				.AddTo(this);
			//　戻る
			seatListView.returnButton.OnClickAsObservable()
				.Subscribe(_ => Close())
				.AddTo(this);
			//　ヘルプ
			seatListView.HelpButton.OnClickAsObservable()
				.Subscribe(_ => ShowHelp())
				.AddTo(this);
			//　所有シート枠
			seatListView.seatList.Initialize();
			// A tap on an inventory element goes to SelectSeat with that element's data.
			seatListView.seatList.OnSelectElement
				.Subscribe(element => SelectSeat(element.Data))
				.AddTo(this);

			//　インベントリストを更新
			UpdateInventorySeatIcon(allSeatListCopy, allHotokeListCopy);
			//　選択できる仏舎利の表示を更新
			UpdateSeatSlotIcon(allSeatListCopy, targetHotoke);
			//　一件目を選択
			SelectSeatIconSlot(HotokeData.SeatSlotID.slotID_1);
		}

		/// <summary>
		/// 元の編成に戻す
		/// </summary>
		/// <param name="allSeatList"></param>
		/// <param name="allHotokeList"></param>
		/// <param name="targetHotokeID"></param>
		private void Cancel(List<SeatData> allSeatList,List<HotokeData> allHotokeList,int targetHotokeID)
		{
			// Same rebuild as in SetUp, but the listeners are not added again, because the slot
			// icons already exist in the buffer.
			SoundConfigure.Play(SeId.ID_00002_CANCEL);
			//　大元のデータをコピー
			this.allSeatListCopy = CopyUtil.DeepCopy(allSeatList);
			this.allHotokeListCopy = CopyUtil.DeepCopy(allHotokeList);
			this.targetHotoke = CopyUtil.DeepCopy(allHotokeListCopy.Find(each => each.data.hotoke_id == targetHotokeID));

			UpdateInventorySeatIcon(allSeatListCopy, allHotokeListCopy);
			UpdateSeatSlotIcon(allSeatListCopy, targetHotoke);
			SelectSeatIconSlot(HotokeData.SeatSlotID.slotID_1);
		}

		private void Close()
		{
			SoundConfigure.Play(SeId.ID_00002_CANCEL);
			// Only notifies the listener; the edited copies are dropped and nothing is sent.
			OnCloseView.OnNext(CANCEL);
		}

		private void ShowHelp()
		{
			var seatHelp = Instantiate(AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.TUTORIAL, "SeatHelpPopup")).GetComponent<TutorialPopup>();
			seatHelp.Initialize();
			HeaderManager.SetFrontUI(seatHelp.gameObject);

			var rect = seatHelp.GetComponent<RectTransform>();
			var offset = Vector2.zero;
			seatHelp.GetComponent<RectTransform>().offsetMin = offset;
			// Zero offsets make the popup's rect fill its anchors. The same is done for the seat
			// detail popup.
			rect.offsetMax = offset;
		}

		/// <summary>
		/// 編集内容を通知
		/// </summary>
		private void Decision()
		{
			SendPartySeatRequest();
		}

		/// <summary>
		/// チュートリアル対策　送信完了時の処理を行う
		/// </summary>
		public void TutorialSeatDecision()
		{
			// Runs the completion path without sending a request: it unblocks input and emits
			// DECISION.
			ResponsePartySeatRequest();
		}

		/// <summary>
		/// チュートリアル対策　仏舎利移設中に所持仏舎利表示を更新
		/// </summary>
		/// <param name="seatList"></param>
		/// <param name="hotoke"></param>
		public void TutorialUpdateSeatIcon(List<SeatData> seatList, HotokeData hotoke)
		{
			UpdateSeatSlotIcon(seatList, hotoke);
		}

		/// <summary>
		/// Slot icons are created lazily, once per slot ID, and later calls reuse them from the
		/// buffer, so their listeners are attached only once. The visible count comes from the
		/// rarity master's seat_slot: a slot is shown only when its numeric value is at most that
		/// count. For example, with seat_slot 2, a slot whose value is 3 is hidden.
		/// </summary>
		private void UpdateSeatSlotIcon(List<SeatData> allSeatListData, HotokeData hotokeData)
		{
			var targetSlot = new[]
			{
				HotokeData.SeatSlotID.slotID_1,
				HotokeData.SeatSlotID.slotID_2,
				HotokeData.SeatSlotID.slotID_3
			};
			var highRaritySlotMin = MasterDataManager.Data.HotokeRarity.Find(each => each.rarity == hotokeData.Rarity).seat_slot;
			for (var i = 0; i < targetSlot.Length; i++)
			{
				var slotID = targetSlot[i];
				//　未作成ならばスロットを生成
				if (!seatListView.seatSlotIconBuffer.ContainsKey(slotID))
				{
					//　装着中のアイコン
					var addSeatIcon = Instantiate(seatListView.seatIconPref, seatListView.seatSlotHolder.transform);
					seatListView.seatSlotIconBuffer[slotID] = addSeatIcon;
					addSeatIcon.SetRemoveButton(false);
					addSeatIcon.Select(false);
					addSeatIcon.GetComponent<Button>().SetPlaySE(SeId.ID_00003_SELECT);
					// slotID is declared inside the loop, so each icon's closure keeps its own
					// slot.
					addSeatIcon.GetComponent<Button>().onClick.AddListener(() => SelectSeatIconSlot(slotID));

					addSeatIcon.removeButton.SetPlaySE(SeId.ID_00002_CANCEL);
					addSeatIcon.removeButton.onClick.AddListener(() => RemoveSeatIconSlot(slotID));

					//　ロングクリック追加
					if (addSeatIcon.gameObject.GetComponent<UILongPress>() == null)
					{
						addSeatIcon.gameObject.AddComponent<UILongPress>();
					}
					// OnLongPress is assigned rather than added, so a later assignment replaces
					// the handler.
					addSeatIcon.gameObject.GetComponent<UILongPress>().OnLongPress = () => LongClickElement(addSeatIcon);
				}

				// ホトケに装着する舎利を選択する
				if (hotokeData.GetSeatSerialID(slotID) != 0)
				{
					var targetSeatData = allSeatListData.Find(each => each.data.serial_id == hotokeData.GetSeatSerialID(slotID));
					seatListView.seatSlotIconBuffer[slotID].Load(targetSeatData);
					seatListView.seatSlotIconBuffer[slotID].SetEqupped(false);
					seatListView.seatSlotIconBuffer[slotID].SetRemoveButton(true);
					//　表示エフェクト適用
					var currentEvent = EventMaster.GetCurrentEventId;
					seatListView.seatSlotIconBuffer[slotID].ShowLimitedEffect(EventLimitedEffect.GetSpecialEffectTarget(currentEvent, targetSeatData.data.seat_id, EventLimitedEffectMaster.SourceType.SEAT));
				}
				else
				{
					seatListView.seatSlotIconBuffer[slotID].Clear();
				}
				// The highlight follows lastSelectSeatSlotID, so a redraw keeps the current
				// selection visible.
				seatListView.seatSlotIconBuffer[slotID].Select(this.lastSelectSeatSlotID == slotID);

				// スロット数が足りない場合
				seatListView.seatSlotIconBuffer[slotID].gameObject.SetActive((int)slotID <= highRaritySlotMin);
			}
		}

		/// <summary>
		/// Opens the detail popup only when none is open and the pressed icon holds a seat. The
		/// popup pages through the seats in slot icons that hold data, starting at the pressed one.
		/// </summary>
		private void LongClickElement(SeatIconSlot addSeatIcon)
		{
			if (seatListView.seatDetailPopup == null && addSeatIcon.SeatData != null)
			{
				seatListView.seatDetailPopup = Instantiate(seatListView.seatDetailPopupPref);
				//　装着中のUI表示
				var seatList = seatListView.seatSlotIconBuffer.Where(each => each.Value.SeatData != null).Select(each => each.Value.SeatData).ToList();

				HeaderManager.SetFrontUI(seatListView.seatDetailPopup.gameObject);

				var rect = seatListView.seatDetailPopup.GetComponent<RectTransform>();
				var offset = Vector2.zero;
				seatListView.seatDetailPopup.GetComponent<RectTransform>().offsetMin = offset;
				rect.offsetMax = offset;

				//　スキル詳細、装着解除している所持舎利
				seatListView.seatDetailPopup.list = seatList;
				seatListView.seatDetailPopup.selectIndex = seatList.IndexOf(addSeatIcon.SeatData);
				//　解放してよいかどうか
				seatListView.seatDetailPopup.onResultDestory = true;
				seatListView.seatDetailPopup.Initialize();

				// 詳細画面から戻ってきたら編成画面を更新
				seatListView.seatDetailPopup.OnResult
						.Where(result => result == CommonPopup.Result.CLOSE)
						.Subscribe(_ =>
						{
							foreach (var seat in seatList)
							{
								// Protection may have been toggled in the popup, so each flag is
								// copied back from GameData into the local copies.
								seat.data.is_protected = GameData.Instance.seat.First(s => s.serial_id == seat.SerialID).is_protected;
							}

							// 装着.未装着.隠しエフェクトを表示する
							UpdateInventorySeatIcon(allSeatListCopy, allHotokeListCopy);
							//　プロテクト更新
							var allSeatInList = this.seatListView.seatList.elementBuffer
									.Select(each => each.Data)
									.ToList();
							foreach (var seat in allSeatInList)
							{
								seat.data.is_protected = GameData.Instance.seat.First(s => s.serial_id == seat.SerialID).is_protected;
							}
							// The inventory is redrawn with the refreshed flags, and refreshSelect
							// is passed so the selection display is updated too.
							this.seatListView.seatList.UpdateElement(allSeatInList, refreshSelect: true);
						})
						.AddTo(seatListView.seatDetailPopup);
			}
		}

		/// <summary>
		/// 装着外す処理
		/// </summary>
		/// <param name="slotID"></param>
		private void RemoveSeatIconSlot(HotokeData.SeatSlotID slotID)
		{
			// This removes the seat from the copy only. The slot stays selected afterwards, so the
			// next pick refills it.
			targetHotoke.RemoveSeat(slotID);
			UpdateInventorySeatIcon(allSeatListCopy, allHotokeListCopy);
			UpdateSeatSlotIcon(allSeatListCopy, targetHotoke);
			SelectSeatIconSlot(slotID);
		}

		/// <summary>
		/// Records the slot, highlights it and redraws the slots. UpdateSeatSlotIcon runs before
		/// the buffer is indexed, so the key for slotID exists even on the first call.
		/// </summary>
		private void SelectSeatIconSlot(HotokeData.SeatSlotID slotID)
		{
			// 選択スロットIDを記録
			this.lastSelectSeatSlotID = slotID;
			// スロット更新
			var keyList = seatListView.seatSlotIconBuffer.Keys.ToList();
			keyList.ForEach(key => seatListView.seatSlotIconBuffer[key].Select(key == lastSelectSeatSlotID));
			// 所持酒リスト更新（装着・未装着）
			UpdateSeatSlotIcon(allSeatListCopy, targetHotoke);
			// 効果を更新
			seatListView.UpdateText(seatListView.seatSlotIconBuffer[slotID].SeatData);

			seatListView.seatSlotIconBuffer[slotID].Select(true);
		}

		private void UpdateInventorySeatIcon(List<SeatData> seatListData, List<HotokeData> allHotokeData)
		{
			seatListView.seatList.UpdateElement(seatListData);
			// Marks the entries equipped on targetHotoke. This reads the field, not the list
			// parameter.
			seatListView.seatList.elementBuffer.ForEach(each => each.Select(targetHotoke.IsContainsSeatSerialID(each.Data.SerialID)));
			// The counter shows the number of owned seats, whether equipped or not.
			seatListView.seatNumText.text = seatListData.Count.ToString();
		}

		/// <summary>
		/// 所持酒リストの舎利が選択される
		/// </summary>
		/// <param name="seatData"></param>
		private void SelectSeat(SeatData seatData)
		{
			// The serial ID is stored first, so ChangeSeat below receives the picked seat.
			lastSelectSeatSerialID = seatData.data.serial_id;

			// With no slot selected (the default 0), picking a relic only updates the description
			// and does not equip it.
			if (lastSelectSeatSlotID != default(HotokeData.SeatSlotID))
			{
				// Equips into the copied hotoke only. The server learns of it only through
				// SendPartySeatRequest.
				targetHotoke.ChangeSeat(lastSelectSeatSlotID, lastSelectSeatSerialID);
				lastSelectSeatSerialID = 0;
				UpdateInventorySeatIcon(allSeatListCopy, allHotokeListCopy);
			}
			// 表示されてる舎利を更新
			UpdateSeatSlotIcon(allSeatListCopy, targetHotoke);
			// 説明文を更新
			seatListView.UpdateText(seatData);
		}

		/// <summary>
		/// HTTP送信(仏に装着する舎利の保存)
		/// </summary>
		private void SendPartySeatRequest()
		{
			/* 二重操作防止 */
			SceneSystemManager.SetInputBlocking(true);

			model.SendProtocolEquipSeat(targetHotoke, ResponsePartySeatRequest);

			OrganizeVoiceData organizeVoiceData = new OrganizeVoiceData(targetHotoke.HotokeID);
			// The voice starts right after the request is sent, without waiting for the response.
			StartCoroutine(organizeVoiceData.PlayVoice(organizeVoiceData.GetSoundID(VoiceId.ID_02301_FORMATION_EQUIP_JINZA)));
		}

		/// <summary>
		/// 編成状況より更新
		/// </summary>
		private void ResponsePartySeatRequest()
		{
			/* 二重操作防止 */
			SceneSystemManager.SetInputBlocking(false);

			// Unblocks input before notifying, so the listener receives the close with input
			// enabled.
			OnCloseView.OnNext(DECISION);
		}
	}

	/// <summary>
	/// 万屋　仏舎利選択　要素
	/// </summary>
	public class SeatNodeElement : Element<SeatData>
	{
		public Text seatName;
		public Text seatDescription;
		public GameObject hotokeIconHolder;
		public GameObject seatIconHolder;

		public HotokeIcon hotokeIconPref;
		public SeatImage seatIconPref;

		public HotokeIcon hotokeIcon;
		public SeatImage seatIcon;
		/// <summary>
		/// Creates the two icons that SetData and Clear use, so it must run before either of them.
		/// </summary>
		public override void Initialize()
		{
			hotokeIcon = Instantiate(hotokeIconPref, hotokeIconHolder.transform);
			seatIcon = Instantiate(seatIconPref, seatIconHolder.transform);
		}

		public override void Clear()
		{
			hotokeIcon.Clear();
			seatIcon.Clear();
		}

		public override void SetData(SeatData data)
		{
			this.Data = data;
			seatName.text = Data.GetMasterData().name;
			var skill = new SkillData(data.GetMasterData().skill_id);
			seatDescription.text = skill.Description;
			seatDescription.text = skill.Description;
			seatIcon.Load(data);
			//　装着している場合
			var serial_id = Data.SerialID;
			// The equipping hotoke is looked up in GameData, not in this screen's copies, so
			// unsaved edits are not reflected here.
			var hotoke = GameData.Instance.hotoke.Find(each => each.seat_slot1 == serial_id || each.seat_slot2 == serial_id || each.seat_slot3 == serial_id);
			// When no hotoke holds this seat, the hotoke icon is left as it is.
			if (hotoke != null)
			{
				//　解放してよいかどうか
				hotokeIcon.Load(hotoke, true, true);
			}
		}
	}

	/// <summary>
	/// Binds the seat element type to the generic list that SeatListView uses.
	/// </summary>
	public class SeatNodeElementList : ElementList<SeatNodeElement, SeatData>
	{

	}

	/// <summary>
	/// 詳細ポップアップ用　所持仏舎利、装着仏舎利のビュー
	/// </summary>
	public class SeatSlotView : MonoBehaviour
	{
		public GameObject contens;
		public Text seatName;
		public CommonIconImage seatImage;
		public Image rarityFrame;
		public Sprite rarity3Frame;
		public Sprite rarity4Frame;
		public Sprite rarity5Frame;

		[Header("---SlotIDを設定---")]
		public HotokeData.SeatSlotID seatSlotID;

		/// <summary>
		/// This is null after Clear, and callers use that to tell an empty slot.
		/// </summary>
		public SeatData seatData { get; private set; }

		public void Load(SeatData seatData)
		{
			this.seatData = seatData;
			seatImage.assetBundleID = AssetbundleID.SEATICON;
			// The icon file name is the seat ID padded to six digits; for example, ID 42 gives
			// "slot_000042".
			seatImage.fileName = string.Format("slot_{0:D6}", seatData.SeatID);
			seatImage.Load();
			// Rarity 3 or below uses the first frame, rarity 4 uses the second, and anything
			// higher uses the third.
			if (seatData.GetMasterData().rarity <= 3)
			{
				this.rarityFrame.sprite = rarity3Frame;
			}
			else if (seatData.GetMasterData().rarity <= 4)
			{
				this.rarityFrame.sprite = rarity4Frame;
			}
			else
			{
				this.rarityFrame.sprite = rarity5Frame;
			}

			this.contens.SetActive(true);
		}

		public void Clear()
		{
			// Hides the contents but keeps the loaded sprite and frame until the next Load.
			this.seatData = null;
			contens.SetActive(false);
		}
	}
}
