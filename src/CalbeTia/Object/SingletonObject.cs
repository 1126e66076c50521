/*
 * Lazily creates one T per closed generic type under a lock and returns it from Instance. Each
 * SingletonObject that is constructed registers itself with SingletonManager, and Release clears
 * the cached T and unregisters that object.
 */
using System;

namespace CalbeTia.Object
{
	/// <summary>
	/// シングルトンC#クラス
	/// </summary>
	public class SingletonObject<T> where T : class, new()
	{
		private static readonly object _lock = new object();
		private static T _instance = null;

		public SingletonObject()
		{
			SingletonManager.singletonObjects.Add(this);
		}

		public static T Instance
		{
			get
			{
				lock (_lock)
				{
					if (_instance == null)
					{
						_instance = new T();
					}
					return _instance;
				}
			}
		}

		public void Release()
		{
			_instance = null;
			SingletonManager.singletonObjects.Remove(this);
		}
	}
}
