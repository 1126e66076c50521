/*
 * Shows one bill entry by id: SetData stores the id, loads its BillImage and hides the selection
 * frame. Select toggles that frame, and Clear resets the image and sets the id back to 0.
 */
using UnityEngine;

namespace Brasatia.Common
{
    public class CommonBillIconElement : Element<int>
    {
        public BillImage billImage;
        public GameObject selectFrame;
        public int billID;

        public override void Clear()
        {
            billImage.Clear();
            this.billID = 0;
        }

        public override void SetData(int billID)
        {
            this.billID = billID;
            billImage.Id = this.billID;
            billImage.Load();
            selectFrame.SetActive(false);
        }

        public override void Select(bool val)
        {
            base.Select(val);
            selectFrame.SetActive(val);
        }
    }
}
