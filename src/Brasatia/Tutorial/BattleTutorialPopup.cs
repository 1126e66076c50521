/*
 * A slide viewer popup. Initialize shows the first slide and wires the left and right buttons to
 * step one slide at a time; ChangeIndex clamps the index and hides the arrow at each end.
 */
using CalbeTia;
using Brasatia.Common;
using System;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Brasatia.Tutorial
{
	public class BattleTutorialPopup : CommonPopup
	{
		public Image baseImage;
		public List<Sprite> slideImage;
		public Button leftBtn;
		public Button rightBtn;

		private int currentIdx;

		public override void Initialize()
		{
			base.Initialize();

			ChangeIndex(0);

			leftBtn.OnClickAsObservable().Subscribe(_ =>
			{
				ChangeIndex(currentIdx - 1);
				
			}).AddTo(this);

			rightBtn.OnClickAsObservable().Subscribe(_ =>
			{
				ChangeIndex(currentIdx + 1);

			}).AddTo(this);
		}

		public void ChangeIndex(int index)
		{
			// With 3 slides, index -1 becomes 0 and 3 becomes 2, so clicks at either end leave the
			// current slide in place.
			currentIdx = Mathf.Clamp(index, 0, slideImage.Count - 1);
			baseImage.sprite = slideImage[currentIdx];

			leftBtn.gameObject.SetActive(currentIdx != 0);
			rightBtn.gameObject.SetActive(currentIdx != slideImage.Count - 1);
		}
	}
}
