namespace MessagePack.Formatters.CalbeTia
{
    /// <summary>
    /// The external data version list and its entries, as maps keyed by member name.
    /// </summary>
    public sealed class ExternalDataInfoFormatter : DelegatingFormatter<global::CalbeTia.ExternalDataInfo> { }
    public sealed class ExternalDataInfoListFormatter : DelegatingFormatter<global::CalbeTia.ExternalDataInfoList> { }
}
