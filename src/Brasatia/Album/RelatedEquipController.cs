/*
 * Fills the related-equipment list for one character. It picks every equipment master whose
 * hotoke_id matches and passes those to the view controller with the player's equipment album
 * entries.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Object;
using Brasatia.Common;
using Brasatia.Common.Master;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Brasatia.Album
{
    public class RelatedEquipController : MonoBehaviour
    {
        public RelatedEquipViewController relatedEquipViewController;
        public IEnumerator Initialize()
        {
            relatedEquipViewController.Initialize();
            yield return null;
        }
        public void Release()
        {

        }
        /// <summary>
        /// FindAll returns an empty list when no equipment names this character, and that empty
        /// list is still passed on.
        /// </summary>
        public IEnumerator SetView(int hotoke_id, List<AlbumEquipData> albumEquipList)
        {
            var dt = MasterDataManager.Data.Equip;
            relatedEquipViewController.SetIcon(dt.FindAll(a => { return a.hotoke_id == hotoke_id; }), albumEquipList);
            yield return null;
        }
    }
}
