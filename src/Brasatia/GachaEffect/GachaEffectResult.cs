/*
 * Builds the list view of a multi-pull gacha result. Initialize creates one icon column under
 * _content for each entry in list, handing equipDetail to each for long presses, then wires the
 * return button and hides the view. list must be assigned before Initialize runs, and showing the
 * view afterwards means setting visible to true.
 */
namespace Brasatia.GachaEffect
{
    using CalbeTia;
    using Brasatia.Common;
    using CalbeTia.MVC;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

	public class GachaEffectResult : ViewBase
	{
		[SerializeField]
		Transform _content;

		public Dictionary<int, GachaEffectData> list;

        public EquipDetailPopUp equipDetail;

		public Button returnButton;

		/// <summary>
		/// trueでアニメーション、falseで終了
		/// </summary>
		public bool visible
		{
			get
			{
			return gameObject.activeSelf;
			}
			set
			{
				gameObject.SetActive(value);
			}
		}

		public void OnClick()
		{
			visible = false;
		}

		protected override IEnumerator Initialize()
		{
			var loadIcon = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.GACHA_EFFECT, "10gacha_result");
			foreach (var data in list.Values)
			{
				var iconColumn = Instantiate(loadIcon, _content);
				iconColumn.GetComponent<GachaResultIconColumn>().SetData(data, equipDetail);
				// アイコンをセット、リスナーをセット
			}
			yield return null;

			returnButton.onClick.AddListener(() => OnClick());
			visible = false;
			yield return null;
		}

		protected override IEnumerator InitializeLocalizingUI()
		{
			yield return null;
		}

		protected override void Release()
		{
		}
	}
}
