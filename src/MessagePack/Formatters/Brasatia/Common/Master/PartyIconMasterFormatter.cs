/*
 * Converts PartyIconMaster objects to and from MessagePack maps whose keys are field-name strings.
 * The constructor builds two key tables. Serialize copies one table's pre-encoded key bytes
 * straight into the output and writes the four fields in a fixed order. Deserialize uses the other
 * table to turn each incoming key into a field number, accepts keys in any order, and skips keys
 * it does not know. Fields missing from the data stay at 0 or null.
 */
using System;
using MessagePack;
using Brasatia.Common.Master;

namespace MessagePack.Formatters.Brasatia.Common.Master
{
    public sealed class PartyIconMasterFormatter : IMessagePackFormatter<global::Brasatia.Common.Master.PartyIconMaster>
    {
        /// <summary>
        /// Maps each key's UTF-8 bytes to a field number. The numbers are the switch cases in
        /// Deserialize and equal the key's position in ____stringByteKeys, so one index names the
        /// same key in both directions.
        /// </summary>
        private readonly global::MessagePack.Internal.AutomataDictionary ____keyMapping;
        /// <summary>
        /// Each key is stored already encoded as a MessagePack string, header included, so
        /// Serialize emits it with a plain copy instead of encoding the name on every call.
        /// </summary>
        private readonly byte[][] ____stringByteKeys;

        public PartyIconMasterFormatter()
        {
            this.____keyMapping = new global::MessagePack.Internal.AutomataDictionary
            {
                {
                    "icon_id",
                    0
                },
                {
                    "name",
                    1
                },
                {
                    "alias",
                    2
                },
                {
                    "image_id",
                    3
                }
            };
            this.____stringByteKeys = new byte[][]
            {
                MessagePackBinary.GetEncodedStringBytes("icon_id"),
                MessagePackBinary.GetEncodedStringBytes("name"),
                MessagePackBinary.GetEncodedStringBytes("alias"),
                MessagePackBinary.GetEncodedStringBytes("image_id")
            };
        }

        public int Serialize(ref byte[] bytes, int offset, global::Brasatia.Common.Master.PartyIconMaster value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null object becomes a single nil byte, and that one-byte size is returned;
            // Deserialize reads it back as null.
            if (value == null)
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The count 4 must equal the number of key/value pairs written below, or a reader will
            // misparse everything after this object; this one-byte header form holds counts up to
            // 15.
            offset += MessagePackBinary.WriteFixedMapHeaderUnsafe(ref bytes, offset, 4);
            // icon_id
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[0]);
            // MessagePackBinary.WriteInt32 picks the shortest integer form, so a small id such as
            // 5 takes one byte.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.icon_id);
            // name
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[1]);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.name, formatterResolver);
            // alias
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[2]);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.alias, formatterResolver);
            // image_id
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[3]);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.image_id);

            // The result is the number of bytes this object occupies, which the caller adds to its
            // own offset to continue writing.
            return offset - startOffset;
        }

        public global::Brasatia.Common.Master.PartyIconMaster Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker is one byte, so the caller advances by exactly 1.
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            // num is the entry count the data declares, which need not be 4 if the writer had
            // more, fewer or other keys.
            int num = MessagePackBinary.ReadMapHeader(bytes, offset, out readSize);
            offset += readSize;

            // These defaults are what the result gets for any key absent from the data.
            int _icon_id = 0;
            string _name = null;
            string _alias = null;
            int _image_id = 0;
            for (int i = 0; i < num; i++)
            {
                // The key is read as a segment over the input buffer rather than as a new string,
                // and it is matched by its raw bytes, so a key differing in case or spelling
                // counts as unknown.
                ArraySegment<byte> stringSegment = MessagePackBinary.ReadStringSegment(bytes, offset, out readSize);
                offset += readSize;
                int switchCase;
                if (!this.____keyMapping.TryGetValueSafe(stringSegment, out switchCase))
                {
                    // An unknown key's value is measured and skipped whole, however deeply nested,
                    // which keeps the loop aligned on the next key.
                    readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                }
                else
                {
                    // If the data repeats a key, the later value overwrites the earlier one.
                    switch (switchCase)
                    {
                        case 0:
                            _icon_id = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 1:
                            _name = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 2:
                            _alias = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 3:
                            _image_id = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        default:
                            readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                            break;
                    }
                }
                // readSize holds the size of the value just handled, whichever branch set it.
                offset += readSize;
            }
            // readSize is rewritten to span from the map header through the last value, so the
            // caller can resume right after this object.
            readSize = offset - startOffset;

            // The object is created only after every entry is read, then filled from the locals.
            var result = new global::Brasatia.Common.Master.PartyIconMaster();
            result.icon_id = _icon_id;
            result.name = _name;
            result.alias = _alias;
            result.image_id = _image_id;
            return result;
        }
    }
}
