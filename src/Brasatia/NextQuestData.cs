/*
 * Identifies the event quest to open next by its event, area, quest and grade.
 */
namespace Brasatia
{
    /// <summary>
    /// 続けて開くイベントクエスト
    /// </summary>
    public class NextQuestData
    {
        public int event_id;
        public int area_id;
        public int quest_id;
        public int grade;
    }
}
