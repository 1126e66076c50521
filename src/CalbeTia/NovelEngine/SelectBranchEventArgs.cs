using System;

namespace CalbeTia.NovelEngine
{
	public class SelectBranchEventArgs : EventArgs
	{
		/// <summary>
		/// Carries the branch name, the chosen option's number, its text and the move tag for the
		/// selected choice.
		/// </summary>
		public SelectBranchEventArgs(string branchId, int selectId, string label, string menu)
		{
			this.branchId = branchId;
			this.selectId = selectId;
			this.label = label;
			this.menu = menu;
		}

		/// <summary>
		/// 分岐名
		/// </summary>
		public string branchId { get; private set; }

		/// <summary>
		/// 選択肢番号
		/// </summary>
		public int selectId { get; private set; }

		/// <summary>
		/// テキスト表記
		/// </summary>
		public string label { get; private set; }

		/// <summary>
		/// 移動タグ
		/// </summary>
		public string menu { get; private set; }
	}
}
