namespace CalbeTia.CommunicationProtocol
{
	/// <summary>
	/// 通信定数
	/// </summary>
	public static class ProtocolConstants
	{
		/// <summary>
		/// The behaviour id that ProtocolManager registers per API connection. Login goes over
		/// the default API channel (0), the same one every later request uses.
		/// </summary>
		public enum APIConnectionKind
		{
			OPEN_SOCIAL = 0,
		}
	}
}
