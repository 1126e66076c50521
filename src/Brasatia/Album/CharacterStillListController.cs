/*
 * Holds a CharacterStillListViewController and forwards Initialize to it; the field is set from
 * outside, since nothing here assigns it.
 */
using UnityEngine;

namespace Brasatia.Album
{
    /// <summary>
    /// ちっちゃい神キャラアルバムの立ち絵リストを管理するコントローラ
    /// </summary>
    public class CharacterStillListController : MonoBehaviour
    {
        /// <summary>
        /// ちっちゃい神立ち絵リストビューコントローラ
        /// </summary>
        public CharacterStillListViewController characterStillListViewController;

        public void Initialize()
        {
            this.characterStillListViewController.Initialize();
        }
    }
}
