using CalbeTia;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.HomeBanner
{
    /// <summary>
    /// ポインターのNewsテーブルデータのみを保持する（マスターのローカル保持）
    /// </summary>
    public class BannerTogglePointer : MonoBehaviour
    {
        /// <summary>バナーのID</summary>
        public int bannerID { get; set; }

        /// <summary>トグル</summary>
        public Toggle toggle;

        /// <summary>バナー画像</summary>
        public Sprite texture;

        /// <summary>トグルのボタン</summary>
        public Button button;

        /// <summary>バナーの挙動タイプ</summary>
        public BANNER_TYPE bannerType;

        /// <summary>バナーの挙動の付加的要素</summary> 例 )article://1
        public string typeValue;

        /// <summary>表示期限</summary> LIMIT_REGISTED時は1=加入一日目、2=加入二日目
        public int limitNum;

        /// <summary>その他の文章 トグル更新後に一時的に差し替えなどのときに使う</summary>
        public string otherText;
    }
}
