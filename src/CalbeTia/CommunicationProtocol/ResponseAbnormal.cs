/*
 * Serializable response shape holding just a status code and an integer time.
 */
using System;

namespace CalbeTia.CommunicationProtocol
{
	[Serializable]
	// メンテ時などのステータスのみが返却される時の構造
	public struct ResponseAbnormal
	{
		public int status;
		public int time;
	}
}
