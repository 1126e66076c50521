/*
 * Loads a seat's sprite asynchronously from the SEATICON bundle into the required Image, keyed by
 * seat_id. Only one load runs at a time: a new Load or Clear stops the pending coroutine first, so
 * a slower earlier load can't overwrite a newer sprite.
 */
using CalbeTia;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
    [RequireComponent(typeof(Image))]
    public class SeatImage : MonoBehaviour
    {
        private IEnumerator loadCoroutine = null;
        private SeatData seatData = null;
        public SeatData SeatData
        {
            get
            {
                return this.seatData;
            }
            protected set
            {
                this.seatData = value;
            }
        }

        public virtual void Load(SeatData data)
        {
            this.seatData = data;

            if (this.loadCoroutine != null)
            {
                this.StopCoroutine(this.loadCoroutine);
                this.loadCoroutine = null;
            }

            // The Image shows nothing until LoadComplete sets the new sprite.
            this.GetComponent<Image>().sprite = null;

            this.loadCoroutine = AssetBundleManager.LoadAssetAsync<Sprite>(AssetbundleID.SEATICON, data.data.seat_id.ToString(), this.LoadComplete);
            this.StartCoroutine(this.loadCoroutine);
        }

        private void LoadComplete(Sprite sprite)
        {
            // Dropping the handle marks that no load is pending, so a later Load or Clear has
            // nothing to stop.
            this.loadCoroutine = null;
            this.GetComponent<Image>().sprite = sprite;
        }

        public virtual void Clear()
        {
            this.seatData = null;
            if (this.loadCoroutine != null)
            {
                this.StopCoroutine(this.loadCoroutine);
            }
            this.loadCoroutine = null;
            this.GetComponent<Image>().sprite = null;
        }
    }
}
