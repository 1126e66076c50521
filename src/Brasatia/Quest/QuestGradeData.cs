/*
 * Builds the quests of one area and grade from the master data, pairing each with its entry in the
 * grade response, if there is one. Progress comes from the response and is 0 without one.
 * IsOpenGrade and IsAllMissionClear then summarise the list, which is built once in the
 * constructor.
 */
using System.Linq;
using System.Collections.Generic;
using Brasatia.Quest.Event;
using Brasatia.Protocol.Quest;
using Brasatia.Common.Master;

namespace Brasatia.Quest
{
	public class QuestGradeData
	{
		public int AreaID { get; private set; }
		public int Grade { get; private set; }
		public List<AbstractQuestData> QuestList { get; private set; }
		public int Progress { get; private set; }


		/// <summary>
		/// クエストのグレード情報を作る。
		/// モデルでエリアIDとグレード指定して、マスターからクエスト情報を取ってきて、クエストごとのデータを作る。
		/// </summary>
		/// <param name="areaID">エリアID</param>
		/// <param name="grade">グレード</param>
		/// <param name="response">クエストメインの情報取得レスポンス</param>
		public QuestGradeData(int areaID, int grade, ResponseQuestMainGrades response) {
			this.AreaID = areaID;
			this.Grade = grade;
			this.Progress = response == null ? 0 : response.progress;
			CreateQuestDataList(response);
		}

		/// <summary>
		/// グレードが解放されているか
		/// </summary>
		/// <returns>解放されているか</returns>
		public bool IsOpenGrade() {
			// True when at least one quest is not close; a grade with no master quests counts as
			// closed.
			return this.QuestList.Any(each => each.GetClearStatus != AbstractQuestData.ClearStatus.close);
		}


		/// <summary>
		/// クエスト情報取得したレスポンスからグレードのクエスト情報を作る。
		/// 解放状態はクエスト情報取得APIで作ったレスポンスでわかる。
		/// マスターにクエストはあるけど、API情報取得のレスポンスにクエスト無ければ、固定で表示されるクエストとしてわかる。
		/// </summary>
		/// <param name="response"></param>
		private void CreateQuestDataList(ResponseQuestMainGrades response) {
			//クエスト情報
			this.QuestList = new List<AbstractQuestData>();//初回は何もできてない。
			// Quests are ordered by quest_id, and a quest with no response entry, or a null
			// response, gets null data.
			List<QuestMaster> questMasterDataList = MasterDataManager.Data.Quest.Where(each => each.area_id == this.AreaID && each.grade == this.Grade).ToList();
			var fixedViewDataList = questMasterDataList.OrderBy(each => each.quest_id);//グレードごとに解放される固定クエスト情報を見る
			foreach (QuestMaster quest in fixedViewDataList) {
				QuestData questData = new QuestData(quest, response == null || response.quest == null ? null : response.quest.Find(responseQuest => responseQuest.quest_id == quest.quest_id));
				this.QuestList.Add(questData);
			}
		}

		/// <summary>
		/// 全てのクエストのクリア条件をクリアした状態か
		/// </summary>
		/// <returns>クリア条件をクリアした状態か</returns>
		public bool IsAllMissionClear() {
			// An empty quest list returns true.
			return QuestList.All(each => each.IsAllMissionClear());
		}
	}
}
