/*
 * Abstract base for models that requires subclasses to supply a Release method.
 */
using UnityEngine;

namespace CalbeTia.MVC
{
	/// <summary>
	/// 各種モデルの基底クラス
	/// </summary>
	public abstract class ModelBase
	{
		protected abstract void Release();
	}
}
