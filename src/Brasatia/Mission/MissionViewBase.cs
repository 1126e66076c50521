/*
 * Builds the list of mission rows for one mission category and keeps it in step with the user's
 * mission progress. Show must run first, because ViewInit, row creation and the close request all
 * read the model and category it stores. ViewInit filters, orders and re-creates the rows. Closing
 * missions goes through the model, and the reward popup's callback rebuilds the list through
 * MissionListUpdate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.UI;
using Brasatia.ItemInventory;
using Brasatia.Mission;
using Brasatia.Protocol.DataFormat.UserData;
using CalbeTia;
using UnityEngine.Events;
using CalbeTia.CommunicationProtocol;
using CalbeTia.Manager;
using UnityEngine.EventSystems;

namespace Brasatia.Mission
{
	public abstract class MissionViewBase : MonoBehaviour
	{
		public MissionDataView dataViewPref;
		public List<MissionDataView> dataViewList;
		public RectTransform cntentHolder;
		public MissionData data;
		public List<MissionMaster> missionMasterList;
		public Image subAttentionImage;
		public GetRewardPopup getRewardPopup;

		private MissionModel model;
		protected MissionCategory category;

		public abstract IEnumerator Initialize(MissionData data);

		public virtual void Show(MissionModel model, MissionCategory category)
		{
			this.model = model;
			this.category = category;
		}

		public void ViewInit(MissionData data)
		{
			this.data = data;

			// The attention badge is updated before sorting, because it depends only on which
			// missions are in the category and not on their order.
			missionMasterList = data.SelectedCategoryMission(category);
			UpdateSubAttention();
			missionMasterList = MissionSort(missionMasterList);

			// Old rows are destroyed and the list is emptied before new rows are made, so calling
			// this again does not stack duplicate rows.
			dataViewList.ForEach(each =>
			{
				Destroy(each.gameObject);
			});

			dataViewList.Clear();
			missionMasterList.ForEach(each =>
			{
				DataViewInitializ(each);
			});
		}

		public virtual void DataViewInitializ(MissionMaster missionMaster)
		{
			if (missionMaster == null) return;

			var dataView = Instantiate(dataViewPref, cntentHolder);

			dataView.Show(data, model, category, subAttentionImage);

			dataView.Initialize(missionMaster, this);

			dataViewList.Add(dataView);
		}

		public List<MissionMaster> MissionSort(List<MissionMaster> missionData)
		{
			// Each pass keeps the input order inside its group, so missions with statuses 3, 2 and
			// no user record come out as 2, no record, 3.
			List<MissionMaster> sortData = new List<MissionMaster>();

			// 受け取り可能を先取
			sortData.AddRange(missionData.Where(master => data.GetUserMission(master.mission_id) != null)
			                             .Where(a => data.GetUserMission(a.mission_id).status == 2));
			// 未受注
			sortData.AddRange(missionData.Where(a => data.GetUserMission(a.mission_id) == null || data.GetUserMission(a.mission_id).status == 1));
			// 受け取りずみ
			sortData.AddRange(missionData.Where(master => data.GetUserMission(master.mission_id) != null)
			                             .Where(a => data.GetUserMission(a.mission_id).status == 3));

			return sortData;
		}

		public void ReSortList()
		{
			List<MissionDataView> sortData = new List<MissionDataView>();

			sortData.AddRange(dataViewList.Where(a => a.status == 2)); // 受取可能を先取
			sortData.AddRange(dataViewList.Where(a => a.status == 1)); // 完了のみ
			sortData.AddRange(dataViewList.Where(a => a.status == 0)); // 進行中のみ
			sortData.AddRange(dataViewList.Where(a => a.status == 3)); // 受理ずみ

			// Setting each sibling index to the row's position moves the rows so the layout
			// matches the new order.
			for(int i = 0; i < sortData.Count; i++)
			{
				sortData[i].transform.SetSiblingIndex(i);
			}

			dataViewList = sortData;
		}

		public bool IsAllClear()
		{
			// Unfinished missions are those with a user record whose status is not 3, or with no
			// record at all. An empty mission list gives 0, so it counts as all clear.
			int checkNum = 0;
			checkNum += missionMasterList.Where(master => data.GetUserMission(master.mission_id) != null)
			                             .Count(a => data.GetUserMission(a.mission_id).status != 3);
			checkNum += missionMasterList.Where(master => data.GetUserMission(master.mission_id) == null).Count();
			Debug.Log(category + " :" + checkNum);
			return checkNum == 0;
		}

		public virtual void SendMissionCloseRequest()
		{
			model.SendMissionCloseRequest(dataViewList, (res, ids) =>
			{
				HeaderManager.controller.UpdateHeader();

				data.userData = res.data.result.mission;
				// The reward popup appears only when the response reports closed ids. Its close
				// callback rebuilds the list from the user data replaced just above.
				if (ids.Count != 0)
				{
					var coinButton = Instantiate(getRewardPopup, HeaderManager.controller.transform.parent);
					var userRewards = res.data.result.mission.Where(@_ => ids.Any(id => @_.mission_id == id)).ToList();
					coinButton.Initialize(userRewards, () => MissionListUpdate(data));
					SoundConfigure.Play(SeId.ID_00001_CONFIRM, null);
				}
			});
		}

		public void MissionListUpdate(MissionData data)
		{
			ViewInit(data);
			// Once every beginner mission is cleared, the view changes to the mission scene
			// instead of showing the finished list.
			if(IsAllClear() && category == MissionCategory.BEGINNER)
			{
				SceneSystemManager.ChangeScene(SceneID.MISSION);
			}
		}

		public virtual void UpdateSubAttention()
		{
			var userMissions = data.MasterToUser(missionMasterList).Where(a => a != null).ToList();
			// If there are no user records, the badge keeps its earlier state. Otherwise it is
			// shown exactly when some mission has status 2.
			if (userMissions.Count != 0)
			{
				subAttentionImage.enabled = userMissions.Any(a => a.status == 2);
			}
		}
	}
}
