/*
 * Socket panel that scales its face image, background, skill grid cells and equipment slots by a
 * ratio. Initialize caches the rect transforms and the grid layout. UpdateCellSize runs Initialize
 * first if that has not happened yet, then applies each scaling step in turn.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using CalbeTia.Net;
using CalbeTia.Object;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Brasatia.Common;

namespace Brasatia.Formation
{
	public class CharacterSokcetView : ViewBase
	{
		public Image equipImage;

		public Image charaFace;

		public GameObject skillSlotHolder;
		public GameObject equipSlotHolder;

		RectTransform thisObjectRect;
		RectTransform backgroundRect;
		RectTransform charaFaceRect;
		GridLayoutGroup gridLayoutGroup;
		protected override IEnumerator Initialize()
		{
			thisObjectRect = GetRect(gameObject);
			backgroundRect = GetRect(equipImage.gameObject);
			charaFaceRect = GetRect(charaFace.gameObject);
			gridLayoutGroup = skillSlotHolder.GetComponent<GridLayoutGroup>();
			yield return null;
		}

		protected override IEnumerator InitializeLocalizingUI()
		{
			yield return null;
		}

		protected override void Release()
		{
		}
		RectTransform GetRect(GameObject obj)
		{
			return obj.GetComponent<RectTransform>();
		}
		RectTransform GetRect(Transform obj)
		{
			return obj.GetComponent<RectTransform>();
		}
		public void UpdateCellSize(float ratio)
		{
			if (gridLayoutGroup == null)
			{
				// A coroutine runs synchronously up to its first yield, so the cached fields are
				// set before the scaling calls below.
				StartCoroutine(Initialize());
			}
			SetFaceImage(ratio);
			SetBG(ratio);
			SetLayoutGroup(ratio);
			SetEquipSlot(ratio);

		}
		void SetFaceImage(float ratio)
		{
			// Each call scales the current size, so ratios compound: a height of 100 scaled by
			// 0.85 becomes 85, and a second 0.85 call gives 72 after flooring.
			int h = Mathf.FloorToInt(charaFaceRect.sizeDelta.y * ratio);
			Vector2 sizeDelta = charaFaceRect.sizeDelta;
			sizeDelta.y = h;
			charaFaceRect.sizeDelta = sizeDelta;
		}

		void SetBG(float ratio)
		{
			backgroundRect.localPosition = SetPositionY(backgroundRect.localPosition, ratio);
			int h = Mathf.FloorToInt(backgroundRect.sizeDelta.y * ratio);
			Vector2 sizeDelta = backgroundRect.sizeDelta;
			sizeDelta.y = h;
			backgroundRect.sizeDelta = sizeDelta;
		}
		void SetLayoutGroup(float ratio)
		{
			// Zeroing both offsets makes this rect match its anchors exactly.
			thisObjectRect.offsetMax = thisObjectRect.offsetMin = Vector2.zero;
			Vector2 size = gridLayoutGroup.cellSize;
			size.y = Mathf.FloorToInt(gridLayoutGroup.cellSize.y * ratio);
			gridLayoutGroup.cellSize = size;
		}
		void SetEquipSlot(float ratio)
		{
			equipSlotHolder.transform.localPosition = SetPositionY(equipSlotHolder.transform.localPosition, ratio);
			var count = equipSlotHolder.transform.childCount;
			for (int i = 0; i < count; i++)
			{
				var elem = GetRect(equipSlotHolder.transform.GetChild(i));
				// Unlike the other steps, each equip slot is scaled in both width and height, with
				// no flooring.
				Vector2 size = elem.sizeDelta * ratio;
				elem.sizeDelta = size;
			}

		}

		Vector3 SetPositionY(Vector3 pos, float ratio)
		{
			// Only y is scaled, so a position of (10, 40) with a ratio of 0.5 becomes (10, 20).
			pos.y *= ratio;
			return pos;
		}
	}
}
