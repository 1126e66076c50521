/*
 * Coroutine that fills a hotoke detail panel from one record: portrait, name, rarity, type and
 * element, level and exp, pollution, stats, mandala progress, equip and seat slots and an event
 * effect. The panel is moved off-screen while the portrait loads and the fields are set, then
 * after about half a second it returns to place and the caller's endAction runs. Passing the
 * record the view already holds ends at once without running endAction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using Brasatia;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Formation;
using Brasatia.Protocol;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;
using UnityEngine.UI;

public class HotokeDetailContent : MonoBehaviour
{
	public CommonIconImage HotokeImage;

	public Text hotokeName;

	public Image rareImage;

	public Text level;

	public Text exp;

	public Image expGauge;

	public Text kegare;

	public Image kegareGauge;

	public Text hp;
	public Text atk;
	public Text def;
	public Text cri;

	public Image mandalaGauge;
	public Text mandalaProgeress;

	public Brasatia.Formation.EquipSlotView[] equipSlot;

	public Brasatia.Formation.SeatSlotView[] seatSlot;

	public Brasatia.Common.ElementSymbolImage element;
	public Brasatia.Common.TypeSymbolImage type;

	public Transform SpecialEffectHolder;

	Brasatia.HotokeData hotokeData;

	public GameObject contents;

	public const string LOAD_BEFORE_IMAGE = "duty_before";

	public IEnumerator LoadHotokeData(Brasatia.HotokeData hotokeData, Action endAction = null)
	{
		if( this.hotokeData == hotokeData )
		{
			yield break;
		}

		this.hotokeData = hotokeData;

		contents.SetActive(true);
		// Parked 1000 units up so a half-filled panel isn't visible; reset to zero at the end.
		contents.transform.localPosition = new Vector3(0, 1000, 0);
		yield return HotokeImage.Load(CalbeTia.AssetbundleID.CHARACTER_GARDEN(hotokeData.GetMasterData().hotoke_id), LOAD_BEFORE_IMAGE);
		HotokeImage.SetNativeSize();
		hotokeName.text = hotokeData.GetMasterData().name;

		var atlas = CalbeTia.AssetBundleManager.LoadAsset<UnityEngine.U2D.SpriteAtlas>(CalbeTia.AssetbundleID.COMMON, "common");
		// Rarity 3, for example, picks "rare3_M" from the common atlas.
		rareImage.sprite = atlas.GetSprite("rare" + hotokeData.Rarity + "_M");
		rareImage.SetNativeSize();
		element.Id = hotokeData.GetMasterData().element;
		element.Load();
		type.typeID = hotokeData.GetMasterData().type;
		type.Load();

		level.text = hotokeData.data.level + "/" + Brasatia.Hotoke.GetRarityMaxLevel( hotokeData.data.rarity );
		// The next level is one above the current one but never past the rarity's maximum.
		int nextlevel = hotokeData.data.level;
		int maxlevel = Brasatia.Hotoke.GetRarityMaxLevel( hotokeData.data.rarity );
		if (hotokeData.data.level < maxlevel)
        {
			nextlevel = hotokeData.data.level + 1;
        }
        else
        {
			nextlevel = maxlevel;
        }

		// Level thresholds are cumulative exp, so both the text and the gauge show progress within
		// the current level. At max level both thresholds are equal, so the gauge is shown full.
		int MaxExp = Brasatia.MasterDataManager.Data.HotokeLevel.FirstOrDefault(each=>each.level == hotokeData.Level).exp;
		int nextMaxExp = Brasatia.MasterDataManager.Data.HotokeLevel.FirstOrDefault(each => each.level == nextlevel).exp;
		if (nextMaxExp == MaxExp)
		{
			exp.text = "MAX";
			expGauge.fillAmount = 1f;
		}
		else
		{
			// For example thresholds 100 and 250 with exp 160 show "60/150" and fill 0.4.
			exp.text = (hotokeData.data.exp - MaxExp) + "/" + (nextMaxExp - MaxExp);
			expGauge.fillAmount = (float)(hotokeData.data.exp - MaxExp) / (nextMaxExp - MaxExp);
		}

		kegare.text = hotokeData.CurrentPollution + "/" + hotokeData.data.pollution_max;
		// For example 30 pollution of a 120 maximum fills a quarter.
		kegareGauge.fillAmount = (float)hotokeData.CurrentPollution / hotokeData.data.pollution_max;

		atk.text = hotokeData.AtkTotal.ToString();
		hp.text = hotokeData.data.battle_hp.ToString();
		def.text = hotokeData.DefTotal.ToString();
		cri.text = hotokeData.CriTotal.ToString();

		mandalaProgeress.text = hotokeData.data.mandala_progress + "%";
		// A progress of 45 fills the gauge to 0.45.
		mandalaGauge.fillAmount = hotokeData.data.mandala_progress / 100f;

		var rarityMaster = MasterDataManager.Data.HotokeRarity.Find((HotokeRarityMaster a) => a.rarity == hotokeData.Rarity);
		// Slot i maps to the enum value i + 1; with equip_slot 2 every slot from index 2 on is
		// hidden, so equipSlot needs an entry per EquipSlotID value.
		for (int i = 0; i < Enum.GetValues(typeof(Brasatia.HotokeData.EquipSlotID)).Length; i++)
		{
			if (i + 1 > rarityMaster.equip_slot)
			{
				equipSlot[i].gameObject.SetActive(false);
				continue;
			}

			int equipSerialID = hotokeData.GetEquipSerialID((Brasatia.HotokeData.EquipSlotID)Enum.ToObject(typeof(Brasatia.HotokeData.EquipSlotID), i + 1));
			if (0 != equipSerialID)
			{
				Brasatia.EquipData equipData = new Brasatia.EquipData ( GameData.Instance.equip.FirstOrDefault(a => a.serial_id == equipSerialID ) );
				if ( null != equipData )
				{
					equipSlot[i].Load(equipData);
					// The enforce marker shows only on the first slot, and only when the equipped
					// item's master belongs to this same hotoke.
					equipSlot[i].enforce.SetActive(equipSlot[i].equipSlotID == Brasatia.HotokeData.EquipSlotID.slotID_1 && equipData.GetMasterData().hotoke_id == hotokeData.data.hotoke_id);
				}
			}
			else
			{
				equipSlot[i].Clear();
			}
		}

		// Seats follow the same index scheme, limited by the rarity's seat_slot count.
		for (int i = 0; i < Enum.GetValues(typeof(Brasatia.HotokeData.SeatSlotID)).Length; i++)
		{
			if (i + 1 > rarityMaster.seat_slot)
			{
				seatSlot[i].gameObject.SetActive(false);
				continue;
			}

			int seatSerialID = hotokeData.GetSeatSerialID((Brasatia.HotokeData.SeatSlotID)Enum.ToObject(typeof(Brasatia.HotokeData.SeatSlotID), i + 1));
			if (0 != seatSerialID)
			{
				Brasatia.SeatData data = new Brasatia.SeatData(GameData.Instance.seat.FirstOrDefault(a => a.serial_id == seatSerialID));
				seatSlot[i].Load(data);
			}
			else
			{
				seatSlot[i].Clear();
			}
		}

		int event_id = Brasatia.Common.Master.EventMaster.GetCurrentEventId;
		// The event effect is started under SpecialEffectHolder only when the current event
		// targets this hotoke.
		if( Brasatia.EventLimitedEffect.GetSpecialEffectTarget( event_id, hotokeData.HotokeID, Brasatia.Common.Master.EventLimitedEffectMaster.SourceType.HOTOKE ) )
		{
			var effectObj = Brasatia.EventLimitedEffect.GetSpecialEffect(SpecialEffectHolder);
			effectObj.SetActive( true );
			effectObj.GetComponent<Animator>().speed = 1f;
		}

		yield return LoadWait( 0.5f );
		contents.transform.localPosition = Vector3.zero;
		endAction?.Invoke();
	}

	/// <summary>
	/// Sums Time.deltaTime each frame until waitTime is reached, so it follows scaled time and
	/// stalls while the time scale is 0.
	/// </summary>
	IEnumerator LoadWait( float waitTime )
	{
		float endTime = 0;

		while( endTime < waitTime )
		{
			endTime += Time.deltaTime;
			yield return null;
		}
	}
}
