/*
 * Serialises NewsMaster objects as MessagePack maps of eight string-keyed entries, four integers
 * and four strings, and reads them back. Construction builds a decoding dictionary from raw key
 * bytes to index and an encoding array of pre-encoded key strings, both in the same index order.
 * Serialize writes every entry in that order behind a one-byte map header. Deserialize takes
 * entries in any order, ignores unknown keys, and assembles the object only after the whole map
 * has been read.
 */
using MessagePack;

namespace MessagePack.Formatters.Brasatia.Common.Master
{
    public sealed class NewsMasterFormatter : IMessagePackFormatter<global::Brasatia.Common.Master.NewsMaster>
    {

        /// <summary>
        /// Indexes 0 to 7 here must agree with the switch cases in Deserialize and with the
        /// positions in ____stringByteKeys.
        /// </summary>
        readonly MessagePack.Internal.AutomataDictionary ____keyMapping;
        /// <summary>
        /// Full MessagePack string encodings of the keys, header included, which Serialize copies
        /// verbatim with WriteRaw.
        /// </summary>
        readonly byte[][] ____stringByteKeys;

        public NewsMasterFormatter()
        {
            this.____keyMapping = new global::MessagePack.Internal.AutomataDictionary()
            {
                { "banner_id", 0 },
                { "priority", 1 },
                { "uri", 2 },
                { "action_type", 3 },
                { "action_value", 4 },
                { "limit_num", 5 },
                { "open_at", 6 },
                { "close_at", 7 }
            };

            this.____stringByteKeys = new byte[][]
            {
                MessagePackBinary.GetEncodedStringBytes("banner_id"),
                MessagePackBinary.GetEncodedStringBytes("priority"),
                MessagePackBinary.GetEncodedStringBytes("uri"),
                MessagePackBinary.GetEncodedStringBytes("action_type"),
                MessagePackBinary.GetEncodedStringBytes("action_value"),
                MessagePackBinary.GetEncodedStringBytes("limit_num"),
                MessagePackBinary.GetEncodedStringBytes("open_at"),
                MessagePackBinary.GetEncodedStringBytes("close_at")
            };
        }

        /// <summary>
        /// Returns how many bytes were appended at offset; ref lets the writers swap in a larger
        /// buffer.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::Brasatia.Common.Master.NewsMaster value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // Null maps to a single nil value, which Deserialize reads back as null.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            int startOffset = offset;
            // Eight entries fit the single-byte fixmap header, whose limit is 15 entries.
            offset += global::MessagePack.MessagePackBinary.WriteFixedMapHeaderUnsafe(ref bytes, offset, 8);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[0]);
            // A banner_id of 42 encodes as one byte, while 70000 needs five: a marker plus four
            // bytes.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.banner_id);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[1]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.priority);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[2]);
            // uri, action_value, open_at and close_at are all strings passed to the resolver's
            // string formatter.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.uri, formatterResolver);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[3]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.action_type);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[4]);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.action_value, formatterResolver);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[5]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.limit_num);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[6]);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.open_at, formatterResolver);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[7]);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.close_at, formatterResolver);
            // The total counts the 1-byte header plus each key and value. Key "uri" alone is 4
            // bytes: a 1-byte string header and 3 characters.
            return offset - startOffset;
        }

        public global::Brasatia.Common.Master.NewsMaster Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A one-byte nil stands for a null NewsMaster.
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // The header's count drives the loop, so maps with extra or missing entries are still
            // read.
            var length = global::MessagePack.MessagePackBinary.ReadMapHeader(bytes, offset, out readSize);
            offset += readSize;
            // Defaults stand in for keys that never appear: 0 for integers and null for strings.
            var __banner_id__ = default(int);
            var __priority__ = default(int);
            var __uri__ = default(string);
            var __action_type__ = default(int);
            var __action_value__ = default(string);
            var __limit_num__ = default(int);
            var __open_at__ = default(string);
            var __close_at__ = default(string);
            for (int i = 0; i < length; i++)
            {
                // Keys are matched as raw bytes from the buffer, without allocating strings.
                var stringKey = global::MessagePack.MessagePackBinary.ReadStringSegment(bytes, offset, out readSize);
                offset += readSize;
                int keyMapping;
                if(!____keyMapping.TryGetValueSafe(stringKey, out keyMapping))
                {
                    // The value of an unknown key is measured and skipped, so the next key is
                    // found at the right offset.
                    readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                }
                else
                {
                    switch (keyMapping)
                    {
                        case 0:
                            __banner_id__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 1:
                            __priority__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 2:
                            __uri__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 3:
                            __action_type__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 4:
                            __action_value__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 5:
                            __limit_num__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 6:
                            __open_at__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 7:
                            __close_at__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        default:
                            // An index without a case has its value skipped.
                            readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                            break;
                    }
                }
                // Advance past the value that was read or skipped.
                offset += readSize;
            }

            // Total bytes consumed for the whole map, header included, handed back to the caller.
            readSize = offset - startOffset;
            // Built only after every entry is read; with a repeated key, the last occurrence wins.
            var ____result = new global::Brasatia.Common.Master.NewsMaster();
            ____result.banner_id = __banner_id__;
            ____result.priority = __priority__;
            ____result.uri = __uri__;
            ____result.action_type = __action_type__;
            ____result.action_value = __action_value__;
            ____result.limit_num = __limit_num__;
            ____result.open_at = __open_at__;
            ____result.close_at = __close_at__;
            return ____result;
        }
    }
}
