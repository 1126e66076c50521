/*
 * Converts three record types, LeaderSkillMaster, QuestMissionMaster and GachaMaster, to and from
 * MessagePack maps keyed by their snake_case field names as strings. Each formatter builds two
 * parallel tables once, in its constructor: an automaton lookup from key name to a small integer,
 * and the pre-encoded key strings indexed by that same integer. Serialize writes a map header,
 * then each key's cached bytes followed by its value, in index order. Deserialize reads the
 * header, resolves each incoming key through the lookup, switches on the integer to read the
 * value, and skips anything it does not know. Integer fields go straight through the
 * MessagePackBinary helpers, string fields go through the string formatter the resolver supplies,
 * and a null object is written and read as a single nil byte.
 */
namespace MessagePack.Formatters.Brasatia.Common.Master
{
    /// <summary>
    /// Maps a LeaderSkillMaster's three int fields to a 3-entry string-keyed map. The integer given
    /// to each name in ____keyMapping must equal that name's index in ____stringByteKeys and its
    /// case in Deserialize. Adding a field therefore means updating all three places and the header
    /// count in Serialize.
    /// </summary>
    public sealed class LeaderSkillMasterFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Brasatia.Common.Master.LeaderSkillMaster>
    {
        /// <summary>
        /// Looks up a key from its raw UTF-8 bytes, so Deserialize matches names without allocating
        /// a string per key; a name absent here is treated as unknown and skipped.
        /// </summary>
        readonly global::MessagePack.Internal.AutomataDictionary ____keyMapping;
        /// <summary>
        /// Each entry already holds the MessagePack string header plus the UTF-8 bytes, so
        /// Serialize can copy it with WriteRaw instead of encoding the name on every call; entry i
        /// is the name mapped to i above.
        /// </summary>
        readonly byte[][] ____stringByteKeys;

        /// <summary>
        /// Both tables are built once per formatter instance and are only read afterwards, so one
        /// instance can be reused across calls.
        /// </summary>
        public LeaderSkillMasterFormatter()
        {
            this.____keyMapping = new global::MessagePack.Internal.AutomataDictionary()
            {
                { "hotoke_type", 0 },
                { "rarity", 1 },
                { "skill_id", 2 }
            };

            this.____stringByteKeys = new byte[][]
            {
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("hotoke_type"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("rarity"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("skill_id")
            };
        }

        /// <summary>
        /// Writes value at offset and returns the number of bytes written. bytes is passed by ref
        /// because the write helpers may swap in a larger array when it runs out of room. Example:
        /// hotoke_type 1, rarity 3 and skill_id 100 take 1 header byte, 12+1 for the first pair,
        /// 7+1 for the second and 9+1 for the third, 32 bytes in all, since each value fits a
        /// one-byte positive fixint.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::Brasatia.Common.Master.LeaderSkillMaster value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            // A null object is written as the one-byte nil marker with no map at all, which is the
            // case Deserialize tests first.
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // A fixmap header is a single byte that holds counts 0 to 15, and the unsafe variant
            // does not check the count, so the literal 3 must match the number of key/value pairs
            // written below.
            offset += global::MessagePack.MessagePackBinary.WriteFixedMapHeaderUnsafe(ref bytes, offset, 3);
            // Pairs go out in index order 0, 1, 2; the order carries no meaning for Deserialize,
            // which matches by name.
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[0]);
            // WriteInt32 picks the shortest integer encoding for the value, so a negative or large
            // number takes more than one byte.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.hotoke_type);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[1]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.rarity);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[2]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.skill_id);
            // The running offset minus the start is the total written, covering the header, the
            // keys and the values.
            return offset - startOffset;
        }

        /// <summary>
        /// Reads one LeaderSkillMaster starting at offset and reports through readSize how many
        /// bytes it consumed, so a caller can continue from offset + readSize.
        /// </summary>
        public global::Brasatia.Common.Master.LeaderSkillMaster Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Nil takes exactly one byte, hence readSize 1 and a null result instead of an object.
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // Accepts any map header size, not only the fixmap that Serialize writes; length is
            // the number of key/value pairs that follow.
            var length = global::MessagePack.MessagePackBinary.ReadMapHeader(bytes, offset, out readSize);
            offset += readSize;

