/*
 * LargeAreaImage builds the map sprite name from an area ID, and MapArea shows an area's progress
 * sprite and a selection pin.
 */
using Brasatia.Common;
using UnityEngine;
using UnityEngine.UI;
namespace Brasatia.Quest
{
	public class LargeAreaImage : AssetBundleLoadImage
	{
		public int areaID = 0;
		public AreaData.AreaProgressStatus status;
		protected override string GetAssetBundleID()
		{
			return CalbeTia.AssetbundleID.QUEST;
		}

		protected override string GetAtlasName()
		{
			return "Map";
		}

		/// <summary>
		/// Pads to three digits: area 7 gives "007", area 1234 stays "1234".
		/// </summary>
		protected override string GetFileName()
		{
			return areaID.ToString().PadLeft(3, '0');
		}
	}

	public class MapArea : MonoBehaviour
	{
		public int areaID;
		public Sprite lock_;
		public Sprite open_;
		public Sprite clear;
		public GameObject pin;

		public void SetAreaData(AreaData areaData)
		{
			// Any status other than these three leaves the current sprite as it is.
			switch (areaData.GetAreaStatus())
			{
				case AreaData.AreaProgressStatus.StatusClear:
					this.GetComponent<Image>().sprite = clear;
					break;
				case AreaData.AreaProgressStatus.StatusLock:
					this.GetComponent<Image>().sprite = lock_;
					break;
				case AreaData.AreaProgressStatus.StatusOpen:
					this.GetComponent<Image>().sprite = open_;
					break;
			}
		}

		public void Select(bool val)
		{
			pin.SetActive(val);
		}
	}
}
