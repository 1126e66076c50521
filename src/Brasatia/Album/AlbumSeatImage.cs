/*
 * Loads a seat sprite onto the Image asynchronously, keyed by the plain seat id, e.g. 105 gives
 * "105" with no padding. A new Load stops the previous load and blanks the sprite first, and
 * LoadComplete assigns the result. Clear resets data and sprite and hides the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;
using Brasatia.Common.Master;

namespace Brasatia.Album
{
    [RequireComponent(typeof(Image))]
    public class AlbumSeatImage : MonoBehaviour
    {
        IEnumerator loadCoroutine;

        SeatMaster seatData;

        public virtual void Load(SeatMaster data, bool statusView = true)
        {
            seatData = data;

            // Keeps an older load that finishes late from replacing the new sprite.
            if (loadCoroutine != null)
            {
                StopCoroutine(loadCoroutine);
                loadCoroutine = null;
            }

            GetComponent<Image>().sprite = null;

            loadCoroutine = AssetBundleManager.LoadAssetAsync<Sprite>(AssetbundleID.SEATICON, data.seat_id.ToString(), LoadComplete);
            StartCoroutine(loadCoroutine);
        }

        void LoadComplete(Sprite sprite)
        {
            loadCoroutine = null;
            GetComponent<Image>().sprite = sprite;
        }

        public virtual void Clear()
        {
            seatData = null;
            loadCoroutine = null;
            GetComponent<Image>().sprite = null;
            gameObject.SetActive(false);
        }
    }
}
