namespace Brasatia.HomeBanner
{
    /// <summary>
    /// バナーの挙動タイプ (NewsMaster.action_type)
    /// </summary>
    public enum BANNER_TYPE
    {
        /// <summary>指定したシーンに遷移 (action_value = シーン名)</summary>
        SCENE,
        /// <summary>新規ユーザ期限付き (action_value = "シーン名/ガチャタブ", limit_num = 加入からの日数)</summary>
        LIMIT_REGISTED,
    }
}
