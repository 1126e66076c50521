/*
 * Loads an equipment sprite onto the Image asynchronously. Load stops any load still running,
 * blanks the sprite so the old icon isn't shown meanwhile, and starts a new load keyed by the
 * five-digit image id. LoadComplete assigns the sprite and drops the handle. Clear resets data and
 * sprite and hides the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;
using Brasatia.Common.Master;

namespace Brasatia.Album
{
    [RequireComponent(typeof(Image))]
    public class AlbumEquipImage : MonoBehaviour
    {
        IEnumerator loadCoroutine;

        EquipMaster equipData;


        public EquipMaster EquipData
        {
            get { return equipData; }
        }

        public virtual void Load(EquipMaster equipData, bool isAwaked, bool statusView = true)
        {
            this.equipData = equipData;

            // Stopping the earlier coroutine keeps a late, stale sprite from replacing the new
            // one.
            if (loadCoroutine != null)
            {
                StopCoroutine(loadCoroutine);
                loadCoroutine = null;
            }

            GetComponent<Image>().sprite = null;
            int image_id = Brasatia.EquipData.GetEquipImageId(equipData.equip_id, isAwaked);
            loadCoroutine = AssetBundleManager
                .LoadAssetAsync<Sprite>(AssetbundleID.EQUIPICON, $"{image_id:D5}", LoadComplete);
            StartCoroutine(loadCoroutine);
        }

        void LoadComplete(Sprite sprite)
        {
            loadCoroutine = null;
            GetComponent<Image>().sprite = sprite;
        }

        public virtual void Clear()
        {
            equipData = null;
            loadCoroutine = null;
            GetComponent<Image>().sprite = null;
            gameObject.SetActive(false);
        }
    }
}
