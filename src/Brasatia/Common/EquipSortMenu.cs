/*
 * A SortMenu subtype that adds no members of its own.
 */
using UnityEngine;

namespace Brasatia.Common
{
    public class EquipSortMenu : SortMenu
    {
    }
}
