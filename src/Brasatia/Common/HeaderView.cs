/*
 * Holds the header's serialized references: texts, slider, background sprites, buttons, groups,
 * badges and a scene-id-to-title table. It exposes them read-only to HeaderController, which holds
 * all the logic.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CalbeTia.Object;
namespace Brasatia.Common
{
	/// <summary>
	/// Non-generic subclasses let Unity serialize these key/value pairs and the table in the
	/// inspector.
	/// </summary>
	[System.Serializable]
	public class SceneTitlePair : Serialize.KeyAndValue<string, GameObject>
	{
		public SceneTitlePair(string key, GameObject value) : base(key, value)
		{

		}
	}

	[System.Serializable]
	public class HaderTitleTable : Serialize.TableBase<string, GameObject, SceneTitlePair>
	{

	}

	/// <summary>
	/// Headerの表示依存処理
	/// </summary>
	public class HeaderView : MonoBehaviour
	{
		public Text textUserLevel;
		public Text textUserName;
		public Text textDiamond;
		public Text textCoin;
		public Text textFunitureCoin;
		public Slider expSlider;

		/// <summary>
		/// Indexed by HeaderViewBGType cast to int, so the array order must match that enum.
		/// </summary>
		public Sprite[] headerBGSprites;
		public Image headerBGImage;

		[SerializeField]
		private Button _flowerButton;
		[SerializeField]
		private Button _chargeButton;
		[SerializeField]
		private Button _letterButton;
		[SerializeField]
		private Button _receiveButton;
		[SerializeField]
		private Button _menuButton;

		[SerializeField]
		private GameObject _mainGroup;
		[SerializeField]
		private GameObject _homeButtonGroup;

		public GameObject _letterBadge;
		public GameObject _receiveBadge;
		public GameObject _bookBadge;

		[SerializeField]
		private HaderTitleTable _titleTable;

		public Button flowerButton {
			get {
				return _flowerButton;
			}
		}
		public Button chargeButton {
			get {
				return _chargeButton;
			}
		}
		public Button letterButton {
			get {
				return _letterButton;
			}
		}
		public Button receiveButton {
			get {
				return _receiveButton;
			}
		}
		public Button menuButton {
			get {
				return _menuButton;
			}
		}
		public GameObject mainGroup {
			get {
				return _mainGroup;
			}
		}
		public GameObject homeButtonGroup {
            get
            {
                return _homeButtonGroup;
            }
		}

		/// <summary>
		/// Each access calls GetTable again rather than caching the dictionary.
		/// </summary>
		public Dictionary<string, GameObject> titleTable
		{
			get
			{
				return _titleTable.GetTable();
			}
		}

		public Dictionary<string, GameObject>.ValueCollection titleList
		{
			get
			{
				return _titleTable.GetTable().Values;
			}
		}

		/// <summary>
		/// Returns null for a null id or an unlisted one; HeaderController logs that case instead
		/// of failing. The first swap, with a null _prevSceneId, takes this path.
		/// </summary>
		public GameObject title(string id)
		{
			if(id == null)
			{
				return null;
			}
			if(!titleTable.ContainsKey(id))
			{
				return null;
			}
			return titleTable[id];
		}
	}
}
