/*
 * Runs the speech-balloon overlay for two tutorial battles. Initialize wires the attack and zintu
 * buttons to hide themselves and this controller, adds hover effects to the attack button, and
 * hides every element. The public start and turn methods play a serialized list of balloon pages
 * through BallonMessageListSet, one page per close click. When the list ends, a callback reveals
 * the attack button and hand cursor, spawns a slide popup, or shows zintuRoot. Battle 1's closing
 * pages send a tutorial update and reload the tutorial scene.
 */
using CalbeTia;
using CalbeTia.MVC;
using CalbeTia.Manager;
using Brasatia.Common;
using Brasatia.Protocol.Tutorial.Update;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brasatia.Tutorial
{
	public class BattleTutorialController : ControllerBase
	{
		/// <summary>
		/// One balloon page: the sprite shown next to the text, and a message edited in a 1–4 line
		/// text area.
		/// </summary>
		[Serializable]
		private struct BallonMessagePair
		{
			public Sprite hotokeImage;
			[SerializeField, TextArea(1, 4)] public String message;
		}
		/// <summary>
		/// Wraps a list so that a list of page lists can be serialized; Unity does not serialize
		/// nested lists directly.
		/// </summary>
		[Serializable]
		private struct BallonMessageList
		{
			public List<BallonMessagePair> list;
		}
		/// <summary>
		/// Battle 1 reads index 0 at the start and index 1 at the end; battle 2 reads indices 0–2
		/// for turns 1–3, so these entries must exist.
		/// </summary>
		[SerializeField] private List<BallonMessageList> battle1MessagePair;
		[SerializeField] private List<BallonMessageList> battle2MessagePair;
		/// <summary>
		/// The close-button subscription of the running page list, disposed when its last page is
		/// closed.
		/// </summary>
		private IDisposable disposable;

		private int ballonPart;

		public Image balloonHotokeImage;
		public GameObject bg;
		public GameObject balloonRoot;
		public Text ballonText;
		public Button ballonClose;
		public Button attackButton;
		public GameObject handCursor;
		public GameObject zintuRoot;
		public Button zintuButton;

		protected override string[] GetRequiredAssetBundles()
		{
			return new string[]
			{};
		}

		protected override IEnumerator Initialize()
		{
			// A click hides the button, the cursor and this whole GameObject; AddTo ties the
			// subscription to this component's lifetime.
			attackButton.OnClickAsObservable().Subscribe(_ =>
			{ 
				attackButton.gameObject.SetActive(false);
				handCursor.SetActive(false);
				this.gameObject.SetActive(false);
			}).AddTo(this);

			zintuButton.OnClickAsObservable().Subscribe(_ =>
			{
				zintuRoot.gameObject.SetActive(false);
				this.gameObject.SetActive(false);
			}).AddTo(this);

			
			SetAttackButtonRotate();

			// Everything starts hidden and is shown only by the callbacks at the end of page
			// lists.
			balloonRoot.SetActive(false);
			handCursor.SetActive(false);
			attackButton.gameObject.SetActive(false);
			zintuRoot.SetActive(false);

			yield return null;
		}

		public void BattleTutorial1Start()
		{
			BallonMessageListSet(battle1MessagePair[0].list, ActiveTutorialAttackButton);
		}

		/// <summary>
		/// Shows pairList[0] at once, and each close click moves one page on. With 3 pages, clicks
		/// one and two show pages 1 and 2; click three makes ballonPart equal to 3, which hides the
		/// balloon, disposes the subscription and calls the callback. An empty list fails at
		/// pairList[0].
		/// </summary>
		private void BallonMessageListSet(List<BallonMessagePair> pairList, UnityEngine.Events.UnityAction callback)
		{
			ballonPart = 0;
			balloonRoot.SetActive(true);
			BallonMessageSet(pairList[ballonPart]);
			disposable = ballonClose.OnClickAsObservable().Subscribe(_ =>
			{
				ballonPart++;
				if (ballonPart == pairList.Count)
				{
					balloonRoot.SetActive(false);
					// Disposing here stops further close clicks from affecting this list after the
					// callback runs.
					disposable.Dispose();
					callback();
				}
				else
				{
					BallonMessageSet(pairList[ballonPart]);
				}

			}).AddTo(this);
		}

		private void BallonMessageSet(BallonMessagePair ballonMessagePair)
		{
			balloonHotokeImage.sprite = ballonMessagePair.hotokeImage;
			ballonText.text = ballonMessagePair.message;
		}

		public void BattleTutorial2Turn(int turnNum)
		{
			StartCoroutine(BattleTutorial2(turnNum));
		}

		/// <summary>
		/// Hides bg for one second and shows it again, then plays the turn's pages; a turn number
		/// other than 1–3 plays no pages.
		/// </summary>
		public IEnumerator BattleTutorial2(int turnNum)
		{
			bg.SetActive(false);
			yield return new WaitForSeconds(1.0f);
			bg.SetActive(true);

			if (turnNum == 1)
			{
				BallonMessageListSet(battle2MessagePair[0].list, ActiveTutorialAttackButton);
			}
			if (turnNum == 2)
			{
				BallonMessageListSet(battle2MessagePair[1].list, ActiveTutorialAttackButtonAndPopup);
			}
			if (turnNum == 3)
			{
				BallonMessageListSet(battle2MessagePair[2].list, ActiveTutorialPopupAndZintuRoot);
			}
		}

		public void ActiveTutorialAttackButton()
		{
			handCursor.SetActive(true);
			attackButton.gameObject.SetActive(true);
		}

		public void ActiveTutorialAttackButtonAndPopup()
		{
			// The popup is loaded from the TUTORIAL bundle, initialized, and moved to the front
			// UI; both offsets are set to zero so its edges sit exactly on its anchors.
			var popup = GameObject.Instantiate<GameObject>(AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.TUTORIAL, "Battle2TutorialPopup1")).GetComponent<BattleTutorialPopup>();
			popup.Initialize();
			CalbeTia.Manager.HeaderManager.SetFrontUI(popup.gameObject);
			var rectTransform = popup.GetComponent<RectTransform>();
			var zero = Vector2.zero;
			popup.GetComponent<RectTransform>().offsetMin = zero;
			rectTransform.offsetMax = zero;

			ActiveTutorialAttackButton();
		}

		public void ActiveTutorialPopupAndZintuRoot()
		{
			var popup = GameObject.Instantiate<GameObject>(AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.TUTORIAL, "Battle2TutorialPopup2")).GetComponent<BattleTutorialPopup>();
			popup.Initialize();
			CalbeTia.Manager.HeaderManager.SetFrontUI(popup.gameObject);
			var rectTransform = popup.GetComponent<RectTransform>();
			var zero = Vector2.zero;
			popup.GetComponent<RectTransform>().offsetMin = zero;
			rectTransform.offsetMax = zero;

			// Turn 3 ends by showing zintuRoot instead of the attack button; a zintuButton click
			// hides it again.
			zintuRoot.SetActive(true);

		}

		public void BattleTutorial1End()
		{
			BallonMessageListSet(battle1MessagePair[1].list, () => {
				// Input stays blocked until the server responds; the response handler records
				// BATTLE_1 locally, reloads the tutorial scene, destroys this object and then
				// unblocks input.
				SceneSystemManager.SetInputBlocking(true);
				var request = new RequestTutorialUpdate()
				{
					flag = 2
				};
				Protocol_TutorialUpdate.Send(request, (res) =>
				{
					GameData.UpdateUserTutorialFlag(Consts.TutorialProgress.BATTLE_1);
					SceneSystemManager.ChangeScene(SceneID.TUTORIAL);
					Destroy(gameObject);
					SceneSystemManager.SetInputBlocking(false);

				});
			});
		}

		protected override void Release()
		{

		}

		/// <summary>
		/// Adds the hover triggers only when no ObservablePointerEnterTrigger is present, so
		/// repeated calls do not stack handlers. Entering scales attack_btn to 1.05 and enables the
		/// animator, playing btn_attack2 only if it was disabled. Leaving restores scale 1,
		/// disables the animator and resets the rotation.
		/// </summary>
		private void SetAttackButtonRotate()
		{
			if (attackButton.GetComponent<ObservablePointerEnterTrigger>() == null)
			{
				attackButton.gameObject.AddComponent<ObservablePointerEnterTrigger>()
				.OnPointerEnterAsObservable()
				.Subscribe(data =>
				{
					attackButton.transform.Find("attack_btn").GetComponent<RectTransform>().localScale = new Vector3(1.05f, 1.05f, 1.05f);
					if (!(attackButton.transform.Find("attack_btn_under").GetComponent<Animator>().enabled))
					{
						attackButton.transform.Find("attack_btn_under").GetComponent<Animator>().enabled = true;
						attackButton.transform.Find("attack_btn_under").GetComponent<Animator>().Play("btn_attack2");
					}
					else
					{
						attackButton.transform.Find("attack_btn_under").GetComponent<Animator>().enabled = true;
					}
				});

				attackButton.gameObject.AddComponent<ObservablePointerExitTrigger>()
					.OnPointerExitAsObservable()
					.Subscribe(data =>
					{
						attackButton.transform.Find("attack_btn").GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
						attackButton.transform.Find("attack_btn_under").GetComponent<Animator>().enabled = false;
						attackButton.transform.Find("attack_btn_under").GetComponent<RectTransform>().localRotation = Quaternion.identity;
					});

			}
		}
	}
}
