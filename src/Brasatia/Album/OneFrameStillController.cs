/*
 * Holds a OneFrameStillListViewController and forwards Initialize to it.
 */
using UnityEngine;

namespace Brasatia.Album
{
    public class OneFrameStillController : MonoBehaviour
    {
        [SerializeField]
        public OneFrameStillListViewController oneFrameStillListViewController;

        public void Initialize()
        {
            oneFrameStillListViewController.Initialize();
        }
    }
}
