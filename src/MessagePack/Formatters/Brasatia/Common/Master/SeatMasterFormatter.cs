/*
 * Converts SeatMaster objects to and from MessagePack maps keyed by field-name strings. There are
 * eleven fields: three strings and eight 32-bit integers. Serialize writes all of them in index
 * order using key bytes encoded once in the constructor. Deserialize turns each incoming key into
 * a field number through a byte lookup, accepts keys in any order, skips unknown ones, and leaves
 * missing fields at 0 or null.
 */
using System;
using MessagePack;
using Brasatia.Common.Master;

namespace MessagePack.Formatters.Brasatia.Common.Master
{
    public sealed class SeatMasterFormatter : IMessagePackFormatter<global::Brasatia.Common.Master.SeatMaster>
    {
        /// <summary>
        /// Key bytes to field number 0–10. Each number is both a Deserialize case label and an
        /// index into ____stringByteKeys.
        /// </summary>
        private readonly global::MessagePack.Internal.AutomataDictionary ____keyMapping;
        /// <summary>
        /// Pre-encoded MessagePack string keys, picked by index in Serialize, so their order must
        /// match the mapping.
        /// </summary>
        private readonly byte[][] ____stringByteKeys;

        public SeatMasterFormatter()
        {
            // Eleven keys; adding a field means an entry here, one in ____stringByteKeys, a write
            // in Serialize, a case in Deserialize and a higher header count.
            this.____keyMapping = new global::MessagePack.Internal.AutomataDictionary
            {
                {
                    "seat_id",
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
                    "description",
                    3
                },
                {
                    "capacity",
                    4
                },
                {
                    "rarity",
                    5
                },
                {
                    "type",
                    6
                },
                {
                    "hotoke_id",
                    7
                },
                {
                    "skill_id",
                    8
                },
                {
                    "selling_price",
                    9
                },
                {
                    "selling_exchange_point",
                    10
                }
            };
            this.____stringByteKeys = new byte[][]
            {
                MessagePackBinary.GetEncodedStringBytes("seat_id"),
                MessagePackBinary.GetEncodedStringBytes("name"),
                MessagePackBinary.GetEncodedStringBytes("alias"),
                MessagePackBinary.GetEncodedStringBytes("description"),
                MessagePackBinary.GetEncodedStringBytes("capacity"),
                MessagePackBinary.GetEncodedStringBytes("rarity"),
                MessagePackBinary.GetEncodedStringBytes("type"),
                MessagePackBinary.GetEncodedStringBytes("hotoke_id"),
                MessagePackBinary.GetEncodedStringBytes("skill_id"),
                MessagePackBinary.GetEncodedStringBytes("selling_price"),
                MessagePackBinary.GetEncodedStringBytes("selling_exchange_point")
            };
        }

        public int Serialize(ref byte[] bytes, int offset, global::Brasatia.Common.Master.SeatMaster value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null object is written as one nil byte, and that size is returned.
            if (value == null)
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            int startOffset = offset;
            // The count 11 must equal the pairs written below; this one-byte header form holds at
            // most 15, leaving room for four more fields.
            offset += MessagePackBinary.WriteFixedMapHeaderUnsafe(ref bytes, offset, 11);
            // seat_id
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[0]);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.seat_id);
            // name
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[1]);
            // String fields go through the resolver's string formatter, which fails at lookup if
            // the resolver has none.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.name, formatterResolver);
            // alias
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[2]);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.alias, formatterResolver);
            //  description
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[3]);
            // description is handled like name and alias, so a null value is encoded by the string
            // formatter.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.description, formatterResolver);
            // capacity
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[4]);
            // Integers take their shortest MessagePack form, so small counts use one byte.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.capacity);
            // rarity
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[5]);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.rarity);
            // type
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[6]);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.type);
            // hotoke_id
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[7]);
            // hotoke_id and skill_id are written as plain integers, with no check here that they
            // refer to existing entries.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.hotoke_id);
            // skill_id
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[8]);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.skill_id);
            // selling_price
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[9]);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.selling_price);
            // selling_exchange_point
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[10]);
            // selling_exchange_point is the last of the eleven pairs the header declared.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.selling_exchange_point);
            // Returns the object's encoded length so the caller can continue after it.
            return offset - startOffset;
        }

        public global::Brasatia.Common.Master.SeatMaster Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker is one byte, so readSize is 1.
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            // The declared count, not 11, drives the loop, so data with extra, fewer or reordered
            // keys still reads.
            int num = MessagePackBinary.ReadMapHeader(bytes, offset, out readSize);
            offset += readSize;

            // Each local holds its default until its key appears; any key never seen leaves 0 or
            // null in the result.
            int _seat_id = 0;
            string _name = null;
            string _alias = null;
            string _description = null;
            int _capacity = 0;
            int _rarity = 0;
            int _type = 0;
            int _hotoke_id = 0;
            int _skill_id = 0;
            int _selling_price = 0;
            int _selling_exchange_point = 0;

            for (int i = 0; i < num; i++)
            {
                // The key is viewed in place within the input and matched byte for byte, so
                // spelling and case must match exactly.
                ArraySegment<byte> stringSegment = MessagePackBinary.ReadStringSegment(bytes, offset, out readSize);
                offset += readSize;
                int switchCase;
                if (!this.____keyMapping.TryGetValueSafe(stringSegment, out switchCase))
                {
                    // An unknown key's value is skipped whole, keeping the reader aligned on the
                    // next key.
                    readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                }
                else
                {
                    // Each case sets readSize to the length of the one value it read, which the
                    // shared advance below depends on.
                    switch (switchCase)
                    {
                        case 0:
                            _seat_id = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 1:
                            _name = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 2:
                            _alias = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 3:
                            // description is decoded by the string formatter, and a nil value
                            // becomes null.
                            _description = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 4:
                            _capacity = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 5:
                            _rarity = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 6:
                            _type = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 7:
                            _hotoke_id = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 8:
                            _skill_id = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 9:
                            _selling_price = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 10:
                            // selling_exchange_point is read as a 32-bit integer, like every other
                            // non-string field.
                            _selling_exchange_point = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        default:
                            // Any field number without a case is skipped like an unknown key.
                            readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                            break;
                    }
                }
                // offset moves to the next key.
                offset += readSize;
            }
            // readSize is reported as the span from the map header through the last value.
            readSize = offset - startOffset;

            // The object is built after the loop, so a key repeated in the data keeps its last
            // value.
            var result = new global::Brasatia.Common.Master.SeatMaster();
            result.seat_id = _seat_id;
            result.name = _name;
            result.alias = _alias;
            result.description = _description;
            result.capacity = _capacity;
            result.rarity = _rarity;
            result.type = _type;
            result.hotoke_id = _hotoke_id;
            result.skill_id = _skill_id;
            result.selling_price = _selling_price;
            result.selling_exchange_point = _selling_exchange_point;
            return result;
        }
    }
}
