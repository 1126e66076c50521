/*
 * Sends the change-image request to the "/equip/changeimage" path through ProtocolManager.Send and
 * passes the data, callback, encryption flag and identify value through unchanged.
 */
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
namespace Brasatia.Protocol.Equip.ChangeImage
{
	public class Protocol_EquipChangeimage
	{
		public static void Send(RequestEquipChangeimage requestData, UnityAction<ResponseCommon<ResponseEquipChangeimage>> callback, bool isEncrypt = true, int identify = 0)
		{
			ProtocolManager.Send<RequestEquipChangeimage, ResponseEquipChangeimage>("/equip/changeimage", requestData, callback, isEncrypt, identify);
		}
	}
}
