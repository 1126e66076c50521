/*
 * Builds a quest minimap from master data and tracks progress along one selected route.
 * SetMasterData picks the square and route tables (area, event or hotoke) as deferred queries.
 * LoadLayout then clears the four holders and clones an Image template into square sprites and
 * then route segments, because segments are placed from the squares' positions. Squares and
 * segments on the selected route get a second "cleared" copy, kept in currentSquareList and
 * currentRouteList. SetCurrentSquare and MarkerMove show those copies up to the current square and
 * tween the marker there.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia.MVC;
using Brasatia.Common.Master;
using UniRx;

namespace Brasatia.Battle
{
	public class BattleMinimapView : ViewBase
	{
		/// <summary>
		/// Horizontal spacing per step along a route: a square's x is its index in the route times
		/// this value.
		/// </summary>
		[SerializeField]
		private int squareMarginX = 50;
		/// <summary>
		/// Vertical spacing per unit of route_id offset from the average route_id.
		/// </summary>
		[SerializeField]
		private int squareMarginY = 30;
		public Image minimap;
		public GameObject marker;
		public Text areaNameText;

//--- レイアウト用パラメータ ---
		[Header("--- レイアウト用パラメータ ---")]
		[SerializeField]
		private int areaId;
		[SerializeField]
		private int eventId;
		[SerializeField]
		private int hotokeId;
		[SerializeField]
		private int questGrade;
		[SerializeField]
		private int questId;
		[SerializeField]
		private int routeId;
		[SerializeField]
		private int currentSquareId;
//--- レイアウト用ホルダー ---
		[Header("--- レイアウト用ホルダー ---")]

		public Transform routeImageHolder; // 道のレイアウトを表示する場所
		public Transform squareImageHolder; // マップのマス画像を表示する場所
		public Transform clearedRouteImageHolder; // クリアした道のレイアウトを表示する場所
		public Transform clearedSquareImageHolder; // クリアしたマスの画像を表示する場所
//--- レイアウト用画像定義 ---
		//--- 通常の画像定義 ---

		[Header("--- レイアウト用画像定義 ---")]
		// クエストマスの種類
		public Sprite[] squaremageDefines;
		// クリア済のクエストマスの画像
		public Sprite clearedSquareImageDefine;
		//クエストルートの画像
		public Sprite routeImageDefine;
		// クリア済のクエストルートの画像
		public Sprite clearedRouteImageDefine;

		/// <summary>
		/// Deferred Where queries that capture this, so they filter by the field values at
		/// enumeration time, not at assignment time.
		/// </summary>
		private System.Collections.Generic.IEnumerable<QuestSquareMaster> squareDataList;
		private System.Collections.Generic.IEnumerable<QuestRouteMaster> routeDataList;

		/// <summary>
		/// Every created square by square_id, used for marker targets and for segment endpoints.
		/// </summary>
		private System.Collections.Generic.Dictionary<int, GameObject> squareList = new System.Collections.Generic.Dictionary<int, GameObject>();

		/// <summary>
		/// Cleared copies for squares on the selected route; MarkerMove accepts only these ids.
		/// </summary>
		private System.Collections.Generic.Dictionary<int, GameObject> currentSquareList = new System.Collections.Generic.Dictionary<int, GameObject>();
		/// <summary>
		/// Cleared copies for segments whose two ends both lie on the selected route, keyed by
		/// (previous, current) square id.
		/// </summary>
		private System.Collections.Generic.Dictionary<Pair<int>, GameObject> currentRouteList = new System.Collections.Generic.Dictionary<Pair<int>, GameObject>();

		protected override System.Collections.IEnumerator Initialize()
		{
			yield return null;
		}

		protected override System.Collections.IEnumerator InitializeLocalizingUI()
		{
			yield return null;
		}

		protected override void Release()
		{
		}

		/// <summary>
		/// マスタデータのセット
		/// </summary>
		public void SetMasterData(int area_id, int event_id, int hotoke_id, int grade, int quest_id, int route_id)
		{
			this.areaId = area_id;
			this.eventId = event_id;
			this.hotokeId = hotoke_id;
			this.questGrade = grade;
			this.routeId = route_id;
			// Both ids zero selects the area tables; a nonzero eventId wins over hotokeId;
			// otherwise the hotoke tables are used.
			if (this.eventId == 0 && this.hotokeId == 0)
			{
				this.squareDataList = MasterDataManager.Data.QuestSquare.Where((QuestSquareMaster square) => square.common_id == this.areaId && square.quest_id == this.questId);
				this.routeDataList = MasterDataManager.Data.QuestRoute.Where((QuestRouteMaster a) => a.area_id == this.areaId && a.quest_id == this.questId);
			}
			else if (this.eventId != 0)
			{
				this.squareDataList = MasterDataManager.Data.EventQuestSquare.Where((QuestSquareMaster square) => square.common_id == this.eventId && square.quest_id == this.questId);
				this.routeDataList = MasterDataManager.Data.EventQuestRoute.Where((QuestRouteMaster a) => a.event_id == this.eventId && a.quest_id == this.questId);
			}
			else
			{
				this.squareDataList = MasterDataManager.Data.HotokeQuestSquare.Where((QuestSquareMaster square) => square.common_id == this.hotokeId && square.quest_id == this.questId);
				this.routeDataList = MasterDataManager.Data.HotokeQuestRoute.Where((QuestRouteMaster a) => a.hotoke_id == this.hotokeId && a.quest_id == this.questId);
			}
		}

		/// <summary>
		/// 現在のマスIDを記録して反映させる
		/// </summary>
		public void SetCurrentSquare(int id)
		{
			this.currentSquareId = id;
			this.SetCurrentSquare();
		}

		/// <summary>
		/// 記録されているcurrentSquareIdを反映してマップを更新する
		/// </summary>
		[ContextMenu("現在のsquareIdを反映")]
		private void SetCurrentSquare()
		{
			// Both loops show entries in enumeration order up to and including the one matching
			// currentSquareId and hide the rest. With squares 1, 3, 5 and current 3, squares 1 and
			// 3 show and 5 hides. If no key matches, everything stays shown.
			var doNextClear = true;
			foreach (var routePair in currentRouteList)
			{
				// At square 1 nothing has been travelled yet, so every segment is hidden.
				routePair.Value.SetActive(currentSquareId == 1 ? false : doNextClear);
				if (routePair.Key.Current == currentSquareId)
				{
					doNextClear = false;
				}
			}
			doNextClear = true;
			foreach (var square in currentSquareList)
			{
				square.Value.SetActive(doNextClear);
				if (square.Key == currentSquareId)
				{
					doNextClear = false;
				}
			}
		}

		#region UI
		/// <summary>
		/// squareに移動する
		/// </summary>
		public void MarkerMove(int squareId, bool isInstant = false)
		{
			Debug.Log("MarkerMove squareId=" + squareId + " currentSquareList=" + string.Join(",", currentSquareList.Keys.Select(a => a.ToString()).ToArray()));
			// Ids off the selected route are ignored, leaving progress and marker unchanged.
			if (!currentSquareList.ContainsKey(squareId)) return;
			this.currentSquareId = squareId;
			SetCurrentSquare();
			var target = squareList[squareId];
			// A zero duration places the marker at once, as used right after loading.
			LeanTween.move(marker.GetComponent<RectTransform>(), target.transform.localPosition, isInstant ? 0f : 1f).setOnComplete(() => { Debug.Log("move Finish at :" + squareId); });
		}

		[ContextMenu("レイアウトクリア")]
		private void ClearLayout()
		{
			var holders = new[] { squareImageHolder, routeImageHolder, clearedRouteImageHolder, clearedSquareImageHolder };
			foreach (var holder in holders)
			{
				// DestroyImmediate detaches the child at once, so childCount drops. A deferred
				// Destroy would keep the count and this loop would not end.
				while (holder.childCount > 0)
				{
					SafeDestroyImmediate(holder.GetChild(0).gameObject);
				}
			}
			// Emptying the dictionaries stops the Add calls on reload from throwing on duplicate
			// ids.
			squareList.Clear();
			currentSquareList.Clear();
			currentRouteList.Clear();
		}

		/// <summary>
		/// 指定したオブジェクトを安全に破棄する
		/// </summary>
		private void SafeDestroyImmediate(UnityEngine.Object o)
		{
			DestroyImmediate(o);
		}

		/// <summary>
		/// レイアウトの読込
		/// </summary>
		[ContextMenu("レイアウト読込")]
		private void LoadLayout()
		{
			// Re-runs the table selection with the inspector values so a layout can be previewed
			// from the context menu.
			SetMasterData(this.areaId, this.eventId, this.hotokeId, this.questGrade, this.questId, this.routeId);
			LoadLayout(this.areaId, this.questGrade, this.questId, this.routeId);
		}
		
		public void LoadLayout(int areaId, int questGrade, int questId, int routeId)
		{
			this.areaId = areaId;
			this.questGrade = questGrade;
			this.questId = questId;
			this.routeId = routeId;
			Debug.Log("LoadLayout: areaId=" + areaId + " questGrade=" + questGrade + " questId=" + questId + " routeId=" + routeId);
			ClearLayout();
			// Master data is loaded on demand, for example when the layout is built outside a
			// running game.
			if (MasterDataManager.Data == null)
			{
				MasterDataManager.Load();
			}
			if (areaId != 0)
			{
				Debug.Log(areaId + ":" + questGrade + ":" + questId);
				// First throws if no quest matches; Single below also throws if more than one
				// does. With both ids zero the text is left unchanged.
				this.areaNameText.text = MasterDataManager.Data.Quest.First(a => a.area_id == areaId && a.grade == questGrade && a.quest_id == questId).name;
			}
			else if (hotokeId != 0)
			{
				this.areaNameText.text = MasterDataManager.Data.HotokeQuest.Single(a => a.hotoke_id == hotokeId && a.quest_id == questId).name;
			}

			// Adding Image gives the template a RectTransform; it only serves as a clone source
			// and is destroyed after use.
			var tempImage = new GameObject("Template");
			tempImage.AddComponent<Image>();

			// Squares must exist first because segment placement reads squareList.
			CreateSquareObjects(tempImage, this.squareDataList, this.routeDataList);
			CreateRouteObjects(tempImage, this.routeDataList);

			SafeDestroyImmediate(tempImage);
			MarkerMove(1, true);
		}

		/// <summary>
		/// マスのオブジェクトをセットする
		/// </summary>
		private void CreateSquareObjects(GameObject templateImage, System.Collections.Generic.IEnumerable<QuestSquareMaster> squares, System.Collections.Generic.IEnumerable<QuestRouteMaster> routes)
		{
			// Square ids of the selected route; Single throws unless exactly one route has this
			// route_id.
			var clearedSquareIdList = routes.Single(a => a.route_id == this.routeId).QuestRouteList.list;
			foreach (var square in squares)
			{
				var squareObj = CreateFromTempateObject(templateImage, this.squareImageHolder, this.squaremageDefines[square.category]);
				squareObj.name = "Square_" + square.square_id;
				// The square's step index must be the same in every route containing it.
				// Distinct().Single() throws if it differs or if no route contains it.
				int x = routes.Select(a => a.QuestRouteList.list.IndexOf(square.square_id)).Where(a => a != -1).Distinct().Single();

				var routeOfSquare = routes.Where(a => a.QuestRouteList.list.Contains(square.square_id));
				var placesYavg = (float)routeOfSquare.Average(a => a.route_id);
				var routesYavg = (float)routes.Average(a => a.route_id);

				// Example: routes 1, 2, 3 average 2. A square at index 2 on routes 1 and 2
				// averages 1.5, giving (2*50, -(1.5-2)*30) = (100, 15). Lower route ids sit
				// higher.
				var squarePosition = new Vector2(x * squareMarginX, -(placesYavg - routesYavg) * squareMarginY);
				squareObj.transform.localPosition = squarePosition;
				this.squareList.Add(square.square_id, squareObj);

				// 到達済のマスを作る
				if (clearedSquareIdList.Contains(square.square_id))
				{
					// Cloned from the square so it starts at the square's size; the position is
					// set again below.
					var clearedSquareObj = CreateFromTempateObject(squareObj, this.clearedSquareImageHolder, this.clearedSquareImageDefine);
					clearedSquareObj.transform.localPosition = squarePosition;
					this.currentSquareList.Add(square.square_id, clearedSquareObj);
				}
			}
		}

		/// <summary>
		/// 道のオブジェクトをセットする
		/// </summary>
		private void CreateRouteObjects(GameObject templateImage, System.Collections.Generic.IEnumerable<QuestRouteMaster> routes)
		{
			// Single throws unless exactly one route matches all three ids.
			var currentRoute = routes.Single(a => a.area_id == this.areaId && a.quest_id == this.questId && a.route_id == this.routeId);

			var allRoutes = new System.Collections.Generic.List<Pair<int>>();
			foreach (var route in routes)
			{
				// Pairwise turns each route's square list into its adjacent pairs, so [1, 2, 4]
				// yields (1,2) and (2,4). Segments shared by several routes are kept once.
				route.QuestRouteList.list.ToObservable().Pairwise().Subscribe(a =>
				{
					//既に存在していたら何もしない
					if (allRoutes.Contains(a))
					{
						return;
					}
					allRoutes.Add(a);
				}).AddTo(this);
			}

			foreach (var route in allRoutes)
			{
				var routeObj = this.CreateFromTempateObject(templateImage, this.routeImageHolder, this.routeImageDefine);
				routeObj.name = string.Format("Route_{0}-{1}", route.Previous, route.Current);
				this.SetRouteTransform(route, routeObj);

				// 到達済のルートを作る
				if (currentRoute.QuestRouteList.list.Contains(route.Previous) && currentRoute.QuestRouteList.list.Contains(route.Current))
				{
					// Cloned from the placed segment, so it keeps its local position and rotation;
					// keepLength keeps its stretched length.
					var clearedRouteObj = this.CreateFromTempateObject(routeObj, this.clearedRouteImageHolder, this.clearedRouteImageDefine, true);
					this.currentRouteList.Add(route, clearedRouteObj);
				}
			}
		}

		/// <summary>
		/// templateImageからコピーしてローカルデータを設定する
		/// </summary>
		private GameObject CreateFromTempateObject(GameObject templateImage, Transform holder, Sprite sprite, bool keepLength = false)
		{
			GameObject newObject = Instantiate(templateImage, holder);
			Image newImage = newObject.GetComponent<Image>();
			RectTransform newRectTransform = newObject.GetComponent<RectTransform>();
			newImage.sprite = sprite;
			// keepLength restores the width from before SetNativeSize and keeps only the sprite's
			// native height. A 120-wide segment with a 32x8 sprite becomes 120x8.
			if (keepLength)
			{
				var y = newRectTransform.sizeDelta;
				newImage.SetNativeSize();
				newRectTransform.sizeDelta = new Vector2(y.x, newRectTransform.sizeDelta.y);
			}
			else
			{
				newImage.SetNativeSize();
			}

			return newObject;
		}

		/// <summary>
		/// マスの座標と大きさを参照して、ルート画像の大きさと座標を出す
		/// squarePair.Previousが始点で、squarePair.Currentが終点になる
		/// </summary>
		private void SetRouteTransform(Pair<int> squarePair, GameObject route)
		{
			// Throws KeyNotFoundException if a route lists a square that is not in squareList.
			var from = squareList[squarePair.Previous].transform;
			var to = squareList[squarePair.Current].transform;

			var length = Vector2.Distance(from.localPosition, to.localPosition);

			// The segment is centred between the squares and its x axis turned toward the end
			// square. From (0,0) to (50,30) it sits at (25,15) with width about 58.3.
			route.transform.localPosition = (from.localPosition + to.localPosition) / 2;
			route.transform.right = to.localPosition - from.localPosition;

			route.GetComponent<RectTransform>().sizeDelta = new Vector2(length, route.GetComponent<RectTransform>().sizeDelta.y);
		}
		#endregion
	}
}
