/*
 * Singleton that, once initialized, logs every error published by WebRequestManager.OnError with
 * its own prefix.
 */
using UniRx;
using UnityEngine;
using System;

namespace CalbeTia.Manager
{
    /// <summary>
    /// 未使用
    /// </summary>
    [System.Obsolete("未使用")]
    public class HttpEventManager : CalbeTia.Object.SingletonMonoBehaviour<HttpEventManager>
    {

        protected override void Initialize()
        {
            WebRequestManager.OnError.Subscribe(a => { Debug.LogError("HttpEventManager:OnError=" + a.ToString()); });
        }
    }
}
