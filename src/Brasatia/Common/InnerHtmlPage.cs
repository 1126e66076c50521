/*
 * Integer page ids; OpenNotice compares against FAQ to choose its view.
 */
using UnityEngine;

namespace Brasatia.Common {
    public class InnerHtmlPage {
        public const int UPDATE = 1;  // 更新情報
        public const int HOWTO = 2;  // 遊び方
        public const int FAQ = 3;  // よくある質問
	}
}
