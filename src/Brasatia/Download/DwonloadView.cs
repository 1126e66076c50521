/*
 * Download screen view with a progress slider, a percentage label and a tips image. SetDenominator
 * has to be called before SetNumerator, because the percentage divides by the stored maximum.
 */
using CalbeTia;
using CalbeTia.MVC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Download
{
	public class DwonloadView : ViewBase
	{
		[SerializeField]
		private Slider _dwonloadBar;
		[SerializeField]
		private Text _progressText;
		[SerializeField]
		private Image _tipsImage;

		private float _max;
		private float _dlNum;

		/// <summary>
		/// 画像張り替え
		/// </summary>
		/// <param name="img"></param>
		public void SetImage(Sprite img)
		{
			_tipsImage.sprite = img;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		/// <returns></returns>
		protected override IEnumerator Initialize()
		{
			yield return null;
		}

		protected override IEnumerator InitializeLocalizingUI()
		{
			yield return null;
		}

		public void SetDenominator(int max)
		{
			_max = max;
			_dwonloadBar.maxValue = _max;
		}


		public void SetNumerator(int num)
		{
			_dlNum = num;
			// 今は％表示だけ
			float per = (_dlNum / _max) * 100;

			_progressText.text = (int)per + "%";
			// The slider takes the raw count rather than the percentage, because its maxValue is
			// the same maximum.
			_dwonloadBar.value = _dlNum;
		}

		protected override void Release()
		{
		}

	}
}
