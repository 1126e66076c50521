/*
 * Sends the partner screen's changes to the server: a hotoke for a partner slot, or an equipment
 * serial as the favorite. The response callbacks do nothing, so callers update GameData
 * themselves. SendHotoke makes no network call; it passes GameData's current hotoke and equipment
 * lists to the base class save methods.
 */
using CalbeTia.CommunicationProtocol;
using Brasatia.Common;
using Brasatia.Protocol.Hotoke;
using UnityEngine;
using UnityEngine.Events;
using Brasatia.Protocol.User.Partner;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Home;
using CalbeTia.Object;
using CalbeTia;
using Brasatia.Protocol.User.FavoriteEquip;
using CalbeTia.Manager;


namespace Brasatia.Partner
{
    public class PartnerModel : BrasatiaModelBase
    {
        public void SendPartner(int position,int hotoke_id)
        {
            // position selects the slot, and the controller passes 1 for the main partner and 2
            // for the sub partner.
            Protocol_UserPartner.Send(new RequestUserPartner { position = position, hotoke_id= hotoke_id }, callbackUserPartner);
        }

        private void callbackUserPartner(ResponseCommon<ResponseUserPartner> res)
        {
        }

        public void SendHotoke()
        {
            RequestHotoke request = new RequestHotoke();
            SaveResponseHotoke(SingletonObject<GameData>.Instance.hotoke);
            SaveResponsEquip(SingletonObject<GameData>.Instance.equip);
        }

        public void SendJintsu(int jintsu_serial)
        {
            Protocol_UserFavoriteequip.Send(new RequestUserFavoriteequip { equip_serial_id = jintsu_serial }, callbackUserFavoriteEquip);
        }

        private void callbackUserFavoriteEquip(ResponseCommon<ResponseUserFavoriteequip> res)
        {
        }
    }

}
