/*
 * Holds the per-connection settings that ProtocolSender reads for one registered server: base URL,
 * session token, cookie and crypt wrapper. It also keeps two tables of handlers for abnormal
 * responses, one keyed by the server's status code and one by the HTTP response code. Tokens and
 * cookies from responses come back in through RegistToken and RegistCookie.
 */
using System.Collections.Generic;
using UnityEngine.Events;

namespace CalbeTia.CommunicationProtocol {
	public class ProtocolBehaviour {
		private Dictionary<int, UnityAction<ResponseAbnormal>>	statusCallback;
		private	Dictionary<int, UnityAction<ResponseAbnormal>>	httpStatusCallback;

		public ProtocolBehaviour(string _baseUrl) {
			baseUrl				= _baseUrl;
			// Starts as an empty string rather than null because ProtocolSender reads token.Length
			// before every request.
			token 				= "";
			cookie				= null;
			cryptWrapper		= null;
			retryWaitTime		= 1f;
			normalStatus		= 0;
			statusCallback 		= new Dictionary<int, UnityAction<ResponseAbnormal>>();
			httpStatusCallback 	= new Dictionary<int, UnityAction<ResponseAbnormal>>();
		}
		
		public string baseUrl {
			get;
			set;
		}
		
		public int normalStatus {
			get;
			set;
		}
		
		public float retryWaitTime {
			get;
			set;
		}
		
		public CryptWrapper cryptWrapper {
			get;
			set;
		}
		
		public string token {
			get;
			set;
		}
		
		public string cookie {
			get;
			set;
		}
		
		/// <summary>
		/// 対応するステータスのコールバック関数を登録する。
		/// サーバから返ってきたステータスがコールバックを呼ぶ際のステータスコード。
		/// 登録しない場合は呼ばれない。
		/// 登録するとステータスが返ってきた場合無条件で呼ばれる。
		/// </summary>
		/// <param name="statusCode">(サーバで定められた)ステータスコード</param>
		/// <param name="callback">対象のステータスゴードを受け取ったら呼ばれる関数</param>
		public void RegistStatusCallback(int statusCode, UnityAction<ResponseAbnormal> callback) {
			// A second registration for the same code replaces the first handler; only one handler
			// per code is kept.
			if (statusCallback.ContainsKey(statusCode)) {
				statusCallback[statusCode] = callback;
			} else {
				statusCallback.Add(statusCode, callback);
			}
		}
		
		/// <summary>
		/// 登録したコールバック関数を返す。
		/// </summary>
		/// <param name="statusCode">(サーバで定められた)ステータスコード</param>
		/// <returns>コールバック関数</returns>
		public UnityAction<ResponseAbnormal> GetStatusCallback(int statusCode) {
			// A null result for an unregistered code tells ProtocolSender to carry on with normal
			// handling.
			return statusCallback.ContainsKey(statusCode) ? statusCallback[statusCode] :  null;
		}
		
		/// <summary>
		/// 対応するHTTPレスポンスステータスのコールバック関数を登録する。
		/// サーバから返ってきたステータスがコールバックを呼ぶ際のレスポンスステータス。
		/// 登録しない場合は呼ばれない。
		/// 登録するとステータスが返ってきた場合無条件で呼ばれる。
		/// </summary>
		/// <param name="httpStatus">HTTPレスポンスステータス</param>
		/// <param name="callback">対象のステータスゴードを受け取ったら呼ばれる関数</param>
		public void RegistHttpStatusCallback(int httpStatus, UnityAction<ResponseAbnormal> callback) {
			if (httpStatusCallback.ContainsKey(httpStatus)) {
				httpStatusCallback[httpStatus] = callback;
			} else {
				httpStatusCallback.Add(httpStatus, callback);
			}
		}
		
		/// <summary>
		/// 登録したコールバック関数を返す。
		/// </summary>
		/// <param name="httpStatus">HTTPレスポンスステータス</param>
		/// <returns>コールバック関数</returns>
		public UnityAction<ResponseAbnormal> GetHttpStatusCallback(int httpStatus) {
			return httpStatusCallback.ContainsKey(httpStatus) ? httpStatusCallback[httpStatus] :  null;
		}
		
		public void RegistToken(string newToken) {
			// A null token leaves the stored one unchanged. An empty string replaces it, and
			// ProtocolSender then sends no token field.
			if (newToken != null) {
				token = newToken;
			}
		}
		
		public void RegistCookie(string cookieStr) {
			// A null value keeps the previous cookie in place.
			if (cookieStr != null) {
				cookie = cookieStr;
			}
		}
	}
}
