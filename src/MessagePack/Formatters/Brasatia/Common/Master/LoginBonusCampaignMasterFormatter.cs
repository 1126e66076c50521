/*
 * Reads and writes LoginBonusCampaignMaster objects as MessagePack maps of six string-keyed
 * entries: three integers and three strings. The constructor prepares a byte-keyed lookup table
 * for decoding and pre-encoded key bytes for encoding, with matching indexes. Serialize always
 * emits every entry in the table's order. Deserialize walks however many entries the header
 * announces, matches each key by its bytes, skips unknown ones, and only then builds the result.
 */
using MessagePack;

namespace MessagePack.Formatters.Brasatia.Common.Master
{
    public sealed class LoginBonusCampaignMasterFormatter : IMessagePackFormatter<global::Brasatia.Common.Master.LoginBonusCampaignMaster>
    {

        /// <summary>
        /// Gives the field index for raw key bytes. Indexes 0 to 5 line up with ____stringByteKeys
        /// and with the switch cases, so a key added here needs a matching case and array entry.
        /// </summary>
        readonly MessagePack.Internal.AutomataDictionary ____keyMapping;
        /// <summary>
        /// Encoded key strings reused on every Serialize call; copying them raw avoids re-encoding
        /// each name per object.
        /// </summary>
        readonly byte[][] ____stringByteKeys;

        public LoginBonusCampaignMasterFormatter()
        {
            this.____keyMapping = new global::MessagePack.Internal.AutomataDictionary()
            {
                { "login_campaign_id", 0 },
                { "title", 1 },
                { "is_loop", 2 },
                { "total_count", 3 },
                { "start_at", 4 },
                { "end_at", 5 }
            };

            this.____stringByteKeys = new byte[][]
            {
                MessagePackBinary.GetEncodedStringBytes("login_campaign_id"),
                MessagePackBinary.GetEncodedStringBytes("title"),
                MessagePackBinary.GetEncodedStringBytes("is_loop"),
                MessagePackBinary.GetEncodedStringBytes("total_count"),
                MessagePackBinary.GetEncodedStringBytes("start_at"),
                MessagePackBinary.GetEncodedStringBytes("end_at")
            };
        }

        /// <summary>
        /// Writes at offset and returns the count of bytes added, which callers add to their own
        /// offset. bytes is by ref because the writers may swap in a larger array.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::Brasatia.Common.Master.LoginBonusCampaignMaster value, global::MessagePack.IFormatterResolver formatterResolver)
        {
            if (value == null)
            {
                // A null campaign is written as one nil value instead of a map.
                return global::MessagePack.MessagePackBinary.WriteNil(ref bytes, offset);
            }
            
            int startOffset = offset;
            // Six entries fit the one-byte fixmap header, which allows up to 15.
            offset += global::MessagePack.MessagePackBinary.WriteFixedMapHeaderUnsafe(ref bytes, offset, 6);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[0]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.login_campaign_id);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[1]);
            // title, start_at and end_at are written through the resolver's string formatter, so
            // their encoding follows that formatter, null values included.
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.title, formatterResolver);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[2]);
            // is_loop is an int, not a bool, so it is written and read as an integer; both 0 and 1
            // take a single byte.
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.is_loop);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[3]);
            offset += global::MessagePack.MessagePackBinary.WriteInt32(ref bytes, offset, value.total_count);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[4]);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.start_at, formatterResolver);
            offset += MessagePackBinary.WriteRaw(ref bytes, offset, ____stringByteKeys[5]);
            offset += formatterResolver.GetFormatterWithVerify<string>().Serialize(ref bytes, offset, value.end_at, formatterResolver);
            return offset - startOffset;
        }

        public global::Brasatia.Common.Master.LoginBonusCampaignMaster Deserialize(byte[] bytes, int offset, global::MessagePack.IFormatterResolver formatterResolver, out int readSize)
        {
            // Nil input means a null campaign, and the nil marker is the only byte consumed.
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                readSize = 1;
                return null;
            }
            
            var startOffset = offset;
            // The header gives how many key/value pairs follow, which can be fewer or more than
            // six.
            var length = global::MessagePack.MessagePackBinary.ReadMapHeader(bytes, offset, out readSize);
            offset += readSize;
            var __login_campaign_id__ = default(int);
            var __title__ = default(string);
            var __is_loop__ = default(int);
            var __total_count__ = default(int);
            var __start_at__ = default(string);
            var __end_at__ = default(string);
            // Each pass reads one key and then exactly one value, moving offset past both.
            for (int i = 0; i < length; i++)
            {
                var stringKey = global::MessagePack.MessagePackBinary.ReadStringSegment(bytes, offset, out readSize);
                offset += readSize;
                int keyMapping;
                // The lookup fails for keys this class does not have, and that key's value is
                // skipped so later entries still parse.
                if(!____keyMapping.TryGetValueSafe(stringKey, out keyMapping))
                {
                    readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                }
                else
                {
                    switch (keyMapping)
                    {
                        case 0:
                            __login_campaign_id__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 1:
                            __title__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 2:
                            __is_loop__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 3:
                            __total_count__ = global::MessagePack.MessagePackBinary.ReadInt32(bytes, offset, out readSize);
                            break;
                        case 4:
                            __start_at__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        case 5:
                            __end_at__ = formatterResolver.GetFormatterWithVerify<string>().Deserialize(bytes, offset, formatterResolver, out readSize);
                            break;
                        default:
                            // Any index that has no case is skipped like an unknown key.
                            readSize = global::MessagePack.MessagePackBinary.ReadNextBlock(bytes, offset);
                            break;
                    }
                }
                offset += readSize;
            }

            // Total bytes consumed. For a map holding only login_campaign_id 7, that is 1 header
            // byte + 18 key bytes (1 header plus 17 characters) + 1 value byte = 20.
            readSize = offset - startOffset;
            // Strings that were missing stay null and missing integers stay 0 on the new object,
            // which is filled only after the whole map has been read.
            var ____result = new global::Brasatia.Common.Master.LoginBonusCampaignMaster();
            ____result.login_campaign_id = __login_campaign_id__;
            ____result.title = __title__;
            ____result.is_loop = __is_loop__;
            ____result.total_count = __total_count__;
            ____result.start_at = __start_at__;
            ____result.end_at = __end_at__;
            return ____result;
        }
    }
}
