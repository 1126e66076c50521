/*
 * Shows one piece of equipment in a slot. Load stores the EquipData, loads its image (the awakened
 * variant when flagged), picks a frame sprite by rarity and reveals the contents. Clear sets
 * equipData back to null and hides the contents, so code reading equipData must allow for null.
 */
using Brasatia.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Formation {
	/// <summary>[使用多数コンポーネント]装備スロットで使われるスクリプト</summary>
	public class EquipSlotView : MonoBehaviour {

		public GameObject contens;

		public EquipSlotIconImage equipImage;

		public Image rarityFrame;

		public Sprite rarity3Frame;
		public Sprite rarity4Frame;
		public Sprite rarity5Frame;

        public GameObject enforce;


        [Header("---SlotIDを設定---")]
		public HotokeData.EquipSlotID equipSlotID;

		public EquipData equipData { get; private set; }

		public void Load(EquipData equipData) {
			this.equipData = equipData;

			// 画像
			equipImage.Id = equipData.EquipID;
			equipImage.IsAwake = equipData.IsAwakeningImage;
			equipImage.Load();

			// Rarity 3 or below uses the rarity 3 frame, 4 uses the rarity 4 frame, and anything
			// higher uses the rarity 5 frame, so a rarity of 6 also gets the rarity 5 frame.
			if(equipData.GetMasterData().rarity <= 3) {
				this.rarityFrame.sprite = this.rarity3Frame;
			} else if (equipData.GetMasterData().rarity <= 4) {
				this.rarityFrame.sprite = this.rarity4Frame;
			} else {
				this.rarityFrame.sprite = this.rarity5Frame;
			}

			contens.SetActive(true);
		}

		public void Clear() {
			this.equipData = null;
			contens.SetActive(false);
		}

	}
}
