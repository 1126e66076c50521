/*
 * Holds the state every quest shares, its clear status and route number, and leaves the quest's
 * name, area, grade, difficulty, items and missions for each subclass to supply. Per-mission clear
 * flags are kept in the separate AbstractQuestMissionData.
 */
using System.Collections.Generic;
using Brasatia.Common.Master;
using Brasatia.Protocol.Quest;

namespace Brasatia.Quest
{
	public abstract class AbstractQuestData
	{
		public enum ClearStatus
		{
			close, //クエスト開放されていない
			open, //クエスト開放されているけどクリアしていない
			clear, //クリア済み
			all //全ルートクリア済み
		}

		public enum QuestGrade
		{
			NORMAL = 1,
			ENAHNCED = 2,
			ULTSIMATE = 3
		}

		public enum QuestType
		{
			NORMAL_QUEST = 0
		}

		protected ClearStatus clearStatus;
		public ClearStatus GetClearStatus => clearStatus;

		protected int routeNum;
		public int RouteNum {
			get { return routeNum; }
			set{ routeNum = value; }
		}

		/// <summary>
		/// Only the clear status counts: a quest whose status is all, with every route cleared,
		/// returns false here.
		/// </summary>
		public bool IsClear()
		{
			return clearStatus == ClearStatus.clear;
		}

		public abstract bool IsEvent();
		public abstract int RouteMax();

		public abstract int Pollution();
		public abstract int EnemyAttribute();
		public abstract int GuestHotokeID();

		public abstract int Difficulty();
		
		public abstract string QuestName();
		public abstract string EventName();

		public abstract int AreaID();

		public abstract int QuestID();

		public abstract int Grade();

		public abstract QuestMaster.ItemList? GetItemList();
		//当該クエストのミッションクリアしているか
		public abstract bool IsAllMissionClear();
		
		/// <summary>
		/// The caller picks the element type, and the subclass decides what the list holds.
		/// </summary>
		public abstract List<T> GetQuestMissionData<T>();
	}

	//ミッション単体のデータ
	public abstract class AbstractQuestMissionData
	{
		public bool isClear;
		public int clearStatus;
	}
}
