/*
 * Declares an empty MonoBehaviour with no fields or behavior.
 */
using UnityEngine;

namespace Brasatia.Album
{
    public class RelatedEquipAlbumView : MonoBehaviour
    {
    }
}
