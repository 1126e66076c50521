/*
 * Entry component for the Hotoke stand-picture album; Initialize passes straight on to the
 * HotokeStillListController assigned to its public field.
 */
using UnityEngine;

namespace Brasatia.Album
{
    /// <summary>
    /// ちっちゃい神アルバムの立ち絵コントローラ
    /// </summary>
    public class CharacterStillController : MonoBehaviour
    {
        /// <summary>
        /// ちっちゃい神立ち絵リストコントローラ
        /// </summary>
        public HotokeStillListController hotokeStillListController;

        public void Initialize()
        {
            this.hotokeStillListController.Initialize();
        }
    }
}
