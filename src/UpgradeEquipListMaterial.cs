/*
 * Adds no members; all behavior comes from EquipListMaterialBase.
 */
using Brasatia.Common;
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Partner;

public class UpgradeEquipListMaterial : EquipListMaterialBase
{
}
