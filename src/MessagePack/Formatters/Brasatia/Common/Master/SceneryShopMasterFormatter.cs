/*
 * Converts SceneryShopMaster objects to and from MessagePack maps keyed by field-name strings.
 * There are three integer fields and two string fields, start_at and end_at, which are carried as
 * plain strings with no date parsing here. Serialize copies pre-encoded keys and writes all five
 * fields in a fixed order. Deserialize looks up each incoming key by its bytes, accepts any order,
 * skips keys it does not know, and leaves absent fields at 0 or null.
 */
using System;
using MessagePack;
using Brasatia.Common.Master;

namespace MessagePack.Formatters.Brasatia.Common.Master
{
    public sealed class SceneryShopMasterFormatter : IMessagePackFormatter<global::Brasatia.Common.Master.SceneryShopMaster>
    {
        /// <summary>
        /// Key bytes to field number 0–4. The numbers are the switch cases in Deserialize and the
        /// positions in ____stringByteKeys.
        /// </summary>
        private readonly global::MessagePack.Internal.AutomataDictionary ____keyMapping;
        /// <summary>
        /// Keys encoded once as complete MessagePack strings. Serialize picks them by index, so
        /// this order must match the mapping.
        /// </summary>
        private readonly byte[][] ____stringByteKeys;

        public SceneryShopMasterFormatter()
        {
            // Five keys, matching the header count Serialize writes.
            this.____keyMapping = new global::MessagePack.Internal.AutomataDictionary
            {
                {
                    "scenery_id",
                    0
                },
                {
                    "exchange_id",
                    1
                },
                {
                    "count",
                    2
                },
                {
                    "start_at",
                    3
                },
                {
                    "end_at",
                    4
                }
            };
            this.____stringByteKeys = new byte[][]
            {
                MessagePackBinary.GetEncodedStringBytes("scenery_id"),
                MessagePackBinary.GetEncodedStringBytes("exchange_id"),
                MessagePackBinary.GetEncodedStringBytes("count"),
                MessagePackBinary.GetEncodedStringBytes("start_at"),
                MessagePackBinary.GetEncodedStringBytes("end_at")
            };
        }

        public int Serialize(ref byte[] bytes, int offset, global::Brasatia.Common.Master.SceneryShopMaster value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null object is written as one nil byte, and that size is returned.
            if (value == null)
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The header count 5 must equal the pairs written below, or readers misparse the rest
            // of the buffer.
            offset += MessagePackBinary.WriteFixedMapHeaderUnsafe(ref bytes, offset, 5);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[0]);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.scenery_id);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[1]);
            // exchange_id and count are 32-bit integers written in their shortest MessagePack
            // form.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.exchange_id);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[2]);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.count);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[3]);
            // start_at is written through the resolver's string formatter exactly as stored, with
            // no check on its content or format.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.start_at, formatterResolver);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[4]);
            // end_at is handled the same way, and a null value is encoded by the string formatter.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.end_at, formatterResolver);
            // Returns the total bytes written for this object.
            return offset - startOffset;
        }

        public global::Brasatia.Common.Master.SceneryShopMaster Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker is one byte, so the caller advances by 1.
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            // num is the count the data declares. A map written with fewer keys simply leaves the
            // rest at their defaults.
            int num = MessagePackBinary.ReadMapHeader(bytes, offset, out readSize);
            offset += readSize;

            // Defaults apply to missing keys: 0 for the integers and null for the two strings.
            int _scenery_id = 0;
            int _exchange_id = 0;
            int _count = 0;
            string _start_at = null;
            string _end_at = null;
            for (int i = 0; i < num; i++)
            {
                // The key is viewed in place as a byte segment and matched exactly, case included.
                ArraySegment<byte> stringSegment = MessagePackBinary.ReadStringSegment(bytes, offset, out readSize);
                offset += readSize;
                int switchCase;
                if (!this.____keyMapping.TryGetValueSafe(stringSegment, out switchCase))
                {
                    // An unknown key's value is skipped whole, which keeps the reader aligned
                    // whatever that value's shape.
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
                            _exchange_id = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 2:
                            // count is read as a 32-bit integer.
                            _count = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 3:
                            // start_at and end_at come back as whatever string was stored, or null
                            // for a nil value.
                            _start_at = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 4:
                            _end_at = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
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
            // readSize becomes the full span from the map header to the end of the last value.
            readSize = offset - startOffset;

            // The object is filled only after the loop, so a repeated key keeps its last value.
            var result = new global::Brasatia.Common.Master.SceneryShopMaster();
            result.scenery_id = _scenery_id;
            result.exchange_id = _exchange_id;
            result.count = _count;
            result.start_at = _start_at;
            result.end_at = _end_at;
            return result;
        }
    }
}
