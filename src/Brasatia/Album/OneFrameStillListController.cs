/*
 * Component with an Initialize method whose body is empty.
 */
using UnityEngine;

namespace Brasatia.Album
{
    public class OneFrameStillListController : MonoBehaviour
    {
        public void Initialize()
        {
        }
    }
}
