using UnityEngine;
using UnityEngine.UI;
using CalbeTia.Object;
using CalbeTia.MVC;
using Brasatia.Protocol.DataFormat.Common;

namespace Brasatia.Friend
{
	/// <summary>
	/// Friendウィンドウ内布石用カラム
	/// </summary>
	public class FriendMiniColumnView : MonoBehaviour
	{
		/// <summary>
		/// 初期化時
		/// </summary>
		private void Start()
		{
		}

		/// <summary>
		/// 表示更新
		/// </summary>
		private void Update()
		{
		}
	}
}
