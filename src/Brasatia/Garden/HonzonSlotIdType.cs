/*
 * Defines integer slot ids for a honzon lineup, with -1 meaning no slot.
 */
namespace Brasatia.Garden
{
	/// <summary>
	/// Plain int constants rather than an enum, so they compare directly with int values.
	/// </summary>
	public class HonzonSlotIdType
	{
		/// <summary>無</summary>
		public const int None = -1;

		/// <summary>リーダー</summary>
		public const int Leader = 0;

		/// <summary>右</summary>
		public const int Right = 1;

		/// <summary>左</summary>
		public const int Left = 2;

		/// <summary>他1</summary>
		public const int Other1 = 3;

		/// <summary>他2</summary>
		public const int Other2 = 4;

		/// <summary>他3</summary>
		public const int Other3 = 5;
	}

} // namespace Brasatia.Garden
