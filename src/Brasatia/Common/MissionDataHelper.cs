/*
 * Defines mission status codes and a test that classifies mission IDs by comparing them against a
 * reserved threshold.
 */
namespace Brasatia.Common
{
    public class MissionDataHelper
    {
        public  enum Status
        {
            STATUS_OPEN = 1,
            /// <summary>
            /// Value 2 matches the literal status check used by the reward queries in MissionData.
            /// </summary>
            STATUS_COMPLETE = 2,
            STATUS_CLOSE = 3,
        }
        /// <summary>
        /// このミッションIDの値以上かどうかで、タイトルミッション判定する。
        /// もし、タイトルミッションの増設が必要になったら、新たにIDを予約しておく。
        /// </summary>
        public const int TITLE_MISSION_ID = 100001;
        public MissionDataHelper()
        {
        }
        
        public static bool IsTitleMission(int missionId)
        {
            return missionId >= TITLE_MISSION_ID;
        }

    }
}
