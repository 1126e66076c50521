/*
 * Converts SceneryMaster objects, an integer id and a name, to and from two-entry MessagePack maps
 * keyed by field-name strings. Serialize copies pre-encoded keys and writes both fields in order.
 * Deserialize matches each incoming key against a byte lookup, skips keys it does not know, and
 * leaves missing fields at 0 or null.
 */
using System;
using MessagePack;
using Brasatia.Common.Master;

namespace MessagePack.Formatters.Brasatia.Common.Master
{
    public sealed class SceneryMasterFormatter : IMessagePackFormatter<global::Brasatia.Common.Master.SceneryMaster>
    {
        /// <summary>
        /// Key bytes to field number: 0 for scenery_id, 1 for name. These numbers select the cases
        /// in Deserialize.
        /// </summary>
        private readonly global::MessagePack.Internal.AutomataDictionary ____keyMapping;
        /// <summary>
        /// The same keys in the same order, pre-encoded as MessagePack strings so Serialize only
        /// has to copy them.
        /// </summary>
        private readonly byte[][] ____stringByteKeys;

        public SceneryMasterFormatter()
        {
            this.____keyMapping = new global::MessagePack.Internal.AutomataDictionary
            {
                {
                    "scenery_id",
                    0
                },
                {
                    "name",
                    1
                }
            };
            this.____stringByteKeys = new byte[][]
            {
                MessagePackBinary.GetEncodedStringBytes("scenery_id"),
                MessagePackBinary.GetEncodedStringBytes("name")
            };
        }

        public int Serialize(ref byte[] bytes, int offset, global::Brasatia.Common.Master.SceneryMaster value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null object is written as one nil byte, and that size is returned.
            if (value == null)
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The header count 2 must match the two pairs written below.
            offset += MessagePackBinary.WriteFixedMapHeaderUnsafe(ref bytes, offset, 2);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[0]);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.scenery_id);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[1]);
            // The name goes through the resolver's string formatter, so a null name is encoded by
            // that formatter rather than rejected here.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.name, formatterResolver);
            // Returns the encoded length. For example, scenery_id 3 and name "A" take 1 header
            // byte, 11 for the scenery_id key, 1 for the value, 5 for the name key and 2 for "A":
            // 20 bytes.
            return offset - startOffset;
        }

        public global::Brasatia.Common.Master.SceneryMaster Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker is one byte, so the caller advances by 1.
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            // The declared entry count drives the loop, so maps with extra or missing keys still
            // read.
            int num = MessagePackBinary.ReadMapHeader(bytes, offset, out readSize);
            offset += readSize;

            int _scenery_id = 0;
            string _name = null;
            for (int i = 0; i < num; i++)
            {
                // Each key is viewed in place within the input and matched by its exact bytes.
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
                            _scenery_id = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 1:
                            _name = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        default:
                            readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                            break;
                    }
                }
                // offset moves past the value just read or skipped.
                offset += readSize;
            }
            // readSize is reported as the full span consumed; for the 20-byte example above it is
            // 20.
            readSize = offset - startOffset;

            // A name key absent from the data leaves name null, and a missing id leaves 0.
            var result = new global::Brasatia.Common.Master.SceneryMaster();
            result.scenery_id = _scenery_id;
            result.name = _name;
            return result;
        }
    }
}
