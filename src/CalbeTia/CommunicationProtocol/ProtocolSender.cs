/*
 * Runs one HTTP round trip as a coroutine. The request is turned into JSON, optionally encrypted
 * and posted as form fields with the stored token and cookie. The reply envelope is parsed,
 * decrypted when it carries an IV and handed on. A handler registered for the HTTP code or the
 * server status takes over, ending the exchange before the token update or the caller's callback.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

namespace CalbeTia.CommunicationProtocol
{
	public class ProtocolSender : MonoBehaviour {

		/// <summary>
		/// Mirrors the outer JSON of a reply; data holds Base64 ciphertext when iv is non-empty and
		/// plain JSON otherwise.
		/// </summary>
		private struct DataReceiveFormat {
			public string 	iv;			/// 初期化ベクトル
			public string	data;		/// 暗号データ
			public string 	token;		/// トークン
			public int 		status;		/// ステータス
			public int		time;		/// 時間
		}
		
		public void StartSendServerRequest<T1, T2>(int identify, string actionUri, T1 reqData, UnityAction<ResponseCommon<T2>> callback, bool isEncrypt) {
			StartCoroutine(SendServerRequest<T1, T2>(identify, actionUri, reqData, callback, isEncrypt));
		}
		
		public IEnumerator SendServerRequest<T1, T2>(int identify, string actionUri, T1 reqData, UnityAction<ResponseCommon<T2>> callback, bool isEncrypt) {
			var protocolBehaviour = ProtocolManager.GetBehaviour(identify);
			var url = protocolBehaviour.baseUrl + actionUri;
			var jsonReqData = JsonUtility.ToJson(reqData);
			var iv = string.Empty;
			var requestParam = jsonReqData;
			
			if (isEncrypt) {
				requestParam = protocolBehaviour.cryptWrapper.Encrypt(jsonReqData, out iv);
			}
			
			var wwwForm = new WWWForm();
			wwwForm.AddField("data", requestParam);
			wwwForm.AddField("iv", iv);
			if (protocolBehaviour.token.Length > 0) {
				wwwForm.AddField("token", protocolBehaviour.token);
			}

			using (var request = UnityWebRequest.Post(url, wwwForm)) {
				if (protocolBehaviour.cookie != null) {
					request.SetRequestHeader("Cookie", protocolBehaviour.cookie);
				}
				
				yield return request.SendWebRequest();
				
				// isHttpError covers codes of 400 and above, so the HTTP status handlers below
				// only see lower codes; errors go to the IOException branch.
				var isRequestError = request.isNetworkError || request.isHttpError;
				if (!isRequestError) {
					var responseCookie = request.GetResponseHeader("Set-Cookie");
					protocolBehaviour.RegistCookie(responseCookie);
										
					var failureResponseCallback = protocolBehaviour.GetHttpStatusCallback((int)request.responseCode);
					if(failureResponseCallback != null) {
						var responseAbnormal = new ResponseAbnormal();
						responseAbnormal.status = (int)request.responseCode; // HTTP通信エラーステータスを無条件で入れる
						responseAbnormal.time = 0;
						failureResponseCallback(responseAbnormal);
						yield break;
					}

					// Any other non-error code, such as 204, ends the coroutine without calling
					// any callback.
					if (request.responseCode == 200) {
						DataReceiveFormat receive;
						try {
							receive = JsonUtility.FromJson<DataReceiveFormat>(request.downloadHandler.text);
						} catch (ArgumentException e) {
							Debug.LogError($"SendServerRequest fail:\nexception:\n{e}\nresult:\n{request.downloadHandler.text}");
							throw;
						}
						
						var encryptData = receive.data;
						// Decryption needs both fields, so an empty iv lets data carry plain JSON.
						if (!string.IsNullOrEmpty(receive.iv) && !string.IsNullOrEmpty(receive.data)) {
							encryptData = protocolBehaviour.cryptWrapper.Decrypt(receive.data, receive.iv);
						}
                        ResponseCommon<T2> res;
						// An absent or empty payload leaves res.data at its default value.
						if (string.IsNullOrEmpty(encryptData)) {
							res.data = default(ResponceEncryptionData<T2>);
						} else {
							res.data = JsonUtility.FromJson<ResponceEncryptionData<T2>>(encryptData);
						}

						res.status = receive.status;
						res.time = receive.time;
						res.token = receive.token;

						var responseCallback = protocolBehaviour.GetStatusCallback(res.status);						
						if(responseCallback != null) {
							var responseAbnormal = new ResponseAbnormal();
							responseAbnormal.status = res.status;
							responseAbnormal.time = res.time;
							responseCallback(responseAbnormal);
							yield break;
						}

						// The token is stored only on this path, after any status handler has had
						// the chance to stop the exchange.
						protocolBehaviour.RegistToken(res.token);
						if (callback != null) {
							callback(res);
						}

						yield break;
					}
				}
				else {
					// Thrown inside the coroutine, so it ends the coroutine and is logged by Unity
					// instead of reaching the code that called Send.
					throw new IOException(
						$"{nameof(ProtocolSender)}.SendServerRequest:Network error. \n responseCode={request.responseCode}\n error={request.error}"
					);
				}
			}
		}
	}
}
