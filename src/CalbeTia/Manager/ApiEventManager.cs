/*
 * Singleton manager that, once initialized, subscribes to WebRequestManager.OnError and writes
 * each reported error to the error log; it also declares named API response status codes.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia.Manager
{
    /// <summary>
    /// API通信時に起動する周囲の事象(サーバーメンテナンス等)への対応管理者です
    /// </summary>
    [System.Obsolete("API通信はCommunicationProtocol側で行う為未使用")]
    public class ApiEventManager : Object.SingletonMonoBehaviour<ApiEventManager>
    {
        /// <summary>
        /// APIからレスポンスで返却されるステータスコード(正常でも異常でもない時に使用)
        /// </summary>
        [Obsolete("API通信はCommunicationProtocol側で行う為未使用。ProtocolConstを使う")]
        public enum ApiResponceCode : int
        {
            SESSION = 95,
            TOKEN = 96,
            AUTH = 97,
            MAINTENANCE = 98,
            ERROR = 99,
        }

        protected override void Initialize()
        {
            // Each error is logged through its ToString with this class's prefix, which tells it
            // apart from HttpEventManager's matching log.
            WebRequestManager.OnError.Subscribe(a => { Debug.LogError("ApiEventManager:OnError:" + a.ToString()); });
        }
    }
}
