using MessagePack.Resolvers;

namespace MessagePack.Formatters
{
    /// <summary>
    /// Base of the formatters that GeneratedResolver names but that are not written out
    /// long-hand. The work is handed to the package: by default to DynamicObjectResolver, which
    /// for a [MessagePackObject(true)] type writes a map keyed by member name, the same layout as
    /// the long-hand formatters. Member values are still resolved through the resolver passed in,
    /// so nested lists, dictionaries and enums come from GeneratedResolver.
    /// </summary>
    public abstract class DelegatingFormatter<T> : IMessagePackFormatter<T>
    {
        private readonly IMessagePackFormatter<T> formatter;

        protected DelegatingFormatter()
            : this(DynamicObjectResolver.Instance)
        {
        }

        /// <param name="source">The package resolver that builds the formatter for T.</param>
        protected DelegatingFormatter(IFormatterResolver source)
        {
            this.formatter = source.GetFormatterWithVerify<T>();
        }

        public int Serialize(ref byte[] bytes, int offset, T value, IFormatterResolver formatterResolver)
        {
            return formatter.Serialize(ref bytes, offset, value, formatterResolver);
        }

        public T Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            return formatter.Deserialize(bytes, offset, formatterResolver, out readSize);
        }
    }
}
