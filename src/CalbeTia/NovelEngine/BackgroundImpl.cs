using UnityEngine;

namespace CalbeTia.NovelEngine
{
    /// <summary>
    /// アセットの管理実装クラス
    /// </summary>
    public class BackgroundImpl : AssetLoader
    {
    }
}
