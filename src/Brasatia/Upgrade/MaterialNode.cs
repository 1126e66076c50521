/*
 * Holds the widgets for one material row, such as the icon, name and counts. SetPopup creates an
 * acquisition popup for an item, initializes it with that id and hands its transform to
 * HeaderManager.SetFrontUI.
 */
using System;
using CalbeTia.Manager;
using Brasatia.Common;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Upgrade
{
    public class MaterialNode: MonoBehaviour
    {
        public BillImage itemIcon;
        public Button materialButton;
        public Text itemName;
        public Text itemNeedNum;
        public Text itemNum;
        [SerializeField] private MaterialAcquisitionLocation acquisitionPopupPref;

        [NonSerialized] public MaterialAcquisitionLocation acquisitionPopup;
        public void SetPopup(int object_id)
        {
            // Creates a new popup on each call; the field keeps only the latest instance.
            acquisitionPopup = Instantiate(acquisitionPopupPref);
            acquisitionPopup.Initialize(object_id);
            HeaderManager.SetFrontUI(acquisitionPopup.transform);
        }
    }
}
