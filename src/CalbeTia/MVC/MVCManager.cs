/*
 * Creates the MVCManager singleton through SetupInstance when the runtime starts, using
 * RuntimeInitializeOnLoadMethod with its default timing.
 */
using CalbeTia.Object;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CalbeTia.MVC
{
    /// <summary>
    /// MVC管理
    /// </summary>
    public class MVCManager : SingletonMonoBehaviour<MVCManager>
    {
	    [RuntimeInitializeOnLoadMethod]
	    private static void OnApplicationStart()
	    {
		    SingletonMonoBehaviour<MVCManager>.SetupInstance();
	    }
    }
}
