/*
 * Converts MissionMaster objects to and from MessagePack maps with twenty string-keyed entries:
 * eleven integers and nine strings. The constructor fills a byte-keyed dictionary for decoding and
 * an array of pre-encoded key strings for encoding, both indexed 0 to 19 in the same order.
 * Serialize writes every entry in that order behind a map header sized for twenty. Deserialize
 * accepts entries in any order, fills locals by index, skips unrecognised keys and then copies all
 * locals into a new object. Adding or reordering a field means changing the dictionary, the array,
 * the Serialize sequence and the switch together.
 */
using MessagePack;

namespace MessagePack.Formatters.Brasatia.Common.Master
{
    public sealed class MissionMasterFormatter : IMessagePackFormatter<global::Brasatia.Common.Master.MissionMaster>
    {

        /// <summary>
        /// Looks up an index from 0 to 19 by a key's raw bytes; each index selects one case in
        /// Deserialize's switch.
        /// </summary>
        readonly MessagePack.Internal.AutomataDictionary ____keyMapping;
        /// <summary>
        /// Key names encoded once as full MessagePack strings. Entry N must name the same field as
        /// index N in ____keyMapping, since Serialize pairs ____stringByteKeys[N] with a specific
        /// value.
        /// </summary>
        readonly byte[][] ____stringByteKeys;

        public MissionMasterFormatter()
        {
            // An entry added here without a matching switch case makes Deserialize fall to the
            // default branch, which discards that value.
            this.____keyMapping = new global::MessagePack.Internal.AutomataDictionary()
            {
                { "mission_id", 0 },
                { "category", 1 },
                { "group_id", 2 },
                { "repeat_type", 3 },
                { "title", 4 },
                { "description", 5 },
                { "denominator", 6 },
                { "prev_mission", 7 },
                { "premise_type", 8 },
                { "premise_value1", 9 },
                { "premise_string1", 10 },
                { "complete_type", 11 },
                { "complete_value1", 12 },
                { "complete_value2", 13 },
                { "complete_value3", 14 },
                { "complete_string1", 15 },
                { "complete_string2", 16 },
                { "complete_string3", 17 },
                { "start_at", 18 },
                { "end_at", 19 }
            };

            // Encoding at construction means each key's UTF-8 conversion and string header are
            // produced once per formatter instance, not once per object written.
            this.____stringByteKeys = new byte[][]
            {
                MessagePackBinary.GetEncodedStringBytes("mission_id"),
                MessagePackBinary.GetEncodedStringBytes("category"),
                MessagePackBinary.GetEncodedStringBytes("group_id"),
                MessagePackBinary.GetEncodedStringBytes("repeat_type"),
                MessagePackBinary.GetEncodedStringBytes("title"),
                MessagePackBinary.GetEncodedStringBytes("description"),
                MessagePackBinary.GetEncodedStringBytes("denominator"),
                MessagePackBinary.GetEncodedStringBytes("prev_mission"),
                MessagePackBinary.GetEncodedStringBytes("premise_type"),
                MessagePackBinary.GetEncodedStringBytes("premise_value1"),
                MessagePackBinary.GetEncodedStringBytes("premise_string1"),
                MessagePackBinary.GetEncodedStringBytes("complete_type"),
                MessagePackBinary.GetEncodedStringBytes("complete_value1"),
                MessagePackBinary.GetEncodedStringBytes("complete_value2"),
                MessagePackBinary.GetEncodedStringBytes("complete_value3"),
                MessagePackBinary.GetEncodedStringBytes("complete_string1"),
                MessagePackBinary.GetEncodedStringBytes("complete_string2"),
                MessagePackBinary.GetEncodedStringBytes("complete_string3"),
                MessagePackBinary.GetEncodedStringBytes("start_at"),
                MessagePackBinary.GetEncodedStringBytes("end_at")
            };
        }

