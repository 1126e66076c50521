/*
 * Zoom view for one equipment item. SetView stores the data, sets the scale settings, builds the
 * image, sets up the buttons and enables dragging. Items with a hotoke_id above 0 show a still
 * sprite, and others show an equipment icon at double scale. Whichever is shown becomes ImageObj,
 * the object that dragging moves.
 */
using CalbeTia;
using Brasatia.Common.Master;
using System.Collections;
using UnityEngine;

namespace Brasatia.Album
{
    public class EquipZoomView : ZoomViewBase<AlbumEquipData>
    {
        public AlbumEquipIcon AlbumEquipIconPref;

        public IEnumerator SetView(AlbumEquipData data ,bool isAwake = false)
        {
            this.data = data;
            SetScaleData(2f, 1f, 4f);
            yield return SetImage(isAwake);
            yield return SetButton();
            SetDragMove();
        }

        protected override void SetPosition(Vector3 move)
        {
            if (ImageObj != null)
            {
                // Dragging moves the image opposite to move and clamps it to x in [-10, 10] and y
                // in [-8, 8], keeping z; for example, x 9 with move.x -3 becomes 10.
                ImageObj.gameObject.transform.position = new Vector3(
                Mathf.Clamp(ImageObj.gameObject.transform.position.x - move.x, -10f, 10f),
                Mathf.Clamp(ImageObj.gameObject.transform.position.y - move.y, -8f, 8f),
                ImageObj.gameObject.transform.position.z);
            }
        }

        public virtual IEnumerator SetImage(bool isAwake)
        {
            EquipMaster master = data.master;
            // isAwake selects which image id GetEquipImageId returns for the equipment.
            int equip_id = EquipData.GetEquipImageId(master.equip_id, isAwake);

            if (master.hotoke_id > 0)
            {
                OnlyImage.sprite = Brasatia.Helper.Jintsu.GetJintsuStillOrIconOrigin(master.hotoke_id, equip_id, (EquipRarity)master.rarity);

                Image.gameObject.SetActive(false);
                ImageObj = OnlyImage.gameObject;
            }
            else
            {
                SetIcon();
                OnlyImage.gameObject.SetActive(false);
                Image.gameObject.SetActive(false);
                ImageObj = iconObj;
            }

            yield return null;
        }

        void SetIcon()
        {
            AlbumEquipIcon icon = Instantiate(AlbumEquipIconPref, IconAnchor);
            // The icon is centered on IconAnchor and scaled by 2, and its rect is set to 103 by
            // 103 below.
            icon.gameObject.transform.localPosition = Vector3.zero;
            icon.gameObject.transform.localScale = Vector3.one * 2f;
            icon.Load(data.master, false, true);

            icon.SetRarityFrame(data.master, Partner.SIZE.M);
            icon.GetComponent<RectTransform>().sizeDelta = new Vector2(103f, 103f);
            icon.rarityFlame.gameObject.SetActive(true);
            icon.SetRarityIcon(data.master, Partner.SIZE.M, true);
            icon.rarityImage.gameObject.SetActive(true);

            iconObj = icon.gameObject;
        }
    }
}
