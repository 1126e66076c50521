/*
 * Converts SceneMaster objects to and from MessagePack maps keyed by field-name strings. The
 * constructor prepares two key tables: encoded key bytes that Serialize copies into the output,
 * and a byte-matching lookup that Deserialize uses to turn each incoming key into a field number
 * from 0 to 14. Serialize always writes all fifteen fields in index order, with string fields
 * passed through the resolver's string formatter and every other field as a 32-bit integer.
 * Deserialize accepts keys in any order and skips unknown ones. Fields the data does not contain
 * stay at 0 or null. Both methods report the bytes they span so the caller can move on to the next
 * value.
 */
using System;
using MessagePack;
using Brasatia.Common.Master;

namespace MessagePack.Formatters.Brasatia.Common.Master
{
    public sealed class SceneMasterFormatter : IMessagePackFormatter<global::Brasatia.Common.Master.SceneMaster>
    {
        /// <summary>
        /// Lookup from a key's UTF-8 bytes to its field number. These numbers are the case labels
        /// in Deserialize, so renumbering a key here means changing its case there too.
        /// </summary>
        private readonly global::MessagePack.Internal.AutomataDictionary ____keyMapping;
        /// <summary>
        /// Keys encoded once as complete MessagePack strings. Serialize picks them by position, so
        /// entry n must name the field whose value Serialize writes after it.
        /// </summary>
        private readonly byte[][] ____stringByteKeys;

        public SceneMasterFormatter()
        {
            // The numbers run 0 to 14, giving fifteen keys; each is used both as a switch case and
            // as an index into ____stringByteKeys.
            this.____keyMapping = new global::MessagePack.Internal.AutomataDictionary
            {
                {
                    "scene_id",
                    0
                },
                {
                    "name",
                    1
                },
                {
                    "type",
                    2
                },
                {
                    "category",
                    3
                },
                {
                    "area_id",
                    4
                },
                {
                    "quest_id",
                    5
                },
                {
                    "square_id",
                    6
                },
                {
                    "party_hotoke",
                    7
                },
                {
                    "read_scene",
                    8
                },
                {
                    "quest_category",
                    9
                },
                {
                    "is_clear",
                    10
                },
                {
                    "condition_area_id",
                    11
                },
                {
                    "condition_quest_id",
                    12
                },
                {
                    "condition_count",
                    13
                }
                ,
                {
                    "scene_file",
                    14
                }
            };
            // The order here must match the mapping above: position 7 is party_hotoke in both, for
            // example.
            this.____stringByteKeys = new byte[][]
            {
                MessagePackBinary.GetEncodedStringBytes("scene_id"),
                MessagePackBinary.GetEncodedStringBytes("name"),
                MessagePackBinary.GetEncodedStringBytes("type"),
                MessagePackBinary.GetEncodedStringBytes("category"),
                MessagePackBinary.GetEncodedStringBytes("area_id"),
                MessagePackBinary.GetEncodedStringBytes("quest_id"),
                MessagePackBinary.GetEncodedStringBytes("square_id"),
                MessagePackBinary.GetEncodedStringBytes("party_hotoke"),
                MessagePackBinary.GetEncodedStringBytes("read_scene"),
                MessagePackBinary.GetEncodedStringBytes("quest_category"),
                MessagePackBinary.GetEncodedStringBytes("is_clear"),
                MessagePackBinary.GetEncodedStringBytes("condition_area_id"),
                MessagePackBinary.GetEncodedStringBytes("condition_quest_id"),
                MessagePackBinary.GetEncodedStringBytes("condition_count"),
                MessagePackBinary.GetEncodedStringBytes("scene_file")
            };
        }

