/*
 * Forwards initialization to the hotoke memoir list controller, which starts the character memoir
 * list chain; Release does nothing.
 */
using UnityEngine;

namespace Brasatia.Album
{
    public class CharacterMemoirController : MonoBehaviour
    {
        public HotokeMemoirListController hotokeMemoirListController;

        public void Initialize()
        {
            hotokeMemoirListController.Initialize();
        }

        public void Release()
        {
            
        }
    }
}
