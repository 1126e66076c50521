/*
 * Shows one quest mission with its title, reward text, status sprite and small icon. It then adds
 * a received stamp chosen by the mission's clear status.
 */
using Brasatia.Common;
using UnityEngine;
using UnityEngine.UI;

public class MissionRewardNode : Brasatia.Common.Element<Brasatia.Quest.QuestMissionData>
{

	public Image statusImage;
	public Text missionTitle;
	public GameObject RewardIconHolder;
	public Text rewardHolder;
	public Sprite clearStatus;
	public Sprite lockStatus;
	public Brasatia.Common.CommonIconImageAttacher commonIconAttacer;
	public Image _receivedImage;
	public GameObject _received;

	public override void Clear()
	{
		if (commonIconAttacer.image != null)
		{
			commonIconAttacer.image.Clear();
		}
	}

	public override void SetData(Brasatia.Quest.QuestMissionData data)
	{
		this.Data = data;
		this.missionTitle.text = data.master.title;

		if (rewardHolder != null)
		{
			rewardHolder.text = Brasatia.MasterData.GetObjectName(data.master.object_id, data.master.object_type) + "×" + data.master.object_quantity;
		}
		this.statusImage.sprite = data.isClear ? this.clearStatus : this.lockStatus;
		this.statusImage.SetNativeSize();
		this.commonIconAttacer.Load(data.master.object_id, data.master.object_type, AssetBundleLoadImage.Size.small);

		SetMissionClearStamp();
	}


	/// <summary>
	/// clearStatus is an int compared with MissionClearStatus values. NONE and unknown values show
	/// nothing, OPEN plays the received animation, and CLEAR shows the received image only while
	/// isClear is set.
	/// </summary>
	public void SetMissionClearStamp()
	{
		switch (Data.clearStatus)
		{
			case (int)MissionClearStatus.NONE:
				break;
			case (int)MissionClearStatus.OPEN:
				SetOpenImage();
				break;
			case (int)MissionClearStatus.CLEAR:
				SetClearImage();
				break;
			default:
				break;
		}
	}

	public void SetOpenImage()
	{

		// Both stamps are optional; a missing reference skips that stamp.
		if (_received != null)
		{
			_received.SetActive(true);
			// The Animator on _received needs a trigger named "Play".
			_received.GetComponent<Animator>().SetTrigger("Play");
		}
	}
	public void SetClearImage()
	{

		if (_receivedImage != null)
		{
			_receivedImage.gameObject.SetActive(Data.isClear);
		}
	}
}
