/*
 * Drives one equipment slot on the formation screen. Initialize creates the icon, Load fills it
 * from EquipData and switches the slot from its empty look to the equipped look, and Clear
 * switches it back. Select toggles the highlight frames and, when the icon holds equipment, shows
 * the special effect tied to the current event. Load, Clear and Select all use equipIcon, which
 * Initialize creates when the holder is empty.
 */
using Brasatia.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Brasatia.Formation {

	/// <summary>実装機能_装備スロット</summary>
	public class EquipSlot : MonoBehaviour {

		/// <summary>装備アイコンを表示するオブジェクト</summary>
		public GameObject equipIconHolder;

		/// <summary>装備アイコン</summary>
		public EquipIcon equipIcon;

		public EquipIcon equipIconPref;

		/// <summary>空欄</summary>
		public GameObject empty;

		/// <summary>装備削除ボタン</summary>
		public Button removeButton;

		/// <summary>枠のオブジェクト(黄枠で表示されているもの)</summary>
		public GameObject selectedFrame;

		public GameObject enforce;

		/// <summary>初期化</summary>
		public void Initialize() {

			// The icon is created from the prefab only when the holder has no children; otherwise
			// equipIcon must already refer to an existing icon.
			if (this.equipIconHolder.transform.childCount == 0) {
				equipIcon = Instantiate(equipIconPref, equipIconHolder.transform);
			}
		}

		/// <summary>装備スロットに装備データをロードする</summary>
		public void Load(EquipData equipData) {

			this.equipIcon.gameObject.SetActive(true);

			this.equipIcon.Load(equipData);
            this.equipIcon.rarityFlame.gameObject.SetActive(true);
            this.equipIcon.rarityImage.gameObject.SetActive(true);

            // Both the rarity frame and the rarity icon are drawn at size M from the raw equipment
            // data.
            this.equipIcon.SetRarityFrame(equipData.data, Partner.SIZE.M);
            this.equipIcon.SetRarityIcon(equipData.data, Partner.SIZE.M);

            this.removeButton.gameObject.SetActive(true);
			this.empty.SetActive(false);
			this.selectedFrame.SetActive(false);

			// 装備のスペシャルエフェクト
			equipIcon.SetSpecialEffect ();
		}

		/// <summary>装備スロットの装備データをクリアする</summary>
		public void Clear() {

			this.equipIcon.Clear();
			
			
			this.equipIcon.gameObject.SetActive(false);
			this.empty.SetActive(true);
			this.selectedFrame.SetActive(false);
			this.removeButton.gameObject.SetActive(false);
			// Besides undoing what Load shows, Clear also hides the enforce object.
			enforce.gameObject.SetActive(false);
		}

		/// <summary>枠の点滅を制御</summary>
		public void Select(bool val) {

			// 未所持の場合にも枠は光らせたいので非表示にしない
			if (empty.activeInHierarchy) {
				// The slot's own frame is toggled only while the empty placeholder is active, so
				// an empty slot can still be highlighted. The icon's frame below is toggled in
				// every case.
				selectedFrame.SetActive(val);
			}
			this.equipIcon.selectedFrame.gameObject.SetActive(val);

			// Without equipment there is no ID to look up an event effect, so the method stops
			// after setting the frames.
			if (equipIcon.EquipData == null) {
				return;
			}

			int currentEventId = Common.Master.EventMaster.GetCurrentEventId;

			// The effect target is resolved from the current event ID, the equipment ID and the
			// EQUIP source type, then passed to the icon to show.
			var target = EventLimitedEffect.GetSpecialEffectTarget (currentEventId, equipIcon.equipData.EquipID,
				Common.Master.EventLimitedEffectMaster.SourceType.EQUIP);


			equipIcon.ShowSpecialEffect (target);
		}

	}
}
