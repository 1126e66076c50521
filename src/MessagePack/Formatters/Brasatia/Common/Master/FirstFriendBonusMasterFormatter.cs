/*
 * Converts FirstFriendBonusMaster objects to and from MessagePack maps keyed by string field
 * names. The constructor builds two lookup tables once per formatter, both ordered so that index N
 * names the same field. One is a byte-level dictionary from key to field index, used for reading.
 * The other holds pre-encoded key bytes, used for writing. Serialize writes all six key/value
 * pairs in a fixed order. Deserialize accepts them in any order, skips keys it does not know, and
 * leaves absent fields at 0 or null before copying the gathered values into a new object.
 */
using MessagePack;

namespace MessagePack.Formatters.Brasatia.Common.Master
{
    public sealed class FirstFriendBonusMasterFormatter : IMessagePackFormatter<global::Brasatia.Common.Master.FirstFriendBonusMaster>
    {

        /// <summary>
        /// Maps the raw UTF-8 bytes of a key read from the buffer to its field index, so lookup
        /// needs no string allocation. These indexes must match the case labels in Deserialize.
        /// </summary>
        readonly MessagePack.Internal.AutomataDictionary ____keyMapping;
        /// <summary>
        /// Holds each key pre-encoded as a complete MessagePack string, header included, at the
        /// same index as in ____keyMapping. This lets Serialize copy it with WriteRaw instead of
        /// encoding the name on every call.
        /// </summary>
        readonly byte[][] ____stringByteKeys;

        public FirstFriendBonusMasterFormatter()
        {
            this.____keyMapping = new global::MessagePack.Internal.AutomataDictionary()
            {
                { "target_type", 0 },
                { "count", 1 },
                { "object_type", 2 },
                { "object_id", 3 },
                { "object_quantity", 4 },
                { "message", 5 }
            };

            this.____stringByteKeys = new byte[][]
            {
                MessagePackBinary.GetEncodedStringBytes("target_type"),
                MessagePackBinary.GetEncodedStringBytes("count"),
                MessagePackBinary.GetEncodedStringBytes("object_type"),
                MessagePackBinary.GetEncodedStringBytes("object_id"),
                MessagePackBinary.GetEncodedStringBytes("object_quantity"),
                MessagePackBinary.GetEncodedStringBytes("message")
            };
        }

        /// <summary>
        /// Returns the number of bytes written starting at offset. bytes is passed by ref because
        /// the write helpers may replace it with a larger array.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::Brasatia.Common.Master.FirstFriendBonusMaster value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null object becomes a single nil value instead of a map, and Deserialize turns
                // that back into null.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            int startOffset = offset;
            // The fixmap form packs the count 6 into a one-byte header. It holds at most 15
            // entries, so a class growing past that needs WriteMapHeader.
            offset += global::MessagePack.MessagePackBinary.WriteFixedMapHeaderUnsafe(ref bytes, offset, 6);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[0]);
            // WriteInt32 picks the shortest encoding for the value: 5 takes one byte, while 1000
            // takes three (a uint16 marker plus two bytes). The total length therefore depends on
            // the data, not only on the field count.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.target_type);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[1]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.count);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[2]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.object_type);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[3]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.object_id);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[4]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.object_quantity);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[5]);
            // The string goes through the resolver's formatter rather than a direct write, so the
            // resolver decides how message is encoded, including when it is null.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.message, formatterResolver);
            return offset - startOffset;
        }

        public global::Brasatia.Common.Master.FirstFriendBonusMaster Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker is one byte, so readSize is 1 and no map is read.
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // length is the entry count from the header. readSize is reused as the width of each
            // item just read, and offset advances by it after every read.
            var length = global::MessagePack.MessagePackBinary.ReadMapHeader(bytes, offset, out readSize);
            offset += readSize;
            var __target_type__ = default(int);
            var __count__ = default(int);
            var __object_type__ = default(int);
            var __object_id__ = default(int);
            var __object_quantity__ = default(int);
            var __message__ = default(string);
            // Key order on the wire does not matter. A key seen twice leaves the later value, and
            // a key never seen leaves its field at its default of 0 or null.
            for (int i = 0; i < length; i++)
            {
                // The key is read as a segment over the buffer, so the lookup compares bytes
                // directly.
                var stringKey = global::MessagePack.MessagePackBinary.ReadStringSegment(bytes, offset, out readSize);
                offset += readSize;
                int keyMapping;
                if(!____keyMapping.TryGetValueSafe(stringKey, out keyMapping))
                {
                    // An unknown key's value is skipped whole by measuring its size. This keeps
                    // offset aligned on the next key, even when the skipped value is a nested map
                    // or array.
                    readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                }
                else
                {
                    switch (keyMapping)
                    {
                        case 0:
                            __target_type__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 1:
                            __count__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 2:
                            __object_type__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 3:
                            __object_id__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 4:
                            __object_quantity__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 5:
                            __message__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        default:
                            // Any mapped index without a case is skipped the same way as an
                            // unknown key.
                            readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                            break;
                    }
                }
                offset += readSize;
            }

            // After the loop, readSize becomes the total number of bytes consumed, map header
            // included, which tells the caller where the next item starts.
            readSize = offset - startOffset;
            // The object is built only after every entry has been read, so a read that throws
            // never yields a partly filled result.
            var ____result = new global::Brasatia.Common.Master.FirstFriendBonusMaster();
            ____result.target_type = __target_type__;
            ____result.count = __count__;
            ____result.object_type = __object_type__;
            ____result.object_id = __object_id__;
            ____result.object_quantity = __object_quantity__;
            ____result.message = __message__;
            return ____result;
        }
    }
}