        public int Serialize(ref byte[] bytes, int offset, global::Brasatia.Common.Master.SceneMaster value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null object is written as one nil byte, and that size is returned.
            if (value == null)
            {
                return MessagePackBinary.WriteNil(ref bytes, offset);
            }
            // startOffset is kept so the return value can be the total bytes written, however many
            // the individual writers added.
            int startOffset = offset;
            // Fifteen is the largest count this one-byte map header can hold, so these fifteen
            // fields fill it exactly; a sixteenth field would not fit this header form. The count
            // must also equal the pairs written below.
            offset += MessagePackBinary.WriteFixedMapHeaderUnsafe(ref bytes, offset, 15);
            // Every field follows the same pattern: copy the pre-encoded key, then write the
            // value, advancing offset by each writer's returned size. bytes is passed by ref so a
            // writer can substitute a larger array.
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[0]);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.scene_id);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[1]);
            // String fields go through the resolver's string formatter. GetFormatterWithVerify
            // fails instead of handing back null when the resolver has no formatter for string.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.name, formatterResolver);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[2]);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.type);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[3]);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.category);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[4]);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.area_id);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[5]);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.quest_id);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[6]);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.square_id);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[7]);
            // party_hotoke and read_scene are written as strings, and Deserialize reads them back
            // the same way.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.party_hotoke, formatterResolver);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[8]);
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.read_scene, formatterResolver);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[9]);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.quest_category);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[10]);
            // is_clear is written as an integer, not a boolean, and Deserialize reads it with
            // ReadInt32, so both sides must keep it an integer.
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.is_clear);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[11]);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.condition_area_id);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[12]);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.condition_quest_id);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[13]);
            offset += MessagePackBinary.WriteInt32(ref bytes, offset, value.condition_count);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, this.____stringByteKeys[14]);
            // scene_file is the last pair, completing the fifteen the header promised.
            offset += global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Serialize(ref bytes, offset, value.scene_file, formatterResolver);
            // The result is the object's total encoded length, header through the last value.
            return offset - startOffset;
        }

        public global::Brasatia.Common.Master.SceneMaster Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                // The nil marker is one byte long, so readSize is 1 and the caller advances past
                // it.
                readSize = 1;
                return null;
            }
            int startOffset = offset;
            // num comes from the data, not from this formatter, and may be anything from 0 up: a
            // map with 0 entries yields an object with every field at its default.
            int num = MessagePackBinary.ReadMapHeader(bytes, offset, out readSize);
            offset += readSize;

            // Each local starts at 0 or null, which is what the result gets for a key the data
            // lacks.
            int _scene_id = 0;
            string _name = null;
            int _type = 0;
            int _category = 0;
            int _area_id = 0;
            int _quest_id = 0;
            int _square_id = 0;
            string _party_hotoke = null;
            string _read_scene = null;
            int _quest_category = 0;
            int _is_clear = 0;
            int _condition_area_id = 0;
            int _condition_quest_id = 0;
            int _condition_count = 0;
            string _scene_file = null;
            for (int i = 0; i < num; i++)
            {
                // The key bytes are viewed in place as a segment of the input array, with no
                // string allocated, and offset moves past them to the value.
                ArraySegment<byte> stringSegment = MessagePackBinary.ReadStringSegment(bytes, offset, out readSize);
                offset += readSize;
                int switchCase;
                // A key not in the mapping, including one that differs only in case, gets its
                // value skipped whole. This lets data written with extra fields still read.
                if (!this.____keyMapping.TryGetValueSafe(stringSegment, out switchCase))
                {
                    readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                }
                else
                {
                    // Each case reads exactly one value and sets readSize to its length, which the
                    // shared advance after the switch relies on.
                    switch (switchCase)
                    {
                        case 0:
                            _scene_id = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 1:
                            _name = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 2:
                            _type = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 3:
                            _category = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 4:
                            _area_id = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 5:
                            _quest_id = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 6:
                            _square_id = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 7:
                            _party_hotoke = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 8:
                            _read_scene = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 9:
                            _quest_category = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 10:
                            // is_clear is read as a 32-bit integer, matching how Serialize writes
                            // it.
                            _is_clear = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 11:
                            _condition_area_id = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 12:
                            _condition_quest_id = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 13:
                            _condition_count = MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 14:
                            // For string cases the string formatter decodes the value; a nil value
                            // reads back as null.
                            _scene_file = global::MessagePack.FormatterResolverExtensions.GetFormatterWithVerify<string>(formatterResolver).Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        default:
                            // Any field number without a case is skipped like an unknown key.
                            readSize = MessagePackBinary.ReadNextBlock(bytes, offset);
                            break;
                    }
                }
                // offset advances by the size of the value just read or skipped, leaving it on the
                // next key.
                offset += readSize;
            }
            // readSize becomes the full span consumed, from the map header through the last value,
            // overwriting the per-value sizes set inside the loop.
            readSize = offset - startOffset;

            // The object is constructed only after the whole map is consumed, then filled from the
            // locals. A repeated key leaves its last value.
            var result = new global::Brasatia.Common.Master.SceneMaster();
            result.scene_id = _scene_id;
            result.name = _name;
            result.type = _type;
            result.category = _category;
            result.area_id = _area_id;
            result.quest_id = _quest_id;
            result.square_id = _square_id;
            result.party_hotoke = _party_hotoke;
            result.read_scene = _read_scene;
            result.quest_category = _quest_category;
            result.is_clear = _is_clear;
            result.condition_area_id = _condition_area_id;
            result.condition_quest_id = _condition_quest_id;
            result.condition_count = _condition_count;
            result.scene_file = _scene_file;
            return result;
        }
    }
}
