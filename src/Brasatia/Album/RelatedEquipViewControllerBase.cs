/*
 * Generic empty MonoBehaviour constrained to list views of EquipData; it adds no behavior.
 */
using UnityEngine;

namespace Brasatia.Album
{
    public class RelatedEquipViewControllerBase<T> : MonoBehaviour
        where T : ListViewBase<EquipData>
    {
    }
}
