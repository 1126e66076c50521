using System;

namespace CalbeTia.CommunicationProtocol
{
	/// <summary>
	/// Generic envelope of a decrypted response: the typed result plus the change and update
	/// sections shared by all calls.
	/// </summary>
	[Serializable]
	// The order of the class members is important. Do not change this order.
	public struct ResponceEncryptionData<T>
	{
		/// <summary>
		/// T is whatever result type the caller expects for the request.
		/// </summary>
		public T result;
		public ResponceChange change;
		public ResponceUpdate update;
	}
}
