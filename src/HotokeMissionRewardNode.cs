/*
 * Shows one hotoke quest mission in a list: its title, the reward name with quantity, a clear or
 * lock status sprite and a small reward icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class HotokeMissionRewardNode : Brasatia.Common.Element<Brasatia.Quest.Hotoke.HotokeQuestMissionData>
{

	public Image statusImage;
	public Text missionTitle;
	public GameObject RewardIconHolder;
	public Text rewardHolder;
	public Sprite clearStatus;
	public Sprite lockStatus;
	public Brasatia.Common.CommonIconImageAttacher commonIconAttacer;

	public override void Clear()
	{
		// Clears the icon only when an image has been attached.
		if (commonIconAttacer.image != null)
		{
			commonIconAttacer.image.Clear();
		}
	}

	public override void SetData(Brasatia.Quest.Hotoke.HotokeQuestMissionData data)
	{
		this.Data = data;
		this.missionTitle.text = data.master.title;

		if (rewardHolder != null)
		{
			// The reward line is the name, "×", then the quantity, so a quantity of 5 ends in
			// "×5"; it is skipped when no text is wired.
			rewardHolder.text = Brasatia.MasterData.GetObjectName(data.master.object_id, data.master.object_type) + "×" + data.master.object_quantity;
		}
		this.statusImage.sprite = data.isClear ? this.clearStatus : this.lockStatus;
		this.statusImage.SetNativeSize();
		this.commonIconAttacer.Load(data.master.object_id, data.master.object_type, Brasatia.Common.AssetBundleLoadImage.Size.small);
	}
}
