using UnityEngine;

namespace CalbeTia.Object
{
	public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
	{
		private static readonly object _lock = new object();
		private static T _instance = null;
		private static bool applicationIsQuitting = false;

		protected SingletonMonoBehaviour()
		{
		}

		public static T Instance
		{
			get
			{
				// ゲーム終了時は、Instanceをnullで返す
				if (applicationIsQuitting)
				{
					// Returns null once the application is quitting, so no new object is made during
					// shutdown.
					return null;
				}

				lock (_lock)
				{
					if (_instance == null)
					{

						// Looks for an existing scene instance before creating one.
						T[] instances = GameObject.FindObjectsOfType<T>();
						
						switch (instances.Length)
						{
							case 0:
								Debug.Log("SingletonMonoBehaviourが見つかりませんでした。自動生成します。" + " type=" + typeof(T).Name);
								_instance = CreateSingletonObject();
								break;
							case 1:
								_instance = instances[0];
								break;
							default:
								// With several instances nothing is cached, so null is returned.
								Debug.LogError("SingletonMonoBehaviourが複数存在します。" + " type=" + typeof(T).Name);
								break;
						}
					}
				}

				return _instance;
			}
		}

		public static void SetupInstance()
		{
			_instance = Instance;
		}

		virtual protected void Initialize()
		{
		}



		protected static T CreateSingletonObject()
		{
			var instanceObject = new GameObject();
			instanceObject.name = "(singleton) " + typeof(T).ToString();
			// The singleton survives scene loads and is grouped under one shared holder object.
			GameObject.DontDestroyOnLoad(instanceObject);
			T t = instanceObject.AddComponent<T>();
			t.Initialize();

			// Singletonを保持するためのオブジェクトを取得（なければ作る）
			GameObject singletonHolder = GameObject.Find("CSFW_SingletonHolder");
			if(singletonHolder == null)
			{
				singletonHolder = new GameObject();
				singletonHolder.name = "CSFW_SingletonHolder";
				DontDestroyOnLoad(singletonHolder);
			}
			
			// SingletonMonoBehaviourを親にする
			instanceObject.transform.SetParent(singletonHolder.transform);
			return t;
		}

		// Whenever quiting & we currently exiting should be null
		void OnDestroy()
		{
			// A mid-game destroy only clears the cached instance so it can be found or created again.
			if (_instance == this)
			{
				_instance = null;
			}
		}

		void OnApplicationQuit()
		{
			applicationIsQuitting = true;
		}
	}
}
