/*
 * Keeps a global list of live SingletonObject instances, which add themselves on construction and
 * remove themselves on Release; GetInfo reports the count, followed by each object's ToString on
 * its own line.
 */
using System.Collections.Generic;
using System.Text;

namespace CalbeTia.Object
{
	/// <summary>
	/// singletonオブジェクトの管理
	/// </summary>
	public static class SingletonManager
	{
		/// <summary>
		/// 生成中のsingletonオブジェクトリスト
		/// </summary>
		public static List<object> singletonObjects = new List<object>();

		/// <summary>
		/// 生成中のsingletonオブジェクトの情報を取得する
		/// </summary>
		/// <returns></returns>
		static public string GetInfo()
		{
			StringBuilder info = new StringBuilder();
			info.AppendLine("現在存在するSingletonオブジェクトの数=" + singletonObjects.Count);
			foreach( object obj in singletonObjects)
			{
				info.AppendLine(obj.ToString());
			}
			return info.ToString();
		}
	}
}
