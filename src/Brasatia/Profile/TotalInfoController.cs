/*
 * Fills the profile totals panel in one SetUp call, using the model's profile response, the master
 * quest-area data, GameData's friend cap and the current time from TimeSystemManager.
 */
using System;
using System.Linq;
using CalbeTia;
using CalbeTia.Object;
using Brasatia;
using Brasatia.Common.Master;
using UnityEngine;

namespace Brasatia.Profile
{
	public class TotalInfoController : MonoBehaviour
	{
		/// <summary>
		/// Fixed denominator for the first-friend count, e.g. a count of 3 is shown as "3/10".
		/// </summary>
		private const int FIRST_FRIEND_BONUS_MAX = 10;
		
		public ProfileModel model;
		public TotalInfoView view;

		public void SetUp()
		{
			var profileResponse = this.model.ResponseProfileData;
			view.QuestCount.text = profileResponse.stats.quest_sally_count + "回";
			view.BattleCount.text = profileResponse.stats.quest_battle_count + "回";
			
			// The last area is the highest ID among areas with open_day 0, and Max throws if no
			// area qualifies; that area's quest_num gives the final episode, e.g. "3章 5話 / 8章
			// 12話".
			var lastAreaID = MasterDataManager.Data.QuestArea.Where(each => each.open_day == 0)
							 .Max(each => each.area_id);
			var lastAreaQuestNum = MasterDataManager.Data.QuestArea
							 .Find(each => each.area_id == lastAreaID)
							 .quest_num; 

			view.QuestProgress.text = profileResponse.quest_progress.area_id + "章 " 
			                          + profileResponse.quest_progress.quest_id + "話"
			                          + " / " + lastAreaID + "章 " 
			                          + lastAreaQuestNum + "話";
			
			view.dutyTotalCount.text = (profileResponse.stats.duty_cleaning_count +
			                            profileResponse.stats.duty_cooking_count +
			                            profileResponse.stats.duty_farming_count) + "回";
			view.cookingCount.text = profileResponse.stats.duty_cooking_count + "回";
			view.cleaningCount.text = profileResponse.stats.duty_cleaning_count + "回";
			view.fieldCount.text = profileResponse.stats.duty_farming_count + "回";
			view.friendCount.text = profileResponse.stats.friend_count + "/" +
			                        SingletonObject<GameData>.Instance.responseHomeFirst.user.max_friend;
			
			view.firstFriendCount.text = profileResponse.stats.first_friend_count + "/" + FIRST_FRIEND_BONUS_MAX;

			var sighupDate = DateTime.Parse(model.ResponseProfileData.user.created_at);
			view.sighupDate.text = sighupDate.Year + "/" + sighupDate.Month + "/" + sighupDate.Day;

			// TimeSpan.Days keeps whole days only, so 36 hours since sign-up shows as "1日".
			var elapsedDate = TimeSystemManager.Instance.Now - sighupDate;
			view.elpsedDate.text = elapsedDate.Days + "日";
		}
	}
}
