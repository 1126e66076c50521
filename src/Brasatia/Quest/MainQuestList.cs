/*
 * Adds a grade tab and one button per grade to the quest list; each button shows progress and a
 * lotus sprite. Choosing a tab refills the list with that grade's quests, and SetArea also loads
 * the area picture and name.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using System.Collections.Generic;

namespace Brasatia.Quest
{
	public class MainQuestList : QuestList
	{
		/// <summary>
		/// Because this is a struct, Find returns a copy, but the Text, Image and Button inside
		/// still point to the shared UI objects, so changes made through the copy appear on screen.
		/// </summary>
		[Serializable]
		struct GradeButtonPair
		{
			public int grade;
			public Text progress;
			public Image lotus;
			public Button button;
		}
		[SerializeField]
		List<GradeButtonPair> gradeButtonPair;

		public TabController questGradeTab;
		public Text AreaName;
		public LargeAreaImage areaImage;
		public override void Initialize()
		{
			this.questGradeTab.Initialize();
			base.Initialize();
			// The tab index picks a pair by position, so gradeButtonPair must be in tab order.
			questGradeTab.OnTabSelect.Subscribe(selectIdx =>
			{
				UpdateElement(AreaData.GetGradeQuestList(gradeButtonPair[selectIdx].grade).QuestList);
			}).AddTo(this);
		}

		public override void SetArea(AreaData areaData, int questID, int grade = 1)
		{
			// Grade counts from 1 and the tab index from 0: grade 2 selects tab 1.
			this.questGradeTab.TabSelect(grade - 1);


			base.SetArea(areaData, questID, grade);
			areaImage.status = areaData.GetAreaStatus();
			areaImage.areaID = areaData.AreaID;
			areaImage.Load();
			areaImage.SetNativeSize();
			AreaName.text = areaData.GetMaster().name;
			SetGradeButton(1);
			SetGradeButton(2);
			SetGradeButton(3);
		}

		/// <summary>
		/// Needs a pair for this grade. Progress 40 shows "40%", progress 100 gets the clear lotus,
		/// and a grade that is not open disables its button and shows the lock.
		/// </summary>
		void SetGradeButton(int grade)
		{
			var gradeQuestList = AreaData.GetGradeQuestList(grade);
			var selectButton = gradeButtonPair.Find(each => each.grade == grade);
			selectButton.progress.text = gradeQuestList.Progress.ToString() + "%";
			if (gradeQuestList.IsOpenGrade())
			{
				selectButton.button.interactable = true;
				selectButton.lotus.sprite = gradeQuestList.Progress == 100 ? clearStatus : openStatus;
			}
			else
			{
				selectButton.button.interactable = false;
				selectButton.lotus.sprite = lockStatus;
			}
			selectButton.lotus.SetNativeSize();
		}

		protected override void SelectElement(QuestNode node)
		{
			base.SelectElement(node);
		}
	}
}
