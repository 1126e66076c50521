/*
 * Defines the request and reply shapes for the garden layout start data. The reply lists furniture
 * with quantities and acquisition times, and saved favorite layouts with titles and update times.
 * This file declares no method to send them.
 */
using System.Collections.Generic;
using CalbeTia.CommunicationProtocol;
using UnityEngine.Events;
namespace Brasatia.Protocol.Garden.Layoutstart
{
	[System.Serializable]
	public class RequestGardenLayoutstart
	{
	}

	[System.Serializable]
	public class ResponseGardenLayoutstartFurniture
	{
		public int furniture_id;
		public int quantity;
		/// <summary>
		/// Times such as this and updated_at arrive as strings.
		/// </summary>
		public string got_at;
	}

	[System.Serializable]
	public class ResponseGardenLayoutstartFavorites
	{
		public int layout_id;
		public string title;
		public string updated_at;
	}

	[System.Serializable]
	public class ResponseGardenLayoutstart
	{
		public List<ResponseGardenLayoutstartFurniture> furniture;
		public List<ResponseGardenLayoutstartFavorites> favorites;
	}
}
