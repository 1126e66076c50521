/*
 * Supplies MessagePack formatters through one shared instance. Each type's formatter is looked up
 * once and cached in a generic static class.
 */
using MessagePack;
using MessagePack.Formatters;

namespace MessagePack.Resolvers
{
    public class GeneratedResolver : IFormatterResolver
    {
        public static readonly IFormatterResolver Instance = new GeneratedResolver();

        private GeneratedResolver()
        {

        }

        public IMessagePackFormatter<T> GetFormatter<T>()
        {
            return FormatterCache<T>.formatter;
        }

        static class FormatterCache<T>
        {
            public static readonly IMessagePackFormatter<T> formatter;

            /// <summary>
            /// This runs once per type T. If the helper finds no formatter for T, the field stays
            /// null and GetFormatter returns null.
            /// </summary>
            static FormatterCache()
            {
                var f = GeneratedResolverGetFormatterHelper.GetFormatter(typeof(T));
                if (f != null)
                {
                    formatter = (IMessagePackFormatter<T>)f;
                }
            }
        }
    }
}
