/*
 * Request base whose default url rewrite returns the registered url unchanged.
 */
namespace CalbeTia
{
    /// <summary>
    /// APIリクエスト基底クラス
    /// </summary>
    public class APIRequestBase {
        public virtual string GetRequestUrl(string url){
            return url;
        }
    }
}
