/*
 * Converts TitleMaster objects, two integers and a name, to and from MessagePack maps keyed by
 * field-name strings. Serialize copies three pre-encoded keys, each followed by its value, in a
 * fixed order. Deserialize reads keys in any order, matching them through a byte lookup, skips
 * keys it does not know, and leaves missing fields at 0 or null.
 */
using System;
using MessagePack;
using Brasatia.Common.Master;

namespace MessagePack.Formatters.Brasatia.Common.Master
{
    public sealed class TitleMasterFormatter : IMessagePackFormatter<global::Brasatia.Common.Master.TitleMaster>
    {
        /// <summary>
        /// Key bytes to field number: title_id 0, category 1, name 2. The numbers are the
        /// Deserialize cases.
        /// </summary>
        private readonly global::MessagePack.Internal.AutomataDictionary ____keyMapping;
        /// <summary>
        /// The same keys in the same order, pre-encoded as MessagePack strings for direct copying.
        /// </summary>
        private readonly byte[][] ____stringByteKeys;

        public TitleMasterFormatter()
        {
            this.____keyMapping = new global::MessagePack.Internal.AutomataDictionary
            {
                {
                    "title_id",
                    0
                },
                {
                    "category",
                    1
                }
                ,
                {
                    "name",
                    2
                }
            };
            this.____stringByteKeys = new byte[][]
            {
                MessagePackBinary.GetEncodedStringBytes("title_id"),
                MessagePackBinary.GetEncodedStringBytes("category"),
                MessagePackBinary.GetEncodedStringBytes("name")
            };
        }

        public int Serialize(ref byte[] bytes, int offset, global::Brasatia.Common.Master.TitleMaster value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null object is written as one nil byte, and that size is returned.
            if (value == null)
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The header count 3 must match the three pairs written below.
            offset += MessagePackBinary.WriteFixedMapHeaderUnsafe(ref bytes, offset, 3);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[0]);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.title_id);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[1]);
            // category is written as an integer and read back with ReadInt32.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.category);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[2]);
            // The name goes through the resolver's string formatter, which also encodes a null
            // name.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.name, formatterResolver);
            // For example, title_id 5, category 2 and name "A" take 1 header byte, 9 for the
            // title_id key, 1 for 5, 9 for the category key, 1 for 2, 5 for the name key and 2 for
            // "A": 28 bytes returned.
            return offset - startOffset;
        }

        public global::Brasatia.Common.Master.TitleMaster Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker is one byte, so the caller advances by 1.
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            // num comes from the data; a map with 0 entries gives a TitleMaster with 0, 0 and
            // null.
            int num = MessagePackBinary.ReadMapHeader(bytes, offset, out readSize);
            offset += readSize;

            // These defaults are what the result gets for any absent key.
            int _title_id = 0;
            int _category = 0;
            string _name = null;
            for (int i = 0; i < num; i++)
            {
                // The key is viewed in place and matched by its exact bytes.
                ArraySegment<byte> stringSegment = MessagePackBinary.ReadStringSegment(bytes, offset, out readSize);
                offset += readSize;
                int switchCase;
                if (!this.____keyMapping.TryGetValueSafe(stringSegment, out switchCase))
                {
                    // An unknown key's value is skipped whole so the next key lines up.
                    readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                }
                else
                {
                    switch (switchCase)
                    {
                        case 0:
                            _title_id = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 1:
                            _category = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 2:
                            _name = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        default:
                            // Any field number without a case is skipped like an unknown key.
                            readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                            break;
                    }
                }
                // Advance past the value just read or skipped.
                offset += readSize;
            }
            // readSize becomes the total span consumed; for the 28-byte example above it is 28.
            readSize = offset - startOffset;

            // The object is filled after the loop, so a repeated key keeps its last value.
            var result = new global::Brasatia.Common.Master.TitleMaster();
            result.title_id = _title_id;
            result.category = _category;
            result.name = _name;
            return result;
        }
    }
}
