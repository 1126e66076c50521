/*
 * Shows a list of seats by reusing a pool of SeatIcon instances held in the material. UpdateIcon
 * grows the pool only when the data outnumbers it, loads each icon with its seat, and clears
 * leftover icons instead of destroying them. Close signals listeners through OnCloseList.
 */
using Brasatia;
using Brasatia.Common.Master;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
	public class SeatListBase<T> : MonoBehaviour where T : SeatListMaterialBase
    {
        public T material;

        public Subject<int> OnCloseList = new Subject<int>();

        public SeatListBase()
        {
        }

        public virtual void UpdateIcon(System.Collections.Generic.List<SeatData> seatListData)
        {
            for (var i = 0; i < seatListData.Count; i++)
            {
                if ((i + 1) > material.iconBuffer.Count)
                {
                    // Add a new seat's icon to the Materials.
                    material.iconBuffer.Add(Object.Instantiate<SeatIcon>(material.iconPref, material.iconHolder.transform));
                    // The listener reads icon.SeatData at click time, so a reused icon reports
                    // whatever seat it holds now.
                    var icon = material.iconBuffer[i];
                    // Add a new click listener onto the seat's icon event listener list.
                    material.iconBuffer[i].GetComponent<Button>()
                    .onClick.AddListener(() => { SelectIcon(icon.SeatData); });
                }

                material.iconBuffer[i].Load(seatListData[i]);
            }

            // Clears the icons left over beyond the data count.
            if (material.iconBuffer.Count > seatListData.Count)
            {
                // For example, with 8 pooled icons and 5 seats, icons 5 to 7 are cleared and stay
                // in the pool for later use.
                var count = material.iconBuffer.Count;

                for (var i = seatListData.Count; i < count; i++)
                {
                    material.iconBuffer[i].Clear();
                }
            }
        }

        /// <summary>
        /// Does nothing here; being virtual, a derived list can override it to react to a clicked
        /// seat.
        /// </summary>
        protected virtual void SelectIcon(SeatData hotokeData)
        {
        }

        protected void Close()
        {
            OnCloseList.OnNext(0);
        }
    }
}
