/*
 * Holds references for the praise result effect: two close buttons, point and limit texts, and
 * success and failure objects. Nothing here fills or toggles them; the lifecycle overrides do
 * nothing.
 */
using System.Collections;

using CalbeTia.MVC;

using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden
{
	/// <summary>
	/// ほめる結果を返す演出
	/// </summary>
	public class FriendPraiseResultView : ViewBase
	{
		public Button circleCloseButton;
		public Button roundedCornersCloseButton;
		public Text getPointText;
		public Text limitText;
		public GameObject successView;
		public GameObject failedView;

		protected override IEnumerator Initialize()
		{
			yield return null;
		}

		/// <summary>
		/// UIのローカライズを行う
		/// </summary>
		/// <returns></returns>
		protected override IEnumerator InitializeLocalizingUI()
		{
			yield return null;
		}

		protected override void Release() { }
	}
}
