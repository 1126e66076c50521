/*
 * Sends GET and POST requests with retries and reports failures both to a per-call callback and to
 * a shared published stream. Post and Get start the Request coroutine on the singleton. Request
 * retries timeouts, network errors and, when isEnableResession is set, 403 replies, up to
 * MAX_RETRY_NUM tries. Initialize has to run before any error is reported, because Error pushes
 * into the subject it creates.
 */
using CalbeTia.Object;
using System;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;

namespace CalbeTia
{
#pragma warning disable 618
	[ObsoleteAttribute("未使用。CommunicationProtocolを使用。")]
	public class WebRequestManager : SingletonMonoBehaviour<WebRequestManager>
	{
		const int MAX_RETRY_NUM = 3;
		const int TIMEOUT_SECONDS = 30;
		/// <summary>
		/// When true, a 403 is retried like a network error.
		/// </summary>
		public static bool isEnableResession = false;
		public class ErrorInfo
		{
			public string url;
			public int code;
			public string message;

			public ErrorInfo(UnityWebRequest req, int? apiCode = null)
			{
				url = req.url;
				// An API code, when given, replaces the HTTP response code.
				code = apiCode == null ? (int)req.responseCode : apiCode.Value;
				message = req.error;
			}

			public string ToString()
			{
				return $"HttpErrorInfo:url={url}, code={code}, message={message}";
			}
		}

		public static IConnectableObservable<ErrorInfo> OnError;
		static Subject<ErrorInfo> onErrorSubject;

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Initialize()
		{
			onErrorSubject = new Subject<ErrorInfo>();
			// Publish plus Connect makes one hot stream that every subscriber shares; errors
			// raised before a subscription are not replayed to it.
			OnError = onErrorSubject.AsObservable().Publish();
			OnError.Connect();
		}

		enum Method
		{
			GET,
			POST
		}

		public static void Post(string url, string postData = null, Action<byte[]> onSuccess=null, Action onError = null)
		{
			Instance.StartCoroutine(Request(Method.POST, url, postData, onSuccess, onError));
		}

		public static void Get(string url, Action<byte[]> onSuccess = null, Action onError = null)
		{
			Instance.StartCoroutine(Request(Method.GET, url, null, onSuccess,onError));
		}

		static UnityWebRequest GetRequest(Method method, string fullUrl, string postData)
		{
			switch (method)
			{
				case Method.GET:
					return UnityWebRequest.Get(fullUrl);
				case Method.POST:
					return UnityWebRequest.Post(fullUrl, postData);
			}
			throw new System.Exception("bad method:" + method);
		}

		static bool CanRetry(int tryCount)
		{
			// With MAX_RETRY_NUM 3, tries 1 and 2 may retry and try 3 may not.
			if (tryCount < MAX_RETRY_NUM)
			{
				Debug.LogWarningFormat("retry.[count={0}]", tryCount);
				return true;
			}
			else
			{
				Debug.LogError("max retry count reached.");
				return false;
			}
		}

		static void Error(UnityWebRequest request, Action onError, int? apiCode = null)
		{
			if (onError != null)
			{
				// The callback runs before the error is published.
				onError();
			}
			onErrorSubject.OnNext(new ErrorInfo(request, apiCode));
		}

		static int GetAPIResponceCode(UnityWebRequest request)
		{
			return 0;
		}

		static IEnumerator Request(Method method, string url, string postData, Action<byte[]> onSuccess = null, Action onError = null)
		{
			// tryCount starts at 1, so CanRetry sees the number of the attempt just made.
			for (int tryCount = 1; tryCount <= MAX_RETRY_NUM; ++tryCount)
			{
				using (UnityWebRequest request = GetRequest(method, url, postData))
				{
					Debug.LogFormat("Request:method={0}:url={1}:param={2}", method, url, postData);
					// Both headers are set on every attempt, because each try builds a new
					// request.
					request.SetRequestHeader("Content-Type","application/json");
					request.SetRequestHeader("X-Platform", Application.platform.ToString());

					var result = request.SendWebRequest();
					// The timeout is measured with Time.time, so it follows the game clock; after
					// TIMEOUT_SECONDS the request is aborted.
					float startTime = Time.time;
					bool isTimeout = false;
					// 通信終了を待つ
					while (result.isDone == false)
					{
						if ((Time.time - startTime) > TIMEOUT_SECONDS)
						{
							Debug.LogWarning("timeout.");
							request.Abort();
							isTimeout = true;
							break;
						}
						yield return null;
					}
					if (isTimeout)
					{
						if (CanRetry(tryCount))
						{
							// continue leaves the using block, which disposes this request before
							// the next try.
							continue;
						}
						else
						{
							Error(request, onError);
							yield break;
						}
					}
					// A network error on the last try goes straight to Error without another
					// attempt.
					if (request.isNetworkError)//レスポンスがタイムアウト、dnsエラーなど
					{
						Debug.LogErrorFormat("network error:{0}", request.error);
						if (CanRetry(tryCount))
						{
							continue;
						}
						else
						{
							Error(request, onError);
							yield break;
						}
					}
					if (request.isHttpError)//404や401や500など。200代は入らない。
					{
						Debug.LogErrorFormat("http error:{0} {1}", request.responseCode, request.url);
						// A 403 with resession enabled retries while CanRetry allows, and on
						// the last try falls through to report the error.
						if (isEnableResession && request.responseCode == 403L && CanRetry(tryCount)) {
							continue;
						}
						Error(request, onError);
						yield break;
					}
					if (!string.IsNullOrEmpty(request.error))//その他のエラー。unknownの他にjsonのエラーなど。
					{
						Debug.LogErrorFormat("other error:{0}", request.error);
						Error(request, onError);
						yield break;
					}
					var apiCode = GetAPIResponceCode(request);
					if (apiCode != 0)//サーバーとのやりとりは発生した余その内容のエラー。RESTで404返ってくるならここには来ない
					{
						Debug.LogErrorFormat("api error:{0}", apiCode);
						Error(request, onError, apiCode);
						yield break;
					}
					// A 200 and any other non-error code both hand the body to onSuccess; the
					// other codes are only logged as errors.
					if (request.responseCode == 200L)
					{
						Debug.LogFormat("ok:{0}", request.responseCode);
						if (onSuccess != null)
						{
							onSuccess(request.downloadHandler.data);
						}
						yield break;//リトライループ終了
					}
					else
					{
						Debug.LogErrorFormat("really ok?:{0}", request.responseCode);
						if (onSuccess != null)
						{
							onSuccess(request.downloadHandler.data);
						}
						yield break;//リトライループ終了
					}
				}
			}//リトライループ完了
		}

	}//of class WebRequestManager
#pragma warning restore 618
}//of namespace CalbeTia
