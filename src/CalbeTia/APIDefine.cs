/*
 * Holds one API url string as the entry that APIEntityBase looks up for each entity type.
 */
using CalbeTia.MVC;
using UnityEngine;

namespace CalbeTia
{
    /// <summary>
    ///	APIリスト登録用データ
    /// </summary>
    public struct APIDefine {
        public string url;
        public APIDefine(string url) {
            this.url = url;
        }
    }
}
