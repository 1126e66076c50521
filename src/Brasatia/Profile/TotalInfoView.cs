/*
 * Holds the Text fields that TotalInfoController.SetUp fills with counts, quest progress, sign-up
 * date and elapsed days.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Brasatia.Profile
{
	public class TotalInfoView : MonoBehaviour
	{
		public Text QuestCount;
		public Text BattleCount;
		public Text QuestProgress;
		public Text dutyTotalCount;
		public Text cookingCount;
		public Text cleaningCount;
		public Text fieldCount;
		public Text friendCount;
		public Text firstFriendCount;

		public Text sighupDate;
		public Text elpsedDate;
	}
}
