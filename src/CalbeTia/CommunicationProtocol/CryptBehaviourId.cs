namespace CalbeTia.CommunicationProtocol
{
	/// <summary>
	/// 暗号化設定を持つ通信経路のID
	/// SYSTEM is the default API channel (0), whose key essence login replaces.
	/// </summary>
	public static class CryptBehaviourId
	{
		public const int SYSTEM = 0;
	}
}
