/*
 * Shows one party slot on the purification screen: the hotoke's icon, rarity, type and element,
 * plus a taint gauge and countdown that update live. Initialize turns clicks on the frame into an
 * observable and fills in placeholder text. SetHotokeIcon fills the icons from user data and
 * master data. Refresh starts a coroutine that reads the hotoke from GameData every frame and
 * redraws the gauge until taint is full. The loop then clears its handle so Refresh can start a
 * new one, and OnDestroy stops any loop still running.
 */
using System.Collections;
using System.Linq;
using Brasatia.Common;
using Brasatia.Protocol.DataFormat.UserData;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Formation
{
	public class PurifyPartyMemberView : CalbeTia.MVC.ViewBase
	{
		public Image viewFrameImage;
		public Sprite onWindowImage;
		public Sprite offWindowImage;
		
		[Header("HotokeIcon")]
		public HotokeIconImage hotokeIcon;
		public Image rarityFrame;
		public Image rarityImage;
		public ElementSymbolImage hotokeElementIcon;
		public TypeSymbolImage hotokeTypeIcon;
		public Image partyLeaderIcon;
		public Image taintGaugeImage;
		public GameObject hotokeDataObject;
		[Header("ActiveData")]
		public Image selectFrame;
		public Text taintAmountText;
		public Text timeToPurifiedText;
		/// <summary>
		/// Stays null until Initialize has run, so anything that subscribes must wait for
		/// initialization.
		/// </summary>
		public System.IObservable<UnityEngine.EventSystems.PointerEventData> onClick;
		private Coroutine updateCoroutine;

		private int _hotokeID;


		public int hotokeID
		{
			get
			{
				return _hotokeID;
			}
			set
			{
				_hotokeID = value;
			}
		}

		protected override IEnumerator Initialize()
		{
			onClick = viewFrameImage.OnPointerClickAsObservable();
			
		
			taintAmountText.text = "－/－";
			taintGaugeImage.fillAmount = 0;
			timeToPurifiedText.text = "-- : -- : --";
			selectFrame.gameObject.SetActive(false);
			
			yield return null;
		}
		
		protected override IEnumerator InitializeLocalizingUI()
		{
			yield return null;
		}

		protected override void Release()
		{
			
		}

		public void SetHotokeIcon(int hotokeID)
		{
			this.hotokeID = hotokeID;
			var hotoke = HotokeData.GetUserHotoke(hotokeID);
			// The master record is looked up by the user hotoke's hotoke_id, and SetType and
			// SetElement read it without checking it for null.
			var masterHotoke = MasterDataManager.Data.Hotoke.Find(x => x.hotoke_id == hotoke.hotoke_id);
			hotokeIcon.hotokeID = hotoke.hotoke_id;
			hotokeIcon.Load();
			
			SetRarity(hotoke.rarity);
			
			SetType(masterHotoke);
			SetElement(masterHotoke);
		}


		public void UpdateActiveWindow()
		{
			// A hotokeID of 0 stands for an empty slot and gets the off-window sprite.
			viewFrameImage.sprite = hotokeID != 0 ? onWindowImage : offWindowImage;
		}

		private void SetRarity(int rarity)
		{
			rarityImage.sprite = Hotoke.GetRarityIcon(rarity, false, Hotoke.IconSize.M);
			rarityImage.SetNativeSize();
			rarityFrame.sprite = Hotoke.GetIconFrame(rarity, false, Hotoke.IconSize.M);
			rarityFrame.SetNativeSize();

		}
		
		private void SetType(Brasatia.Common.Master.HotokeMaster master)
		{
			hotokeTypeIcon.typeID = master.type;
			hotokeTypeIcon.Load();
		}
		
		private void SetElement(Brasatia.Common.Master.HotokeMaster master)
		{
			hotokeElementIcon.Id = master.element;
			hotokeElementIcon.Load();
		}
		
		public void SelectMemberView(bool value)
		{
			selectFrame.gameObject.SetActive(value);
        }
		

		public void Refresh(int hotoke_id)
		{
			// An id of 0 is ignored. While a loop is running, further calls do nothing, even with
			// a different id, so each view has at most one loop.
			if (hotoke_id == 0 || updateCoroutine != null)
			{
				return;
			}

			updateCoroutine = StartCoroutine(isLoopUpdateUI(hotoke_id));
		}

		protected override void OnDestroy()
		{
			if (updateCoroutine != null)
			{
				// Stops the loop so it no longer writes to UI components that are being destroyed.
				StopCoroutine(updateCoroutine);
			}
		}

		private IEnumerator isLoopUpdateUI(int hotoke_id)
		{
			while (true)
			{
				// The data is read again every frame, so changes to GameData show up on the next
				// frame. First throws if no hotoke has this id.
				UserHotoke hotokeData = GameData.Instance.hotoke.First(a => a.hotoke_id == hotoke_id);
				HotokeData hotoke = new HotokeData(hotokeData);

				timeToPurifiedText.text = hotoke.CurrentCountDown.ToString();
				taintGaugeImage.fillAmount = hotokeData.GetTaintPercentage();
				taintAmountText.text = hotokeData.GetTaintAmountText();
				

				// A percentage of 1 or more means fully tainted. Pollution is set to its maximum
				// so the gauge and text show exactly full, the countdown goes back to its
				// placeholder, and the loop ends.
				if (hotokeData.GetTaintPercentage() >= 1)
				{
					hotokeData.pollution = hotokeData.pollution_max;
					timeToPurifiedText.text = "-- : -- : --";
					taintGaugeImage.fillAmount = hotokeData.GetTaintPercentage();
					taintAmountText.text = hotokeData.GetTaintAmountText();
					break;
				}

				yield return null;
			}

			// Wait a frame so the handle returned by StartCoroutine is stored before it is cleared.
			yield return null;
			updateCoroutine = null;
		}
	}
}
