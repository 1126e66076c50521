/*
 * Defines serializable reply shapes: a common response that counts status "1" as success, and a
 * session response.
 */
using System;

namespace CalbeTia
{
	public class OpenSocial
	{
		[Serializable]
		public class CommonResponce
		{
			public string status;

			public string data;

			public string iv;
			public string token;


			public bool IsSuccess => status == "1";
		}

		[Serializable]
		public class SessionResponse
		{
			public string key_essence;
		}
	}


}
