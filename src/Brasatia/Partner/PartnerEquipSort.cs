/*
 * Equipment list for the partner screen, holding a reference to its view.
 */
using CalbeTia;
using Brasatia.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Partner
{
    public class PartnerEquipSort : EquipListMaterialBase
    {
        public PartnerView view;
    }
}
