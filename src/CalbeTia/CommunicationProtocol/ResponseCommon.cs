using System;
using UnityEngine;

namespace CalbeTia.CommunicationProtocol {
	/// <summary>
	/// 共通データ。
	/// </summary>
	/// <typeparam name="T">データ型。</typeparam>
	[Serializable]
	public struct ResponseCommon<T> {
		public	ResponceEncryptionData<T>	data;		//!< データ
		public	int							status;		//!< statusコード
		public	int							time;		//!< タイムスタンプ
		public	string						token;
		
		/// <summary>
		/// レスポンスのresultフィールド
		/// 用途に応じて構造やフィールド名が異なる
		/// </summary>
		[Obsolete("互換性の為のアクセサ。data.resultの参照を推奨")]
		public T result {
			get { return data.result; }
		}
		
		/// <summary>
		/// Status 1 is the server's success code.
		/// </summary>
		public bool IsSuccess {
			get { return status == 1; }
		}
	}
}
