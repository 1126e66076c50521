/*
 * Fills the related seat list for one character. SetView filters the seat master by hotoke_id,
 * hands the matches to the view controller, waits one frame, then sets every icon in the buffer to
 * status false, including surplus icons that were cleared.
 */
using CalbeTia.Manager;
using Brasatia.Common;
using Brasatia.Common.Master;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public class RelatedSeatController : MonoBehaviour
    {
        public RelatedSeatViewController relatedSeatViewController;

        public IEnumerator Initialize()
        {
            relatedSeatViewController.Initialize();
            yield return null;
        }

        public void Release()
        {

        }

        public IEnumerator SetView(int hotoke_id)
        {
            var list = MasterDataManager.Data.Seat;

            relatedSeatViewController.SetIcon(list.FindAll(a => a.hotoke_id == hotoke_id));

            yield return null;

            foreach (var icon in relatedSeatViewController.listView.iconBuffer)
            {
                icon.SetStatus(false);
            }
        }
    }
}
