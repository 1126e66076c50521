/*
 * Sign-in provider choices; None is 0, so it is the enum's default.
 */
namespace CalbeTia.NovelEngine.Data
{
    /// <summary>
    /// 認証プロバイダー
    /// </summary>
    public enum IdentityProviders
    {
        None = 0,
        Twitter,
        Facebook,
        Google
    }
}