        /// <summary>
        /// Returns the bytes written from offset. bytes may be replaced by a larger array during
        /// the writes, hence ref.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::Brasatia.Common.Master.MissionMaster value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // Null writes a lone nil in place of the map.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            int startOffset = offset;
            // Twenty entries exceed the 15 a fixmap header can hold, so the general WriteMapHeader
            // is used. It emits the three-byte map16 form: a marker plus a two-byte count.
            offset += global::MessagePack.MessagePackBinary.WriteMapHeader(ref bytes, offset, 20);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[0]);
            // Integers are written in their shortest form: a mission_id of 100 takes one byte, 300
            // takes three, and -1 takes one.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.mission_id);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[1]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.category);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[2]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.group_id);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[3]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.repeat_type);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[4]);
            // Strings go through the resolver's formatter, fetched again for each field, so their
            // encoding follows whatever that resolver supplies.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.title, formatterResolver);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[5]);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.description, formatterResolver);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[6]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.denominator);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[7]);
            // prev_mission is a string, unlike the integer mission_id, so it goes through the
            // string formatter rather than WriteInt32.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.prev_mission, formatterResolver);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[8]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.premise_type);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[9]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.premise_value1);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[10]);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.premise_string1, formatterResolver);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[11]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.complete_type);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[12]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.complete_value1);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[13]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.complete_value2);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[14]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.complete_value3);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[15]);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.complete_string1, formatterResolver);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[16]);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.complete_string2, formatterResolver);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[17]);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.complete_string3, formatterResolver);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[18]);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.start_at, formatterResolver);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[19]);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.end_at, formatterResolver);
            // The sum covers the header, twenty keys and twenty values. For example, the 3-byte
            // header, plus key "mission_id" at 11 bytes (1 header plus 10 characters), plus the
            // value 100 at 1 byte, already account for 15.
            return offset - startOffset;
        }

        public global::Brasatia.Common.Master.MissionMaster Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil in place of the map yields null after consuming its one byte.
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // length comes from whichever header form was written, fixmap or map16, so input with
            // any entry count is accepted.
            var length = global::MessagePack.MessagePackBinary.ReadMapHeader(bytes, offset, out readSize);
            offset += readSize;
            // Every field starts at its default, so absent keys leave integers at 0 and strings
            // null.
            var __mission_id__ = default(int);
            var __category__ = default(int);
            var __group_id__ = default(int);
            var __repeat_type__ = default(int);
            var __title__ = default(string);
            var __description__ = default(string);
            var __denominator__ = default(int);
            var __prev_mission__ = default(string);
            var __premise_type__ = default(int);
            var __premise_value1__ = default(int);
            var __premise_string1__ = default(string);
            var __complete_type__ = default(int);
            var __complete_value1__ = default(int);
            var __complete_value2__ = default(int);
            var __complete_value3__ = default(int);
            var __complete_string1__ = default(string);
            var __complete_string2__ = default(string);
            var __complete_string3__ = default(string);
            var __start_at__ = default(string);
            var __end_at__ = default(string);
            // One iteration per entry: read the key, dispatch on its index, read exactly one
            // value, then advance offset by that value's size.
            for (int i = 0; i < length; i++)
            {
                // The key is taken as a byte segment over the buffer and looked up without
                // building a string.
                var stringKey = global::MessagePack.MessagePackBinary.ReadStringSegment(bytes, offset, out readSize);
                offset += readSize;
                int keyMapping;
                if(!____keyMapping.TryGetValueSafe(stringKey, out keyMapping))
                {
                    // An unknown key has its value skipped whole, nested content included, so
                    // parsing resumes at the next key.
                    readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                }
                else
                {
                    // Each case reads with the routine that mirrors how Serialize wrote that
                    // field: ReadInt32 for integers and the resolver's string formatter for
                    // strings.
                    switch (keyMapping)
                    {
                        case 0:
                            __mission_id__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 1:
                            __category__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 2:
                            __group_id__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 3:
                            __repeat_type__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 4:
                            __title__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 5:
                            __description__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 6:
                            __denominator__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 7:
                            __prev_mission__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 8:
                            __premise_type__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 9:
                            __premise_value1__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 10:
                            __premise_string1__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 11:
                            __complete_type__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 12:
                            __complete_value1__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 13:
                            __complete_value2__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 14:
                            __complete_value3__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 15:
                            __complete_string1__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 16:
                            __complete_string2__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 17:
                            __complete_string3__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 18:
                            __start_at__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 19:
                            __end_at__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        default:
                            // Indexes with no case are skipped like unknown keys.
                            readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                            break;
                    }
                }
                // readSize now holds the width of whichever value was just read or skipped.
                offset += readSize;
            }

            // readSize is reset to the total span from the map header to the last value, which the
            // caller uses to step past this object.
            readSize = offset - startOffset;
            // Construction waits until all entries are read, so an exception during reading
            // returns no partly built mission. A key that appeared twice contributes only its last
            // value.
            var ____result = new global::Brasatia.Common.Master.MissionMaster();
            ____result.mission_id = __mission_id__;
            ____result.category = __category__;
            ____result.group_id = __group_id__;
            ____result.repeat_type = __repeat_type__;
            ____result.title = __title__;
            ____result.description = __description__;
            ____result.denominator = __denominator__;
            ____result.prev_mission = __prev_mission__;
            ____result.premise_type = __premise_type__;
            ____result.premise_value1 = __premise_value1__;
            ____result.premise_string1 = __premise_string1__;
            ____result.complete_type = __complete_type__;
            ____result.complete_value1 = __complete_value1__;
            ____result.complete_value2 = __complete_value2__;
            ____result.complete_value3 = __complete_value3__;
            ____result.complete_string1 = __complete_string1__;
            ____result.complete_string2 = __complete_string2__;
            ____result.complete_string3 = __complete_string3__;
            ____result.start_at = __start_at__;
            ____result.end_at = __end_at__;
            return ____result;
        }
    }
}