            // Fields start at 0, so a key missing from the input leaves that field 0 in the
            // result.
            var __hotoke_type__ = default(int);
            var __rarity__ = default(int);
            var __skill_id__ = default(int);

            // Keys may arrive in any order; if a key appears twice, the later value overwrites the
            // earlier one.
            for (int i = 0; i < length; i++)
            {
                // readSize here is the key's full encoded length, so advancing by it puts offset
                // on the value.
                var stringKey = global::MessagePack.MessagePackBinary.ReadStringSegment(bytes, offset, out readSize);
                offset += readSize;
                int key;
                // An unrecognized name is not an error: its value is skipped whole, including any
                // nested array or map, so extra fields in the input still parse.
                if (!____keyMapping.TryGetValueSafe(stringKey, out key))
                {
                    readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                }
                else
                {
                    switch (key)
                    {
                        case 0:
                            __hotoke_type__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 1:
                            __rarity__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 2:
                            __skill_id__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        // Not reached while every mapped integer has a case, but it still skips
                        // the value so offset stays in step.
                        default:
                            readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                            break;
                    }
                }

                // Every branch has set readSize to the value's length, so this moves offset to the
                // next key.
                offset += readSize;
            }

            // readSize is reused as the method's output, now the length of the whole map from the
            // header through the last value.
            readSize = offset - startOffset;

