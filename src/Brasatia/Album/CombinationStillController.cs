/*
 * Entry component for the combination still album; Initialize passes on to its
 * CombinationStillListController.
 */
using UnityEngine;

namespace Brasatia.Album
{
    /// <summary>
    /// 合体スチルコントローラ
    /// </summary>
    public class CombinationStillController : MonoBehaviour
    {
        /// <summary>
        /// 合体スチルリストコントローラ
        /// </summary>
        public CombinationStillListController combinationStillListController;

        public void Initialize()
        {
            this.combinationStillListController.Initialize();
        }
    }
}
