/*
 * Starts the hotoke album list screen by initializing its list view controller and then yielding
 * one frame. Release does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using Brasatia;
using Brasatia.Common.Master;
using Brasatia.Protocol.Album.Get;
using UnityEngine;

namespace Brasatia.Album
{
	/// <summary>
	/// 仏アルバム一覧画面制御処理.
	/// </summary>
	public class HotokeListController : MonoBehaviour
	{
		/// <summary>
		/// 仏アルバム一覧ビュー.
		/// </summary>
		public HotokeListViewController hotokeListViewController;

		/// <summary>
		/// 初期化. 
		/// </summary>
		/// <returns>The initialize.</returns>
		public IEnumerator Initialize()
		{
			hotokeListViewController.Initialize();
			yield return null;
			yield break;
		}

		public void Release()
		{
		}
	}
}
