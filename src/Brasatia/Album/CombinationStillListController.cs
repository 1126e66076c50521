/*
 * Holds a CombinationStillListViewController and forwards Initialize to it; the field is assigned
 * from outside.
 */
using UnityEngine;

namespace Brasatia.Album
{
    /// <summary>
    /// 合体スチルリストコントローラ
    /// </summary>
    public class CombinationStillListController : MonoBehaviour
    {
        /// <summary>
        /// 合体スチルリストビューコントローラ
        /// </summary>
        public CombinationStillListViewController combinationStillListViewController;

        public void Initialize()
        {
            this.combinationStillListViewController.Initialize();
        }
    }
}
