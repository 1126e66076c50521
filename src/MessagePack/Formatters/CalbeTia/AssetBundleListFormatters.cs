namespace MessagePack.Formatters.CalbeTia.Net
{
    /// <summary>
    /// The asset bundle list and its entries, as maps keyed by member name.
    /// </summary>
    public sealed class AssetBundleItemFormatter : DelegatingFormatter<global::CalbeTia.Net.AssetBundleItem> { }
    public sealed class AssetBundleListFormatter : DelegatingFormatter<global::CalbeTia.Net.AssetBundleList> { }
}
