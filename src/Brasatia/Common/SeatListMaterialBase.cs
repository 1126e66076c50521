using System.Collections.Generic;
using UnityEngine;

namespace Brasatia.Common
{
    public abstract class SeatListMaterialBase : MonoBehaviour
    {
        /// <summary>
        /// Icon Prefab obejct.
        /// </summary>
        public SeatIcon iconPref;
        /// <summary>
        /// Icon parent.
        /// </summary>
        public GameObject iconHolder;
        /// <summary>
        /// Filled by SeatListBase; entry i shows the i-th seat of the last update.
        /// </summary>
        public List<SeatIcon> iconBuffer = new List<SeatIcon>();

    }
}
