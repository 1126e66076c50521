using CalbeTia.Object;
using Brasatia.Protocol.Equip.Protect;
using UnityEngine;

namespace Brasatia.Common
{
    /// <summary>
    /// Detail popup that pages through a list of equips and lets the player protect an equip or
    /// lift its protection.
    /// </summary>
    public class EquipDetailPopUp : DetailPopupBase<EquipData>
    {
        public EquipDetailContent content;

        private EquipDetailPopUp()
        {
            this.onResultDestory = true;
        }

        public override void UpdateDetail()
        {
            this.content.LoadEquipData(this.list[this.selectIndex]);
            SetProtectedMark(this.list[this.selectIndex].IsProtected);

            // The arrows hide at the ends of the list: left at index 0, right at the last index.
            this.rightButton.gameObject.SetActive(!(this.selectIndex == this.list.Count - 1));
            this.leftButton.gameObject.SetActive(!(this.selectIndex == 0));
        }

        /// <summary>
        /// Writes the flag into the cached equip with the same serial id and into the shown data.
        /// </summary>
        public override void SetProtected(int isProtected)
        {
            this.list[this.selectIndex].ChangeProtected(isProtected == 1);
            var userEquip = SingletonObject<GameData>.Instance.equip.Find((a) => a.serial_id == this.list[this.selectIndex].SerialID);
            if (userEquip != null)
            {
                userEquip.is_protected = isProtected;
            }
        }

        /// <summary>
        /// On confirmation the mark is cleared, the cached flag is set to 0, and then the server is
        /// told. Cancelling changes nothing.
        /// </summary>
        public override void ShowProtectedConfirmPopup()
        {
            string message = "この神通の保護を解除します。\n奉納可能となりますがよろしいですか？";
            CalbeTia.CommonYesNoDialog.ShowYesNoDialog(message,
                () =>
                {
                    base.ProtectedOff();
                    SetProtected(0);
                    SendRequestProtected();
                },
                null
            );
        }

        /// <summary>
        /// The request carries only the selected equip's serial id.
        /// </summary>
        public override void SendRequestProtected()
        {
            Protocol_EquipProtect.Send(new RequestEquipProtect
            {
                serial_id = this.list[selectIndex].SerialID,
            }, EquipProtectedCallBack, true, 0);
        }

        private void EquipProtectedCallBack(CalbeTia.CommunicationProtocol.ResponseCommon<ResponseEquipProtect> res)
        {
        }
    }
}
