/*
 * Detail popup that pages through a list of seats, showing the selected one through
 * SeatDetailContent and handling its protected flag. Unprotecting goes through a confirmation
 * dialog. On confirm, the mark is cleared, the local GameData seat entry is set to 0 and then the
 * server request is sent, in that order.
 */
using CalbeTia.Object;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Seat.Protect;
using UnityEngine;

namespace Brasatia.Common
{
    public class SeatDetailPopUp : DetailPopupBase<SeatData>
    {
        public SeatDetailContent content;

        private SeatDetailPopUp()
        {
            this.onResultDestory = true;
        }

        public override void Initialize()
        {
            base.Initialize();

            SetProtectedMark(this.list[this.selectIndex].IsProtected);

        }

        public override void UpdateDetail()
        {
            this.content.LoadSeatData(this.list[this.selectIndex]);
            SetProtectedMark(this.list[this.selectIndex].IsProtected);

            // The arrows hide at the ends: with three seats, index 0 hides the left button and
            // index 2 hides the right; a single seat hides both.
            this.rightButton.gameObject.SetActive(!(this.selectIndex == this.list.Count - 1));
            this.leftButton.gameObject.SetActive(!(this.selectIndex == 0));
        }

        public override void SetProtected(int isProtected)
        {
            // Updates only the cached GameData entry whose serial_id matches the selected seat;
            // the server is told separately by SendRequestProtected.
            SingletonObject<GameData>.Instance.seat.Find((a) => a.serial_id == this.list[this.selectIndex].SerialID).is_protected = isProtected;
        }

        public override void SetProtectedMark(int isProtected)
        {
            base.SetProtectedMark(isProtected);
        }

        public override void ProtectedOn()
        {
            base.ProtectedOn();
        }

        public override void ProtectedOff()
        {
            base.ProtectedOff();
        }

        public override void ShowProtectedConfirmPopup()
        {
            string seatName = this.list[this.selectIndex].Name;
            string message = "この神坐の保護を解除します。\n奉納可能となりますがよろしいですか？";
            ProtectedSeatConfirmPopup.ShowDialog(this.list[this.selectIndex], message,
                () =>
                {
                    base.ProtectedOff();
                    SetProtected(0);
                    SendRequestProtected();
                },
                null
            );
        }

        public override void SendRequestProtected()
        {
            // The request carries only the serial id, not the new flag value.
            Protocol_SeatProtect.Send(new RequestSeatProtect
            {
                serial_id = this.list[selectIndex].SerialID,
            }, SeatProtectedCallBack, true, 0);
        }
        private void SeatProtectedCallBack(CalbeTia.CommunicationProtocol.ResponseCommon<Brasatia.Protocol.Seat.Protect.ResponseSeatProtect> res)
        {
        }
    }
}