            // The object is created only after the loop and then filled from the locals, so a read
            // that throws partway returns no partly filled object.
            var ____result = new global::Brasatia.Common.Master.LeaderSkillMaster();
            ____result.hotoke_type = __hotoke_type__;
            ____result.rarity = __rarity__;
            ____result.skill_id = __skill_id__;
            return ____result;
        }
    }


    /// <summary>
    /// Uses the same scheme as LeaderSkillMasterFormatter for eight fields, seven of them int and
    /// title a string; title is the only field whose reading and writing go through the resolver.
    /// </summary>
    public sealed class QuestMissionMasterFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Brasatia.Common.Master.QuestMissionMaster>
    {
        readonly global::MessagePack.Internal.AutomataDictionary ____keyMapping;
        readonly byte[][] ____stringByteKeys;

        public QuestMissionMasterFormatter()
        {
            // Index 4 is title, and its case in Deserialize is the one that calls the string
            // formatter, so any renumbering must keep both in step.
            this.____keyMapping = new global::MessagePack.Internal.AutomataDictionary()
            {
                { "area_id", 0 },
                { "grade", 1 },
                { "quest_id", 2 },
                { "number", 3 },
                { "title", 4 },
                { "object_type", 5 },
                { "object_id", 6 },
                { "object_quantity", 7 }
            };

            // Names are listed in the same order as the integers above: entry 3 is "number" and
            // entry 7 is "object_quantity".
            this.____stringByteKeys = new byte[][]
            {
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("area_id"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("grade"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("quest_id"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("number"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("title"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("object_type"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("object_id"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("object_quantity")
            };
        }

        /// <summary>
        /// Emits an 8-entry map whose size depends largely on the key names; for example,
        /// "object_quantity" is 15 characters and costs 16 bytes with its one-byte string header.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::Brasatia.Common.Master.QuestMissionMaster value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // 8 is still within the fixmap range of 0 to 15, so the single-byte unsafe header is
            // valid here.
            offset += global::MessagePack.MessagePackBinary.WriteFixedMapHeaderUnsafe(ref bytes, offset, 8);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[0]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.area_id);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[1]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.grade);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[2]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.quest_id);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[3]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.number);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[4]);
            // GetFormatterWithVerify throws if the resolver has no string formatter; a null title
            // is handed to that formatter as is.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.title, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[5]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.object_type);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[6]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.object_id);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[7]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.object_quantity);
            return offset - startOffset;
        }

        /// <summary>
        /// Mirrors Serialize: it returns null for nil, and otherwise an object built from whichever
        /// keys are present, with readSize set to the bytes consumed.
        /// </summary>
        public global::Brasatia.Common.Master.QuestMissionMaster Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            var length = global::MessagePack.MessagePackBinary.ReadMapHeader(bytes, offset, out readSize);
            offset += readSize;

            var __area_id__ = default(int);
            var __grade__ = default(int);
            var __quest_id__ = default(int);
            var __number__ = default(int);
            // title starts as null, so input without a title key yields a null title rather than
            // an empty string.
            var __title__ = default(string);
            var __object_type__ = default(int);
            var __object_id__ = default(int);
            var __object_quantity__ = default(int);

            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.MessagePackBinary.ReadStringSegment(bytes, offset, out readSize);
                offset += readSize;
                int key;
                // Matching is byte for byte, so a key such as "Title" differs from "title" and is
                // skipped.
                if (!____keyMapping.TryGetValueSafe(stringKey, out key))
                {
                    readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                }
                else
                {
                    switch (key)
                    {
                        case 0:
                            __area_id__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 1:
                            __grade__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 2:
                            __quest_id__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 3:
                            __number__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 4:
                            // The string formatter sets readSize itself, so offset advances past
                            // the title value whatever form it was written in.
                            __title__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 5:
                            __object_type__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 6:
                            __object_id__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 7:
                            __object_quantity__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        default:
                            readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                            break;
                    }
                }

                offset += readSize;
            }

            readSize = offset - startOffset;

            // Fields absent from the input keep their defaults: 0 for the ints and null for title.
            var ____result = new global::Brasatia.Common.Master.QuestMissionMaster();
            ____result.area_id = __area_id__;
            ____result.grade = __grade__;
            ____result.quest_id = __quest_id__;
            ____result.number = __number__;
            ____result.title = __title__;
            ____result.object_type = __object_type__;
            ____result.object_id = __object_id__;
            ____result.object_quantity = __object_quantity__;
            return ____result;
        }
    }


    /// <summary>
    /// Uses the same scheme for sixteen fields: nine ints and seven strings (title, description,
    /// box_id, pick_up_hotoke_id, pick_up_equip_id, start_at, end_at). start_at and end_at are
    /// carried as plain strings, with no date parsing here.
    /// </summary>
    public sealed class GachaMasterFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Brasatia.Common.Master.GachaMaster>
    {
        readonly global::MessagePack.Internal.AutomataDictionary ____keyMapping;
        readonly byte[][] ____stringByteKeys;

        public GachaMasterFormatter()
        {
            // Integers run from 0 to 15 with no gaps, matching the sixteen cases of the switch in
            // Deserialize and the sixteen entries below.
            this.____keyMapping = new global::MessagePack.Internal.AutomataDictionary()
            {
                { "gacha_id", 0 },
                { "category", 1 },
                { "type", 2 },
                { "title", 3 },
                { "description", 4 },
                { "box_id", 5 },
                { "is_exclude", 6 },
                { "total_count", 7 },
                { "daily_count", 8 },
                { "step_rate", 9 },
                { "step_duration", 10 },
                { "step_playtimes", 11 },
                { "pick_up_hotoke_id", 12 },
                { "pick_up_equip_id", 13 },
                { "start_at", 14 },
                { "end_at", 15 }
            };

            // Entry i must be the name mapped to i above; a swap here would write each value under
            // the wrong name without raising any error.
            this.____stringByteKeys = new byte[][]
            {
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("gacha_id"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("category"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("type"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("title"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("description"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("box_id"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("is_exclude"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("total_count"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("daily_count"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("step_rate"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("step_duration"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("step_playtimes"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("pick_up_hotoke_id"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("pick_up_equip_id"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("start_at"),
                global::MessagePack.MessagePackBinary.GetEncodedStringBytes("end_at")
            };
        }

        /// <summary>
        /// Writes a 16-pair map; each string field, whatever its value, is handed to the resolver's
        /// string formatter, which decides its encoding.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::Brasatia.Common.Master.GachaMaster value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }

            var startOffset = offset;
            // Sixteen pairs no longer fit a fixmap, whose limit is 15, so the checked
            // WriteMapHeader is used; it picks the 3-byte map16 form, which is one type byte plus
            // a two-byte count.
            offset += global::MessagePack.MessagePackBinary.WriteMapHeader(ref bytes, offset, 16);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[0]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.gacha_id);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[1]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.category);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[2]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.type);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[3]);
            // The resolver is queried again for each string field, so every string goes through
            // the same formatter lookup.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.title, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[4]);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.description, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[5]);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.box_id, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[6]);
            // is_exclude is an int on the wire, not a MessagePack boolean, so any integer value is
            // written as is.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.is_exclude);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[7]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.total_count);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[8]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.daily_count);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[9]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.step_rate);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[10]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.step_duration);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[11]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.step_playtimes);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[12]);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.pick_up_hotoke_id, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[13]);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.pick_up_equip_id, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[14]);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.start_at, formatterResolver);
            offset += global::MessagePack.MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[15]);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.end_at, formatterResolver);
            return offset - startOffset;
        }

        /// <summary>
        /// Any subset of the sixteen keys may be present; the rest keep their defaults.
        /// </summary>
        public global::Brasatia.Common.Master.GachaMaster Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            if (global::MessagePack.MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }

            var startOffset = offset;
            // Reads fixmap, map16 and map32 headers alike, so the same pairs written with a
            // different header size still parse.
            var length = global::MessagePack.MessagePackBinary.ReadMapHeader(bytes, offset, out readSize);
            offset += readSize;

            var __gacha_id__ = default(int);
            var __category__ = default(int);
            var __type__ = default(int);
            var __title__ = default(string);
            var __description__ = default(string);
            var __box_id__ = default(string);
            var __is_exclude__ = default(int);
            var __total_count__ = default(int);
            var __daily_count__ = default(int);
            var __step_rate__ = default(int);
            var __step_duration__ = default(int);
            var __step_playtimes__ = default(int);
            var __pick_up_hotoke_id__ = default(string);
            var __pick_up_equip_id__ = default(string);
            var __start_at__ = default(string);
            var __end_at__ = default(string);

            // Each iteration consumes exactly one key and then one value, alternating through the
            // map.
            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.MessagePackBinary.ReadStringSegment(bytes, offset, out readSize);
                offset += readSize;
                int key;
                if (!____keyMapping.TryGetValueSafe(stringKey, out key))
                {
                    // ReadNextBlock returns the length of the skipped value without decoding it,
                    // and that length is added to offset below.
                    readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                }
                else
                {
                    switch (key)
                    {
                        case 0:
                            __gacha_id__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 1:
                            __category__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 2:
                            __type__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 3:
                            __title__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 4:
                            __description__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 5:
                            __box_id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 6:
                            __is_exclude__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 7:
                            __total_count__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 8:
                            __daily_count__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 9:
                            __step_rate__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 10:
                            __step_duration__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 11:
                            __step_playtimes__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 12:
                            __pick_up_hotoke_id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 13:
                            __pick_up_equip_id__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 14:
                            __start_at__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 15:
                            __end_at__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        default:
                            readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                            break;
                    }
                }

                offset += readSize;
            }

            // Example: a 3-byte map16 header followed by pairs totalling 200 bytes gives readSize
            // 203.
            readSize = offset - startOffset;

            var ____result = new global::Brasatia.Common.Master.GachaMaster();
            ____result.gacha_id = __gacha_id__;
            ____result.category = __category__;
            ____result.type = __type__;
            ____result.title = __title__;
            ____result.description = __description__;
            ____result.box_id = __box_id__;
            ____result.is_exclude = __is_exclude__;
            ____result.total_count = __total_count__;
            ____result.daily_count = __daily_count__;
            ____result.step_rate = __step_rate__;
            ____result.step_duration = __step_duration__;
            ____result.step_playtimes = __step_playtimes__;
            ____result.pick_up_hotoke_id = __pick_up_hotoke_id__;
            ____result.pick_up_equip_id = __pick_up_equip_id__;
            ____result.start_at = __start_at__;
            ____result.end_at = __end_at__;
            return ____result;
        }
    }
}
