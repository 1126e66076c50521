/*
 * Ensures an input EventSystem exists: if none is current, it creates one with a
 * StandaloneInputModule and keeps it across scene loads.
 */
using UnityEngine;

namespace CalbeTia.Manager
{
    /// <summary>
    ///  Unityのイベントシステムの制御を行うクラスです
    /// </summary>
    public class EventSystemManager : Object.SingletonMonoBehaviour<EventSystemManager>
    {
        protected override void Initialize()
        {
            CreateSingletonEventSystem();
        }

        private void CreateSingletonEventSystem()
        {
            // A scene that already brings its own EventSystem is not given a second one.
            if (UnityEngine.EventSystems.EventSystem.current == null)
            {
                var eventSystem = new GameObject("EventSystem");
                eventSystem.AddComponent<UnityEngine.EventSystems.EventSystem>();
                eventSystem.AddComponent<UnityEngine.EventSystems.StandaloneInputModule>();
                DontDestroyOnLoad(eventSystem);
            }
        }
    }
}
