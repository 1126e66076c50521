/*
 * Popup list of hotoke mission rewards; its close button plays the cancel sound and destroys the
 * whole popup object.
 */
using CalbeTia;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
namespace Brasatia.Quest
{
	public class HotokeQuestMissionView : Brasatia.Common.ElementList<HotokeMissionRewardNode, Brasatia.Quest.Hotoke.HotokeQuestMissionData>
	{

		public Button closeButton;


		public override void Initialize()
		{
			base.Initialize();
			closeButton.SetPlaySE(SeId.ID_00002_CANCEL);
			closeButton.OnClickAsObservable().Subscribe(_ =>
			{
				Destroy(gameObject);
			}).AddTo(this);
		}
	}
}
