/*
 * Wraps one quest master row together with its missions and clear state. Each constructor collects
 * the mission master rows for the same area, quest and grade, ordered by number. The two response
 * constructors also take each mission's clear flag from the response and set clearStatus by
 * comparing route counts. The accessor overrides read straight from the master row.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Brasatia.Common;
using Brasatia.Protocol.Quest;

namespace Brasatia.Quest
{
	/// <summary>
	/// クエストデータクラス。
	/// </summary>
	public class QuestData : AbstractQuestData {

		/** マスターデータ */
		private Common.Master.QuestMaster masterData = null;

		/// <summary>
		/// Filled once by the constructor, in mission-number order, and exposed through
		/// GetQuestMissionData.
		/// </summary>
		public List<QuestMissionData> questMissionDataList = new List<QuestMissionData>();

		/// <summary>
		/// マスターデータを持つコンストラクタ。
		/// </summary>
		/// <param name="value"></param>
		/// <param name="routeNum">今何章か</param>
		public QuestData(Common.Master.QuestMaster value, int routeNum) {
			// This constructor assigns neither clearStatus nor any mission's isClear; routeNum is
			// taken as given.
			masterData = value;
			this.routeNum = routeNum;

			// クリア条件生成
			var missionMasterDatas = MasterDataManager.Data.QuestMission
				.FindAll(each => each.area_id == this.GetMaster().area_id
							  && each.quest_id == this.GetMaster().quest_id
							  && each.grade == this.GetMaster().grade)
				.OrderBy(each => each.number);
			foreach (var questMaster in missionMasterDatas) {
				QuestMissionData questMissionData = new QuestMissionData();
				questMissionData.master = questMaster;
				questMissionDataList.Add(questMissionData);
			}
		}

		/// <summary>
		/// クエスト情報取得APIのレスポンスを見てクリアステータス含めればパラメータを整理するコンストラクタ。
		/// </summary>
		/// <param name="value">クエストマスター</param>
		/// <param name="response">レスポンス</param>
		/// <returns>クリアステータス含めればパラメータをコンストラクタ</returns>
		public QuestData(Common.Master.QuestMaster value, ResponseQuestMainGradesQuest response) {
			this.masterData = value;
			this.routeNum = response != null ? response.route_num : 0;

			// クリア条件生成
			var missionMasterDatas = MasterDataManager.Data.QuestMission
				.FindAll(each => each.area_id == this.GetMaster().area_id
							  && each.quest_id == this.GetMaster().quest_id
							  && each.grade == this.GetMaster().grade)
				.OrderBy(each => each.number);
			foreach (var questMaster in missionMasterDatas) {
				QuestMissionData questMissionData = new QuestMissionData();
				questMissionData.master = questMaster;
				// A mission with no matching number in the response, or with no response at all,
				// counts as not cleared.
				if (response != null && response.mission != null
				&& response.mission.Any(m => m.number == questMaster.number)) {
					questMissionData.isClear = Convert.ToBoolean(response.mission.Find(m => m.number == questMaster.number).is_clear);
				}
				else {
					questMissionData.isClear = false;
				}
				this.questMissionDataList.Add(questMissionData);
			}

			if (response != null) {
				//　今0章以上攻略中なら
				this.clearStatus = value.route_num == response.route_num ? ClearStatus.clear : ClearStatus.open;
			} else {
				// Without a response, the quest is closed if its area has open_day 0 and open
				// otherwise.
				this.clearStatus = MasterDataManager.Data.QuestArea.Find(each => each.area_id == value.area_id).open_day == 0 ? ClearStatus.close : ClearStatus.open;
			}
		}

		/// <summary>
		/// クエスト情報取得APIのレスポンスを見てクリアステータス含めればパラメータを整理するコンストラクタ。
		/// </summary>
		/// <param name="value">クエストマスター</param>
		/// <param name="response">レスポンス</param>
		/// <returns>クリアステータス含めればパラメータをコンストラクタ</returns>
		public QuestData(Common.Master.QuestMaster value, ResponseQuestDailyQuest response) {
			this.masterData = value;
			this.routeNum = response != null ? response.route_num : 0;
			// クリア条件生成
			var missionMasterDatas = MasterDataManager.Data.QuestMission
				.FindAll(each => each.area_id == this.GetMaster().area_id
							  && each.quest_id == this.GetMaster().quest_id
							  && each.grade == this.GetMaster().grade)
				.OrderBy(each => each.number);
			foreach (var questMaster in missionMasterDatas) {
				QuestMissionData questMissionData = new QuestMissionData();
				questMissionData.master = questMaster;
				if (response != null && response.mission != null
				&& response.mission.Any(m => m.number == questMaster.number)) {
					questMissionData.isClear = Convert.ToBoolean(response.mission.Find(m => m.number == questMaster.number).is_clear);
				}
				else {
					questMissionData.isClear = false;
				}
				this.questMissionDataList.Add(questMissionData);
			}

			if (response != null) {
				//　今0章以上攻略中なら
				this.clearStatus = this.GetMaster().route_num == response.route_num ? ClearStatus.clear : ClearStatus.open;
			} else {
				// A daily quest without a response is treated as open.
				this.clearStatus = ClearStatus.open;
			}
		}

		/// <summary>
		/// 護法アイコンを取得する
		/// </summary>
		public override int GuestHotokeID() {
			// Returns 0 when the quest has no guest; otherwise the hotoke_id of the guest master
			// row with that guest_id.
			if (masterData.guest_id != 0) {
				return MasterDataManager.Data.QuestGuest.Find(each => each.guest_id == masterData.guest_id).hotoke_id;
			}
			else {
				return 0;
			}
		}

		/// <summary>
		/// 全てのクリア条件をクリアした状態か
		/// </summary>
		/// <returns>クリア条件をクリアした状態か</returns>
		public override bool IsAllMissionClear() {
			// A quest with no missions is never all-clear, even though All alone would return true
			// for an empty list.
			return this.questMissionDataList.Count > 0 && this.questMissionDataList.All(each => each.isClear);
		}

		/// <summary>
		/// クエストマスターを取得する。
		/// </summary>
		/// <returns>クエストマスター</returns>
		public Common.Master.QuestMaster GetMaster() {
			return this.masterData;
		}

		public override bool IsEvent() { return false; }
		public override int AreaID() { return this.GetMaster().area_id; }
		public override int QuestID() { return this.GetMaster().quest_id; }
		public override int Grade() { return this.GetMaster().grade; }
		public override Common.Master.QuestMaster.ItemList? GetItemList() { return this.GetMaster().GetItemList; }
		public override int RouteMax() { return this.GetMaster().route_num; }
		public override int Pollution() { return this.GetMaster().pollution; }
		public override int EnemyAttribute() { return this.GetMaster().enemy_attribute; }
		public override int Difficulty() { return this.GetMaster().difficulty; }
		public override string QuestName() { return this.GetMaster().name; }
		public override string EventName() { return string.Empty; }
		/// <summary>
		/// List&lt;T&gt; is invariant, so this returns the list only when T is exactly
		/// QuestMissionData, and null for any other T.
		/// </summary>
		public override List<T> GetQuestMissionData<T>() { return this.questMissionDataList as List<T>; }
	}
}
