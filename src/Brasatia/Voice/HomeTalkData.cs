/*
 * One home-screen line; Serif starts as an empty string, not null.
 */
using CalbeTia;

namespace Brasatia.Voice
{
	/// <summary>
	/// ホームでしゃべる一言 (ボイス・表情・セリフ)
	/// </summary>
	public class HomeTalkData
	{
		public int hotokeId;
		public VoiceId voiceId;
		public SoundID soundID;
		public int faceId;
		public string Serif = string.Empty;
	}
}
