using System;
using CalbeTia.Object;
using UniRx;

namespace Brasatia
{
    /// <summary>
    /// Receives the page script's replies to DmmWebglNativeAPI calls on WebGL (sent to this
    /// object by name) and hands each one on as a JSON string.
    /// </summary>
    public class WebGLDMMInterfaceManager : SingletonMonoBehaviour<WebGLDMMInterfaceManager>
    {
        private static readonly Subject<string> onReceiveExternalCall = new Subject<string>();

        public static IObservable<string> OnReceiveExternalCall => onReceiveExternalCall;

        public void ReceiveExternalCall(string message)
        {
            onReceiveExternalCall.OnNext(message);
        }
    }
}
