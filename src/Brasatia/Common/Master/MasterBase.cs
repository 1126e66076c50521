using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Brasatia.Common.Master
{
    /// <summary>
    /// クライ案でExcelに入力したマスタデータをComma separated valuesに対応したマスタデータベースクラス
    /// 各マスタはこのクラスを継承して作成する
    /// </summary>
    public class MasterBase
    {
        /// <summary>
        /// カンマ区切りマスタデータからロード
        /// </summary>
        /// <param name="param"></param>
        public void Load(Dictionary<string, string> param)
        {
            foreach (var key in param.Keys)
            {
                // Every column is applied in dictionary order, one property at a time.
                SetField(key, param[key]);
            }
        }

        /// <summary>
        /// カンマ区切りマスタデータから生成
        /// </summary>
        private void SetField(string key, string value)
        {
            // Looks up a property by exact column name; a column with no such property (public
            // fields are not found) is skipped, as are types other than int, string and double.
            // int.Parse uses the current culture, double.Parse the invariant culture; both throw on
            // empty cells.
            var prop = GetType().GetProperty(key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (prop == null)
            {
                return;
            }
            if (prop.PropertyType == typeof(int))
            {
                prop.SetValue(this, int.Parse(value), null);
            }
            else if (prop.PropertyType == typeof(string))
            {
                prop.SetValue(this, value, null);
            }
            else if (prop.PropertyType == typeof(double))
            {
                prop.SetValue(this, double.Parse(value, CultureInfo.InvariantCulture), null);
            }
        }
    }
}
