/*
 * Zoom view for one seat: SetView stores the master row and passes scale values to SetScaleData.
 * It then waits for the enlarged icon and the buttons to be built, and only after that enables
 * dragging.
 */
using CalbeTia.Sound;
using Brasatia.Common.Master;
using System.Collections;
using UnityEngine;

namespace Brasatia.Album
{
    public class SeatZoomView : ZoomViewBase<Brasatia.Common.Master.SeatMaster>
    {
        public AlbumSeatIcon AlbumSeatIconPref;

        public IEnumerator SetView(SeatMaster data)
        {
            this.data = data;
            SetScaleData(2f, 1f, 4f);
            yield return SetImage();
            yield return SetButton();
            SetDragMove();
        }

        protected override void SetPosition(Vector3 move)
        {
            if (ImageObj != null)
            {
                // Dragging moves the icon opposite to move and clamps x to [-10, 10] and y to [-8,
                // 8] in world units. For example, at x 9.5 a move.x of -1 gives 10.5, which is
                // clamped to 10.
                ImageObj.gameObject.transform.position = new Vector3(Mathf.Clamp(ImageObj.gameObject.transform.position.x - move.x, -10f, 10f), Mathf.Clamp(ImageObj.gameObject.transform.position.y - move.y, -8f, 8f), ImageObj.gameObject.transform.position.z);
            }
        }

        public virtual IEnumerator SetImage()
        {
            AlbumSeatIcon icon = Instantiate(AlbumSeatIconPref, IconAnchor);
            icon.gameObject.transform.localPosition = Vector3.zero;
            icon.gameObject.transform.localScale = Vector3.one;
            icon.Load(data, true);
            icon.GetComponent<RectTransform>().sizeDelta = new Vector2(206f, 206f);
            // Both fields point at the new icon, so SetPosition drags this icon.
            iconObj = icon.gameObject;
            ImageObj = iconObj;
            yield return null;
        }
    }
}
