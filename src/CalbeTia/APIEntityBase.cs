/*
 * Self-typed base for API response entities. Get and Post join FrameworkConfigure.API_SERVER_URL
 * with the request's rewrite of the url registered for T, then call WebRequestManager. They decode
 * the reply bytes as UTF-8, log the text and pass a new T built by JsonUtility to onSuccess; the
 * calling instance's own fields are never read.
 */
using System;

namespace CalbeTia
{
    /// <summary>
    /// APIエンティティ基底クラス
    /// </summary>
	public abstract class APIEntityBase<T> where T : APIEntityBase<T>
	{
		public virtual string GetRequestUrl() {
			return APIConfigure.GetAPI<T>().url;
		}

		public void Get(Action<T> onSuccess, Action onError = null) {
            Get(new APIRequestBase(), onSuccess, onError);
		}
        
		public void Get(APIRequestBase req, Action<T> onSuccess, Action onError = null) {
			WebRequestManager.Get(FrameworkConfigure.API_SERVER_URL + req.GetRequestUrl(APIConfigure.GetAPI<T>().url), 
				json => {
					string text = System.Text.Encoding.UTF8.GetString(json);
					UnityEngine.Debug.Log("json=" + text);
					onSuccess(UnityEngine.JsonUtility.FromJson<T>(text));
				},
				onError);
		}
		public void Post(APIRequestBase req, Action<T> onSuccess, Action onError = null) {
			// Post sends the request object itself, serialized by JsonUtility, as the body.
			WebRequestManager.Post(FrameworkConfigure.API_SERVER_URL + req.GetRequestUrl(APIConfigure.GetAPI<T>().url),
                UnityEngine.JsonUtility.ToJson(req), 
				json => {
					string text = System.Text.Encoding.UTF8.GetString(json);
					UnityEngine.Debug.Log("json=" + text);
					onSuccess(UnityEngine.JsonUtility.FromJson<T>(text));
				},
				onError);
		}
	}
}
