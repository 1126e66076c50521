using System.Text;

namespace CalbeTia
{
	/// <summary>
	/// 文字コード定義
	/// UTF-8 without a byte order mark, for text read from external data.
	/// </summary>
	internal static class StringEncoding
	{
		public static readonly Encoding UTF8 = new UTF8Encoding(false);
	}
}
