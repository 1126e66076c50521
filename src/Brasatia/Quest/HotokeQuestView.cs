/*
 * Builds a quest panel for one hotoke. The panel holds its portrait, raised or lowered by an
 * offset chosen from its ID, its name, the end time of its focus period, and one node per master
 * quest row for that hotoke. SetHotokeQuestData rebuilds all of this and selects the first node,
 * which shows its mission status icons and description; clicking a node does the same for that
 * node. The select and mission buttons build a fresh quest from the master row that matches the
 * stored hotoke and its quest ID, then push it to OnQuestSelect or OnSelectMission.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
namespace Brasatia.Quest
{
	public class HotokeQuestView : ViewBase
	{
		/// <summary>
		/// SetHotokeQuestData checks the four ID lists in the order 150, 200, 250, 300, so an ID
		/// present in more than one list takes the offset of the first list that holds it.
		/// </summary>
		public readonly List<int> height150HotokeIds = new List<int>
		{
			62,
			63,
			27,
			22,
			13,
		   56,
			5,
			6
		};

		public readonly List<int> height200HotokeIds = new List<int>()
		{
			11,
			1,
			14,
			38,
			16,
			15,
			42,
			23,
			3,
			25,
			43,
			33,
			53,
			69,
			2,
			54,
			26,
			51,
			8,
		};

		public readonly List<int> height250HotokeIds = new List<int>()
		{
			52,
			47,
			39,
			7,
		};

		public readonly List<int> height300HotokeIds = new List<int>()
		{
			29,
			46,
			11,
			48,
		};

		public GameObject targetHotokePortrait;
		public Text targetHotokeName;
		public Text questDescription;
		public Text limitDate;
		public GameObject questHolder;
		public QuestRewardIconElementList rewardIconList;
		public Button missionButton;
		public Button selectButton;
		public Image[] missionStatusImageList;
		public Sprite clearStatus;
		public Sprite lockStatus;
		private HotokeQuestMissionView questMissionView;
		public GameObject questMissionViewHolder;
		public HotokeQuestMissionView questMissionViewPref;
		public QuestNode elementPref;
		public GameObject iconHolder;
		private Subject<AbstractQuestData> onSelectMission;
		public Subject<AbstractQuestData> OnQuestSelect = new Subject<AbstractQuestData>(); 

		/// <summary>
		/// Not saved by Unity serialization, so it has to be assigned at runtime.
		/// </summary>
		[NonSerialized]
		public QuestModel model;
		public List<QuestNode> elementBuffer;
		private Hotoke.HotokeData hotokeQuestData;

		public IObservable<AbstractQuestData> OnSelectMission { get; private set; }

		/// <summary>
		/// Creates the subject behind OnSelectMission, then yields one frame.
		/// </summary>
		protected override IEnumerator Initialize()
		{
			DateTime now = TimeSystemManager.Instance.Now;
			this.onSelectMission = new Subject<AbstractQuestData>();
			OnSelectMission = this.onSelectMission.AsObservable();
			yield return null;
		}

		protected override IEnumerator InitializeLocalizingUI()
		{
			yield return null;
		}

		protected override void Release()
		{

		}

		public void SetHotokeQuestData(Hotoke.HotokeData hotokeData)
		{
			hotokeQuestData = hotokeData;
			// Destroy takes effect at the end of the frame, so childCount does not shrink during
			// this loop and every old child is reached by index.
			for (int i = 0; i < this.iconHolder.transform.childCount; i++)
			{
				Transform transform = this.iconHolder.transform.GetChild(i);
				UnityEngine.Object.Destroy(transform.gameObject);
			}
			elementBuffer = new List<QuestNode>();
			targetHotokePortrait.GetComponent<Image>().sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.CHARACTER_GARDEN(hotokeData.HotokeID), "duty_before");
			targetHotokePortrait.GetComponent<Image>().SetNativeSize();
			var pos = targetHotokePortrait.GetComponent<RectTransform>().localPosition;
		　　Debug.Log("localposition:" + pos);
			// Offsets step by 50 from list to list (-62, -12, 38, 88); an ID in none of the lists
			// puts the portrait at y 0.
			var setYPos = 0;
			if (height150HotokeIds.Contains(hotokeData.HotokeID))
			{
				setYPos = -62;
			}
			else if (height200HotokeIds.Contains(hotokeData.HotokeID))
			{
				setYPos = -12;
			}
			else if (height250HotokeIds.Contains(hotokeData.HotokeID))
			{
				setYPos = 38;
			}
			else if (height300HotokeIds.Contains(hotokeData.HotokeID))
			{
				setYPos = 88;
			}
			pos.y = setYPos;
			targetHotokePortrait.GetComponent<RectTransform>().localPosition = pos;
			Debug.Log("afterposition:" + targetHotokePortrait.GetComponent<RectTransform>().localPosition);
			// First throws when no master row has this hotoke ID.
			targetHotokeName.text = MasterDataManager.Data.Hotoke.First(a => a.hotoke_id == hotokeData.HotokeID).name;
			limitDate.text = string.Format("{0} まで", hotokeData.FocusMaster.end_at);
			var matchQuestDataList = MasterDataManager.Data.HotokeQuest.Where(a=>a.hotoke_id == hotokeData.HotokeID);
			// Each master row for the hotoke becomes a CharacterQuestData, built with second
			// argument 1 and shown by a new node under iconHolder.
			foreach (var matchQuest in matchQuestDataList)
			{
				var questData = new CharacterQuestData(matchQuest, 1);
				GameObject gameObject = new GameObject();
				GameObject.Instantiate<GameObject>(gameObject, this.iconHolder.transform);
				QuestNode node = GameObject.Instantiate<QuestNode>(this.elementPref, this.iconHolder.transform);
				Debug.Log((node.name + "生成"));
				node.Initialize();
				node.SetData(questData);
				elementBuffer.Add(node);
				if (node.GetComponent<Button>() != null)
				{
					node.pollution.gameObject.SetActive(false);
					node.GetComponent<Button>().SetPlaySE(SeId.ID_00003_SELECT);
					// node and questData are declared inside the loop, so each listener acts on
					// its own node and quest.
					node.GetComponent<Button>().onClick.AddListener(() =>
					{
						node.Select(true);
						SetQuestMissionData(questData);
						questDescription.text = questData.QuestDescription();
					});
				}
			}
			// With no matching rows nothing is selected, and the mission icons and description
			// keep what they showed before.
			if(elementBuffer.Count > 0)
			{
				elementBuffer[0].Select(true);
				var data = (CharacterQuestData)elementBuffer[0].Data;
				SetQuestMissionData(data);
				questDescription.text = data.QuestDescription();
			}
			// The subject is replaced on every call, so anything subscribed to OnQuestSelect
			// before this call stops receiving events; subscribe after calling this method.
			OnQuestSelect = new Subject<AbstractQuestData>();
		}

		/// <summary>
		/// Uses the stored hotoke's quest ID rather than the clicked node, so SetHotokeQuestData
		/// has to have run first.
		/// </summary>
		public void OnClickSelectButton()
		{
			OnQuestSelect.OnNext(new CharacterQuestData(MasterDataManager.Data.HotokeQuest.Find(each=>(each.hotoke_id == hotokeQuestData.HotokeID && each.quest_id == hotokeQuestData.HotokeQuest.QuestID)), 1));
		}

		public void OnClickMissionButton()
		{
			onSelectMission.OnNext(new CharacterQuestData(MasterDataManager.Data.HotokeQuest.Find(each => (each.hotoke_id == hotokeQuestData.HotokeID && each.quest_id == hotokeQuestData.HotokeQuest.QuestID)), 1));
		}

		/// <summary>
		/// Creates a new popup on each call; the popup destroys itself when its close button is
		/// pressed.
		/// </summary>
		public void ShowQuestMission(List<Hotoke.HotokeQuestMissionData> data)
		{
			this.questMissionView = GameObject.Instantiate<HotokeQuestMissionView>(this.questMissionViewPref);
			HeaderManager.SetFrontUI(this.questMissionView.gameObject);
			this.questMissionView.Initialize();
			this.questMissionView.UpdateElement(data, true);
		}

		/// <summary>
		/// Image n stands for mission number n from 1; a number with no mission hides its image,
		/// and a found one shows clear or lock.
		/// </summary>
		public void SetQuestMissionData(CharacterQuestData questData)
		{
			List<Hotoke.HotokeQuestMissionData> missionData = questData.GetQuestMissionData<Hotoke.HotokeQuestMissionData>();
			int number = 1;
			foreach (Image sourceImage in missionStatusImageList)
			{
				Debug.Log("number:" + number);
				if (missionData.Any(each => each.master.number == number))
				{
					var matchMission = missionData.Find(a => a.master.number == number);
					sourceImage.gameObject.SetActive(true); ;
					sourceImage.sprite = matchMission.isClear ? clearStatus : lockStatus;
					sourceImage.SetNativeSize();
				}
				else
				{
					sourceImage.gameObject.SetActive(false);
				}
				number++;
			}
			Debug.Log("after number:" + number);
		}
	}
}
