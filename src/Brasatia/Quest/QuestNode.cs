/*
 * Shows one quest in a list. SetData fills in the name, element symbol, pollution and route
 * counter, picks the background by clear status, sets half-step difficulty icons, then shows the
 * content and enables the button. Clear drops the data, hides the content and disables the button,
 * and Select mirrors the selection onto the frame.
 */
using Brasatia.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Quest
{
	public class QuestNode : Brasatia.Common.Element<AbstractQuestData>
	{
		public GameObject contens;
		public Text questName;
		public GameObject selectFrame;
		public ElementSymbolImage elementSymbolImage;
		public Text pollution;
		public Text routeNum;
		public List<Image> difficulty;
		public Sprite difficultyOn;
		public Sprite difficultyOff;
		public Sprite difficultyHalf;
		public Image bg;
		public Sprite bgOpen;
		public Sprite bgLock;
		public Sprite bgClear;
		public override void SetData(AbstractQuestData data)
		{
			base.Data = data;
			if (this.questName!=null)
			{
				this.questName.text = base.Data.QuestName();
			}
			this.elementSymbolImage.Id = data.EnemyAttribute();
			this.elementSymbolImage.Load();
			if (this.bg!=null)
			{
				// Open and cleared quests show the route counter and locked quests hide it; any
				// status other than open or close is drawn as cleared.
				if (base.Data.GetClearStatus == AbstractQuestData.ClearStatus.open)
				{
					this.bg.sprite = this.bgOpen;
					if (this.routeNum!=null) this.routeNum.gameObject.SetActive(true);
				}
				else if (base.Data.GetClearStatus == AbstractQuestData.ClearStatus.close)
				{
					this.bg.sprite = this.bgLock;
					if (this.routeNum!=null) this.routeNum.gameObject.SetActive(false);
				}
				else
				{
					this.bg.sprite = this.bgClear;
					if (this.routeNum!=null) this.routeNum.gameObject.SetActive(true);
				}
			}
			this.pollution.text = data.Pollution().ToString();
			if (this.routeNum!=null)
			{
				this.routeNum.text = string.Format("{0}/{1}", data.RouteNum, data.RouteMax());
			}
			this.contens.SetActive(value: true);
			base.GetComponent<Button>().enabled = true;
			// Each icon covers two difficulty points. With Difficulty() 5 and three icons, icons 1
			// and 2 are full (5 ≥ 2, 5 ≥ 4) and icon 3 is half (5 == 5).
			for (int num = 1; num <= difficulty.Count; num++)
			{
				if (data.Difficulty() >= num * 2)
				{
					difficulty[num - 1].sprite = difficultyOn;
				}
				else if (data.Difficulty() == num * 2 - 1)
				{
					difficulty[num - 1].sprite = difficultyHalf;
				}
				else
				{
					difficulty[num - 1].sprite = difficultyOff;
				}
			}
			// Every refill leaves the node unselected.
			Select(val: false);
		}
		public override void Clear()
		{
			base.Data = null;
			contens.SetActive(false);
			base.GetComponent<Button>().enabled = false;
		}
		public override void Select(bool val)
		{
			base.Select(val);
			selectFrame.SetActive(val);
		}
	}
}
