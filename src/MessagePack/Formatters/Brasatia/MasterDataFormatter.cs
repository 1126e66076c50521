/*
 * Converts a MasterData object to and from a MessagePack map with 71 string keys, each holding one
 * list of master records. Serialize writes a map header. Then, for each key, it writes the
 * pre-encoded name bytes from ____stringByteKeys followed by the list written by the resolver's
 * formatter for that list type. Deserialize reads the incoming map entries in whatever order they
 * arrive. It looks up each key's raw bytes in ____keyMapping to get an ordinal, dispatches on that
 * ordinal to the matching list formatter, and skips keys it does not know. Both tables are built
 * once in the constructor and use one shared numbering, which the Serialize order and the
 * Deserialize switch cases both follow.
 */
using System;
using System.Collections.Generic;
using MessagePack;
using Brasatia;

namespace MessagePack.Formatters.Brasatia
{
    /// <summary>
    /// Formatter for MasterData that is usable through both the generic and the non-generic
    /// formatter interfaces. After construction its only state is the two readonly key tables.
    /// Serialize and Deserialize only read them and keep all cursors in locals.
    /// </summary>
    public sealed class MasterDataFormatter : IMessagePackFormatter<global::Brasatia.MasterData>, IMessagePackFormatter
    {
        /// <summary>
        /// Lookup from a key's UTF-8 bytes to its ordinal, 0 through 70. Deserialize uses it to
        /// match a key read from the stream without first building a .NET string. The ordinal it
        /// yields is the case number in the Deserialize switch.
        /// </summary>
        private readonly global::MessagePack.Internal.AutomataDictionary ____keyMapping;
        /// <summary>
        /// Each key name already encoded as a complete MessagePack string, header byte included,
        /// stored at the position equal to its ordinal. Serialize copies these bytes verbatim
        /// instead of encoding the names on every call.
        /// </summary>
        private readonly byte[][] ____stringByteKeys;
        
        /// <summary>
        /// Builds the two key tables that both methods depend on. The name at position N of the
        /// byte array must be the name mapped to N in the dictionary, or Serialize would write keys
        /// that Deserialize routes to the wrong list.
        /// </summary>
        public MasterDataFormatter()
        {
            // Seventy-one name-to-ordinal pairs numbered 0 to 70 in the same order Serialize
            // writes them. Adding a key means adding a pair here with the next number, the same
            // name at that position of ____stringByteKeys, a key/value block in Serialize with the
            // map count raised, a local and switch case in Deserialize, and an initializer entry.
            this.____keyMapping = new global::MessagePack.Internal.AutomataDictionary()
            {
                {
                    "hotoke",
                    0
                },
                {
                    "mandala_board",
                    1
                },
                {
                    "mandala_square",
                    2
                },
                {
                    "quest",
                    3
                },
                {
                    "quest_area",
                    4
                },
                {
                    "skill",
                    5
                },
                {
                    "equip",
                    6
                },
                {
                    "exchange_from",
                    7
                },
                {
                    "exchange",
                    8
                },
                {
                    "exchange_to",
                    9
                },
                {
                    "bill",
                    10
                },
                {
                    "consumable",
                    11
                },
                {
                    "hotoke_level",
                    12
                },
                {
                    "furniture",
                    13
                },
                {
                    "shop_furniture",
                    14
                },
                {
                    "shop_furniture_bulk",
                    15
                },
                {
                    "garden_level",
                    16
                },
                {
                    "garden_hotoke_motion",
                    17
                },
                {
                    "skill_effect",
                    18
                },
                {
                    "enemy",
                    19
                },
                {
                    "enemy_album",
                    20
                },
                {
                    "player_level",
                    21
                },
                {
                    "seat",
                    22
                },
                {
                    "party_icon",
                    23
                },
                {
                    "scenery",
                    24
                },
                {
                    "shop_scenery",
                    25
                },
                {
                    "scene",
                    26
                },
                {
                    "title",
                    27
                },
                {
                    "first_friend_bonus",
                    28
                },
                {
                    "login_campaign",
                    29
                },
                {
                    "login_bonus",
                    30
                },
                {
                    "news_banner",
                    31
                },
                {
                    "mission",
                    32
                },
                {
                    "mission_reward",
                    33
                },
                {
                    "currency",
                    34
                },
                {
                    "equip_rarity",
                    35
                },
                {
                    "shop_common",
                    36
                },
                {
                    "shop_exchange",
                    37
                },
                {
                    "payment_product",
                    38
                },
                {
                    "payment_item",
                    39
                },
                {
                    "leader_skill",
                    40
                },
                {
                    "quest_mission",
                    41
                },
                {
                    "special_combination",
                    42
                },
                {
                    "gacha",
                    43
                },
                {
                    "gacha_payment",
                    44
                },
                {
                    "serif",
                    45
                },
                {
                    "home_serif_reaction",
                    46
                },
                {
                    "still",
                    47
                },
                {
                    "special_conversation",
                    48
                },
                {
                    "event",
                    49
                },
                {
                    "event_quest",
                    50
                },
                {
                    "event_quest_clear_reward",
                    51
                },
                {
                    "event_point",
                    52
                },
                {
                    "event_point_reward",
                    53
                },
                {
                    "hotoke_rarity",
                    54
                },
                {
                    "quest_guest",
                    55
                },
                {
                    "quest_route",
                    56
                },
                {
                    "quest_square",
                    57
                },
                {
                    "organize_special_voice",
                    58
                },
                {
                    "equip_special_voice",
                    59
                },
                {
                    "event_quest_route",
                    60
                },
                {
                    "event_quest_square",
                    61
                },
                {
                    "enemy_drop",
                    62
                },
                {
                    "quest_reward",
                    63
                },
                {
                    "quest_square_reward",
                    64
                },
                {
                    "hotoke_quest",
                    65
                },
                {
                    "hotoke_quest_mission",
                    66
                },
                {
                    "hotoke_quest_route",
                    67
                },
                {
                    "hotoke_focus",
                    68
                },
                {
                    "hotoke_quest_square",
                    69
                },
                {
                    "event_limited_effect",
                    70
                }
            };
            // Pre-encodes each name once. For example, "hotoke" is 6 UTF-8 bytes, so its entry is
            // a one-byte fixstr header plus 6 bytes, 7 bytes in all. The longest name,
            // "event_quest_clear_reward", is 24 bytes, still under the 32-byte fixstr limit, so
            // every entry here carries a single header byte.
            this.____stringByteKeys = new byte[][]
            {
                MessagePackBinary.GetEncodedStringBytes("hotoke"),
                MessagePackBinary.GetEncodedStringBytes("mandala_board"),
                MessagePackBinary.GetEncodedStringBytes("mandala_square"),
                MessagePackBinary.GetEncodedStringBytes("quest"),
                MessagePackBinary.GetEncodedStringBytes("quest_area"),
                MessagePackBinary.GetEncodedStringBytes("skill"),
                MessagePackBinary.GetEncodedStringBytes("equip"),
                MessagePackBinary.GetEncodedStringBytes("exchange_from"),
                MessagePackBinary.GetEncodedStringBytes("exchange"),
                MessagePackBinary.GetEncodedStringBytes("exchange_to"),
                MessagePackBinary.GetEncodedStringBytes("bill"),
                MessagePackBinary.GetEncodedStringBytes("consumable"),
                MessagePackBinary.GetEncodedStringBytes("hotoke_level"),
                MessagePackBinary.GetEncodedStringBytes("furniture"),
                MessagePackBinary.GetEncodedStringBytes("shop_furniture"),
                MessagePackBinary.GetEncodedStringBytes("shop_furniture_bulk"),
                MessagePackBinary.GetEncodedStringBytes("garden_level"),
                MessagePackBinary.GetEncodedStringBytes("garden_hotoke_motion"),
                MessagePackBinary.GetEncodedStringBytes("skill_effect"),
                MessagePackBinary.GetEncodedStringBytes("enemy"),
                MessagePackBinary.GetEncodedStringBytes("enemy_album"),
                MessagePackBinary.GetEncodedStringBytes("player_level"),
                MessagePackBinary.GetEncodedStringBytes("seat"),
                MessagePackBinary.GetEncodedStringBytes("party_icon"),
                MessagePackBinary.GetEncodedStringBytes("scenery"),
                MessagePackBinary.GetEncodedStringBytes("shop_scenery"),
                MessagePackBinary.GetEncodedStringBytes("scene"),
                MessagePackBinary.GetEncodedStringBytes("title"),
                MessagePackBinary.GetEncodedStringBytes("first_friend_bonus"),
                MessagePackBinary.GetEncodedStringBytes("login_campaign"),
                MessagePackBinary.GetEncodedStringBytes("login_bonus"),
                MessagePackBinary.GetEncodedStringBytes("news_banner"),
                MessagePackBinary.GetEncodedStringBytes("mission"),
                MessagePackBinary.GetEncodedStringBytes("mission_reward"),
                MessagePackBinary.GetEncodedStringBytes("currency"),
                MessagePackBinary.GetEncodedStringBytes("equip_rarity"),
                MessagePackBinary.GetEncodedStringBytes("shop_common"),
                MessagePackBinary.GetEncodedStringBytes("shop_exchange"),
                MessagePackBinary.GetEncodedStringBytes("payment_product"),
                MessagePackBinary.GetEncodedStringBytes("payment_item"),
                MessagePackBinary.GetEncodedStringBytes("leader_skill"),
                MessagePackBinary.GetEncodedStringBytes("quest_mission"),
                MessagePackBinary.GetEncodedStringBytes("special_combination"),
                MessagePackBinary.GetEncodedStringBytes("gacha"),
                MessagePackBinary.GetEncodedStringBytes("gacha_payment"),
                MessagePackBinary.GetEncodedStringBytes("serif"),
                MessagePackBinary.GetEncodedStringBytes("home_serif_reaction"),
                MessagePackBinary.GetEncodedStringBytes("still"),
                MessagePackBinary.GetEncodedStringBytes("special_conversation"),
                MessagePackBinary.GetEncodedStringBytes("event"),
                MessagePackBinary.GetEncodedStringBytes("event_quest"),
                MessagePackBinary.GetEncodedStringBytes("event_quest_clear_reward"),
                MessagePackBinary.GetEncodedStringBytes("event_point"),
                MessagePackBinary.GetEncodedStringBytes("event_point_reward"),
                MessagePackBinary.GetEncodedStringBytes("hotoke_rarity"),
                MessagePackBinary.GetEncodedStringBytes("quest_guest"),
                MessagePackBinary.GetEncodedStringBytes("quest_route"),
                MessagePackBinary.GetEncodedStringBytes("quest_square"),
                MessagePackBinary.GetEncodedStringBytes("organize_special_voice"),
                MessagePackBinary.GetEncodedStringBytes("equip_special_voice"),
                MessagePackBinary.GetEncodedStringBytes("event_quest_route"),
                MessagePackBinary.GetEncodedStringBytes("event_quest_square"),
                MessagePackBinary.GetEncodedStringBytes("enemy_drop"),
                MessagePackBinary.GetEncodedStringBytes("quest_reward"),
                MessagePackBinary.GetEncodedStringBytes("quest_square_reward"),
                MessagePackBinary.GetEncodedStringBytes("hotoke_quest"),
                MessagePackBinary.GetEncodedStringBytes("hotoke_quest_mission"),
                MessagePackBinary.GetEncodedStringBytes("hotoke_quest_route"),
                MessagePackBinary.GetEncodedStringBytes("hotoke_focus"),
                MessagePackBinary.GetEncodedStringBytes("hotoke_quest_square"),
                MessagePackBinary.GetEncodedStringBytes("event_limited_effect")
            };
        }
        
        /// <summary>
        /// Writes value at offset as a 71-entry map, growing bytes through the ref parameter when
        /// it runs out of room, and returns how many bytes it wrote. Each key is followed directly
        /// by its list, and the running offset is advanced by the length each call returns before
        /// the next write starts.
        /// </summary>
        public int Serialize(ref byte[] bytes, int offset, global::Brasatia.MasterData value, IFormatterResolver formatterResolver)
        {
            // A null MasterData becomes a single MessagePack nil byte, and the returned length is
            // that one byte. No map header or keys are written.
            if (value == null)
                return MessagePackBinary.WriteNil(ref bytes, offset);
            // Saves the starting offset so the final subtraction yields the total length written,
            // whatever the lists contained.
            int num = offset;
            // Seventy-one entries exceeds the 15 a fixmap can hold, so the header is a map16: one
            // type byte plus a two-byte big-endian count, 3 bytes. The count must equal the number
            // of key/value pairs written below. If a block were added or removed without changing
            // 71, readers would take the wrong number of entries.
            int offset1 = offset + MessagePackBinary.WriteMapHeader(ref bytes, offset, 71);
            // Local copy of the key table reference, used only for the next indexed read. Each
            // later block repeats this pattern with its own numbered local.
            byte[][] stringByteKeys1 = this.____stringByteKeys;
            // index1 through index71 hold 0 through 70, so every block reads the key whose ordinal
            // matches its position in ____keyMapping.
            int index1 = 0;
            // Copies the 7 pre-encoded bytes of "hotoke". Starting from offset 0, the header
            // leaves the cursor at 3, and this key moves it to num1 = 10, where the Hotoke list
            // begins.
            int num1 = offset1 + MessagePackBinary.WriteRaw(ref bytes, offset1, stringByteKeys1[index1]);
            // The list is passed on exactly as stored, including when it is null. How a null or
            // empty list is encoded is left to the list formatter the resolver returns.
            List<global::Brasatia.Common.Master.HotokeMaster> hotoke = value.Hotoke;
            IFormatterResolver resolver1 = formatterResolver;
            // Looks up the formatter for List<HotokeMaster>. GetFormatterWithVerify throws if the
            // resolver has none, so a missing registration fails here rather than producing a
            // partial map. The same resolver is handed down so the list's elements are formatted
            // by it too.
            int num2 = num1 + resolver1.GetFormatterWithVerify<List<global::Brasatia.Common.Master.HotokeMaster>>().Serialize(ref bytes, num1, hotoke, resolver1);
            byte[][] stringByteKeys2 = this.____stringByteKeys;
            int index2 = 1;
            // "mandala_board" is 13 bytes, so 14 bytes are written with the header byte. The
            // offset passed is num2, the end of the Hotoke list, so each pair lands directly after
            // the previous one with no gap.
            int num3 = num2 + MessagePackBinary.WriteRaw(ref bytes, num2, stringByteKeys2[index2]);
            List<global::Brasatia.Common.Master.MandalaBoardMaster> mandalaBoard = value.MandalaBoard;
            IFormatterResolver resolver2 = formatterResolver;
            // The returned length is added to num3 to give num4, the position where the next key
            // starts. Every later block chains its cursor the same way.
            int num4 = num3 + resolver2.GetFormatterWithVerify<List<global::Brasatia.Common.Master.MandalaBoardMaster>>().Serialize(ref bytes, num3, mandalaBoard, resolver2);
            byte[][] stringByteKeys3 = this.____stringByteKeys;
            int index3 = 2;
            // "mandala_square" is 14 characters and encodes to 15 bytes.
            int num5 = num4 + MessagePackBinary.WriteRaw(ref bytes, num4, stringByteKeys3[index3]);
            List<global::Brasatia.Common.Master.MandalaSquareMaster> mandalaSquare = value.MandalaSquare;
            IFormatterResolver resolver3 = formatterResolver;
            int num6 = num5 + resolver3.GetFormatterWithVerify<List<global::Brasatia.Common.Master.MandalaSquareMaster>>().Serialize(ref bytes, num5, mandalaSquare, resolver3);
            byte[][] stringByteKeys4 = this.____stringByteKeys;
            int index4 = 3;
            // "quest", 5 bytes, encodes to 6.
            int num7 = num6 + MessagePackBinary.WriteRaw(ref bytes, num6, stringByteKeys4[index4]);
            List<global::Brasatia.Common.Master.QuestMaster> quest = value.Quest;
            IFormatterResolver resolver4 = formatterResolver;
            // List<QuestMaster> is also written under "event_quest" and "hotoke_quest". The key,
            // not the element type, tells a reader which property the list belongs to.
            int num8 = num7 + resolver4.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestMaster>>().Serialize(ref bytes, num7, quest, resolver4);
            byte[][] stringByteKeys5 = this.____stringByteKeys;
            int index5 = 4;
            // "quest_area", 10 bytes, encodes to 11.
            int num9 = num8 + MessagePackBinary.WriteRaw(ref bytes, num8, stringByteKeys5[index5]);
            // The QuestArea property holds AreaMaster records, and its wire key is "quest_area".
            List<global::Brasatia.Common.Master.AreaMaster> questArea = value.QuestArea;
            IFormatterResolver resolver5 = formatterResolver;
            int num10 = num9 + resolver5.GetFormatterWithVerify<List<global::Brasatia.Common.Master.AreaMaster>>().Serialize(ref bytes, num9, questArea, resolver5);
            byte[][] stringByteKeys6 = this.____stringByteKeys;
            int index6 = 5;
            // "skill", 5 bytes, encodes to 6.
            int num11 = num10 + MessagePackBinary.WriteRaw(ref bytes, num10, stringByteKeys6[index6]);
            List<global::Brasatia.Common.Master.SkillMaster> skill = value.Skill;
            IFormatterResolver resolver6 = formatterResolver;
            int num12 = num11 + resolver6.GetFormatterWithVerify<List<global::Brasatia.Common.Master.SkillMaster>>().Serialize(ref bytes, num11, skill, resolver6);
            byte[][] stringByteKeys7 = this.____stringByteKeys;
            int index7 = 6;
            // "equip", 5 bytes, encodes to 6.
            int num13 = num12 + MessagePackBinary.WriteRaw(ref bytes, num12, stringByteKeys7[index7]);
            List<global::Brasatia.Common.Master.EquipMaster> equip = value.Equip;
            IFormatterResolver resolver7 = formatterResolver;
            int num14 = num13 + resolver7.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EquipMaster>>().Serialize(ref bytes, num13, equip, resolver7);
            byte[][] stringByteKeys8 = this.____stringByteKeys;
            int index8 = 7;
            // "exchange_from", 13 bytes, encodes to 14.
            int num15 = num14 + MessagePackBinary.WriteRaw(ref bytes, num14, stringByteKeys8[index8]);
            List<global::Brasatia.Common.Master.ExchangeFromMaster> exchangeFrom = value.ExchangeFrom;
            IFormatterResolver resolver8 = formatterResolver;
            int num16 = num15 + resolver8.GetFormatterWithVerify<List<global::Brasatia.Common.Master.ExchangeFromMaster>>().Serialize(ref bytes, num15, exchangeFrom, resolver8);
            byte[][] stringByteKeys9 = this.____stringByteKeys;
            int index9 = 8;
            // "exchange", 8 bytes, encodes to 9. It is a prefix of the keys on either side of it,
            // so matching in Deserialize compares whole key segments rather than leading bytes.
            int num17 = num16 + MessagePackBinary.WriteRaw(ref bytes, num16, stringByteKeys9[index9]);
            List<global::Brasatia.Common.Master.ExchangeMaster> exchange = value.Exchange;
            IFormatterResolver resolver9 = formatterResolver;
            int num18 = num17 + resolver9.GetFormatterWithVerify<List<global::Brasatia.Common.Master.ExchangeMaster>>().Serialize(ref bytes, num17, exchange, resolver9);
            byte[][] stringByteKeys10 = this.____stringByteKeys;
            int index10 = 9;
            // "exchange_to", 11 bytes, encodes to 12.
            int num19 = num18 + MessagePackBinary.WriteRaw(ref bytes, num18, stringByteKeys10[index10]);
            List<global::Brasatia.Common.Master.ExchangeToMaster> exchangeTo = value.ExchangeTo;
            IFormatterResolver resolver10 = formatterResolver;
            int num20 = num19 + resolver10.GetFormatterWithVerify<List<global::Brasatia.Common.Master.ExchangeToMaster>>().Serialize(ref bytes, num19, exchangeTo, resolver10);
            byte[][] stringByteKeys11 = this.____stringByteKeys;
            int index11 = 10;
            // "bill", 4 bytes, encodes to 5.
            int num21 = num20 + MessagePackBinary.WriteRaw(ref bytes, num20, stringByteKeys11[index11]);
            List<global::Brasatia.Common.Master.BillMaster> bill = value.Bill;
            IFormatterResolver resolver11 = formatterResolver;
            int num22 = num21 + resolver11.GetFormatterWithVerify<List<global::Brasatia.Common.Master.BillMaster>>().Serialize(ref bytes, num21, bill, resolver11);
            byte[][] stringByteKeys12 = this.____stringByteKeys;
            int index12 = 11;
            // "consumable", 10 bytes, encodes to 11.
            int num23 = num22 + MessagePackBinary.WriteRaw(ref bytes, num22, stringByteKeys12[index12]);
            List<global::Brasatia.Common.Master.ConsumableMaster> consumable = value.Consumable;
            IFormatterResolver resolver12 = formatterResolver;
            int num24 = num23 + resolver12.GetFormatterWithVerify<List<global::Brasatia.Common.Master.ConsumableMaster>>().Serialize(ref bytes, num23, consumable, resolver12);
            byte[][] stringByteKeys13 = this.____stringByteKeys;
            int index13 = 12;
            // "hotoke_level", 12 bytes, encodes to 13.
            int num25 = num24 + MessagePackBinary.WriteRaw(ref bytes, num24, stringByteKeys13[index13]);
            List<global::Brasatia.Common.Master.HotokeLevelMaster> hotokeLevel = value.HotokeLevel;
            IFormatterResolver resolver13 = formatterResolver;
            int num26 = num25 + resolver13.GetFormatterWithVerify<List<global::Brasatia.Common.Master.HotokeLevelMaster>>().Serialize(ref bytes, num25, hotokeLevel, resolver13);
            byte[][] stringByteKeys14 = this.____stringByteKeys;
            int index14 = 13;
            // "furniture", 9 bytes, encodes to 10.
            int num27 = num26 + MessagePackBinary.WriteRaw(ref bytes, num26, stringByteKeys14[index14]);
            List<global::Brasatia.Common.Master.FurnitureMaster> furniture = value.Furniture;
            IFormatterResolver resolver14 = formatterResolver;
            int num28 = num27 + resolver14.GetFormatterWithVerify<List<global::Brasatia.Common.Master.FurnitureMaster>>().Serialize(ref bytes, num27, furniture, resolver14);
            byte[][] stringByteKeys15 = this.____stringByteKeys;
            int index15 = 14;
            // "shop_furniture", 14 bytes, encodes to 15.
            int num29 = num28 + MessagePackBinary.WriteRaw(ref bytes, num28, stringByteKeys15[index15]);
            List<global::Brasatia.Common.Master.ShopFurnitureMaster> shopFurniture = value.ShopFurniture;
            IFormatterResolver resolver15 = formatterResolver;
            int num30 = num29 + resolver15.GetFormatterWithVerify<List<global::Brasatia.Common.Master.ShopFurnitureMaster>>().Serialize(ref bytes, num29, shopFurniture, resolver15);
            byte[][] stringByteKeys16 = this.____stringByteKeys;
            int index16 = 15;
            // "shop_furniture_bulk", 19 bytes, encodes to 20.
            int num31 = num30 + MessagePackBinary.WriteRaw(ref bytes, num30, stringByteKeys16[index16]);
            List<global::Brasatia.Common.Master.ShopFurnitureBulkMaster> shopFurnitureBulk = value.ShopFurnitureBulk;
            IFormatterResolver resolver16 = formatterResolver;
            int num32 = num31 + resolver16.GetFormatterWithVerify<List<global::Brasatia.Common.Master.ShopFurnitureBulkMaster>>().Serialize(ref bytes, num31, shopFurnitureBulk, resolver16);
            byte[][] stringByteKeys17 = this.____stringByteKeys;
            int index17 = 16;
            // "garden_level", 12 bytes, encodes to 13.
            int num33 = num32 + MessagePackBinary.WriteRaw(ref bytes, num32, stringByteKeys17[index17]);
            List<global::Brasatia.Common.Master.GardenLevelMaster> gardenLevel = value.GardenLevel;
            IFormatterResolver resolver17 = formatterResolver;
            int num34 = num33 + resolver17.GetFormatterWithVerify<List<global::Brasatia.Common.Master.GardenLevelMaster>>().Serialize(ref bytes, num33, gardenLevel, resolver17);
            byte[][] stringByteKeys18 = this.____stringByteKeys;
            int index18 = 17;
            // "garden_hotoke_motion", 20 bytes, encodes to 21.
            int num35 = num34 + MessagePackBinary.WriteRaw(ref bytes, num34, stringByteKeys18[index18]);
            List<global::Brasatia.Common.Master.GardenHotokeMotionMaster> gardenHotokeMotion = value.GardenHotokeMotion;
            IFormatterResolver resolver18 = formatterResolver;
            int num36 = num35 + resolver18.GetFormatterWithVerify<List<global::Brasatia.Common.Master.GardenHotokeMotionMaster>>().Serialize(ref bytes, num35, gardenHotokeMotion, resolver18);
            byte[][] stringByteKeys19 = this.____stringByteKeys;
            int index19 = 18;
            // "skill_effect", 12 bytes, encodes to 13.
            int num37 = num36 + MessagePackBinary.WriteRaw(ref bytes, num36, stringByteKeys19[index19]);
            List<global::Brasatia.Common.Master.SkillEffectMaster> skillEffect = value.SkillEffect;
            IFormatterResolver resolver19 = formatterResolver;
            int num38 = num37 + resolver19.GetFormatterWithVerify<List<global::Brasatia.Common.Master.SkillEffectMaster>>().Serialize(ref bytes, num37, skillEffect, resolver19);
            byte[][] stringByteKeys20 = this.____stringByteKeys;
            int index20 = 19;
            // "enemy", 5 bytes, encodes to 6.
            int num39 = num38 + MessagePackBinary.WriteRaw(ref bytes, num38, stringByteKeys20[index20]);
            List<global::Brasatia.Common.Master.EnemyMaster> enemy = value.Enemy;
            IFormatterResolver resolver20 = formatterResolver;
            int num40 = num39 + resolver20.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EnemyMaster>>().Serialize(ref bytes, num39, enemy, resolver20);
            byte[][] stringByteKeys21 = this.____stringByteKeys;
            int index21 = 20;
            // "enemy_album", 11 bytes, encodes to 12.
            int num41 = num40 + MessagePackBinary.WriteRaw(ref bytes, num40, stringByteKeys21[index21]);
            List<global::Brasatia.Common.Master.EnemyAlbumMaster> enemyAlbum = value.EnemyAlbum;
            IFormatterResolver resolver21 = formatterResolver;
            int num42 = num41 + resolver21.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EnemyAlbumMaster>>().Serialize(ref bytes, num41, enemyAlbum, resolver21);
            byte[][] stringByteKeys22 = this.____stringByteKeys;
            int index22 = 21;
            // "player_level", 12 bytes, encodes to 13.
            int num43 = num42 + MessagePackBinary.WriteRaw(ref bytes, num42, stringByteKeys22[index22]);
            List<global::Brasatia.Common.Master.PlayerLevelMaster> playerLevel = value.PlayerLevel;
            IFormatterResolver resolver22 = formatterResolver;
            int num44 = num43 + resolver22.GetFormatterWithVerify<List<global::Brasatia.Common.Master.PlayerLevelMaster>>().Serialize(ref bytes, num43, playerLevel, resolver22);
            byte[][] stringByteKeys23 = this.____stringByteKeys;
            int index23 = 22;
            // "seat", 4 bytes, encodes to 5.
            int num45 = num44 + MessagePackBinary.WriteRaw(ref bytes, num44, stringByteKeys23[index23]);
            List<global::Brasatia.Common.Master.SeatMaster> seat = value.Seat;
            IFormatterResolver resolver23 = formatterResolver;
            int num46 = num45 + resolver23.GetFormatterWithVerify<List<global::Brasatia.Common.Master.SeatMaster>>().Serialize(ref bytes, num45, seat, resolver23);
            byte[][] stringByteKeys24 = this.____stringByteKeys;
            int index24 = 23;
            // "party_icon", 10 bytes, encodes to 11.
            int num47 = num46 + MessagePackBinary.WriteRaw(ref bytes, num46, stringByteKeys24[index24]);
            List<global::Brasatia.Common.Master.PartyIconMaster> partyIcon = value.PartyIcon;
            IFormatterResolver resolver24 = formatterResolver;
            int num48 = num47 + resolver24.GetFormatterWithVerify<List<global::Brasatia.Common.Master.PartyIconMaster>>().Serialize(ref bytes, num47, partyIcon, resolver24);
            byte[][] stringByteKeys25 = this.____stringByteKeys;
            int index25 = 24;
            // "scenery", 7 bytes, encodes to 8.
            int num49 = num48 + MessagePackBinary.WriteRaw(ref bytes, num48, stringByteKeys25[index25]);
            List<global::Brasatia.Common.Master.SceneryMaster> scenery = value.Scenery;
            IFormatterResolver resolver25 = formatterResolver;
            int num50 = num49 + resolver25.GetFormatterWithVerify<List<global::Brasatia.Common.Master.SceneryMaster>>().Serialize(ref bytes, num49, scenery, resolver25);
            byte[][] stringByteKeys26 = this.____stringByteKeys;
            int index26 = 25;
            int num51 = num50 + MessagePackBinary.WriteRaw(ref bytes, num50, stringByteKeys26[index26]);
            // The ShopScenery property holds SceneryShopMaster records and is written under
            // "shop_scenery", 12 bytes encoded to 13.
            List<global::Brasatia.Common.Master.SceneryShopMaster> shopScenery = value.ShopScenery;
            IFormatterResolver resolver26 = formatterResolver;
            int num52 = num51 + resolver26.GetFormatterWithVerify<List<global::Brasatia.Common.Master.SceneryShopMaster>>().Serialize(ref bytes, num51, shopScenery, resolver26);
            byte[][] stringByteKeys27 = this.____stringByteKeys;
            int index27 = 26;
            // "scene", 5 bytes, encodes to 6.
            int num53 = num52 + MessagePackBinary.WriteRaw(ref bytes, num52, stringByteKeys27[index27]);
            List<global::Brasatia.Common.Master.SceneMaster> scene = value.Scene;
            IFormatterResolver resolver27 = formatterResolver;
            int num54 = num53 + resolver27.GetFormatterWithVerify<List<global::Brasatia.Common.Master.SceneMaster>>().Serialize(ref bytes, num53, scene, resolver27);
            byte[][] stringByteKeys28 = this.____stringByteKeys;
            int index28 = 27;
            // "title", 5 bytes, encodes to 6.
            int num55 = num54 + MessagePackBinary.WriteRaw(ref bytes, num54, stringByteKeys28[index28]);
            List<global::Brasatia.Common.Master.TitleMaster> title = value.Title;
            IFormatterResolver resolver28 = formatterResolver;
            int num56 = num55 + resolver28.GetFormatterWithVerify<List<global::Brasatia.Common.Master.TitleMaster>>().Serialize(ref bytes, num55, title, resolver28);
            byte[][] stringByteKeys29 = this.____stringByteKeys;
            int index29 = 28;
            // "first_friend_bonus", 18 bytes, encodes to 19.
            int num57 = num56 + MessagePackBinary.WriteRaw(ref bytes, num56, stringByteKeys29[index29]);
            List<global::Brasatia.Common.Master.FirstFriendBonusMaster> firstFriendBonus = value.FirstFriendBonus;
            IFormatterResolver resolver29 = formatterResolver;
            int num58 = num57 + resolver29.GetFormatterWithVerify<List<global::Brasatia.Common.Master.FirstFriendBonusMaster>>().Serialize(ref bytes, num57, firstFriendBonus, resolver29);
            byte[][] stringByteKeys30 = this.____stringByteKeys;
            int index30 = 29;
            // "login_campaign", 14 bytes, encodes to 15.
            int num59 = num58 + MessagePackBinary.WriteRaw(ref bytes, num58, stringByteKeys30[index30]);
            // The LoginBonusCampaing property, named as it stands, is stored under
            // "login_campaign". Renaming the property does not change the wire key, which comes
            // only from the key tables.
            List<global::Brasatia.Common.Master.LoginBonusCampaignMaster> loginBonusCampaing = value.LoginBonusCampaing;
            IFormatterResolver resolver30 = formatterResolver;
            int num60 = num59 + resolver30.GetFormatterWithVerify<List<global::Brasatia.Common.Master.LoginBonusCampaignMaster>>().Serialize(ref bytes, num59, loginBonusCampaing, resolver30);
            byte[][] stringByteKeys31 = this.____stringByteKeys;
            int index31 = 30;
            // "login_bonus", 11 bytes, encodes to 12.
            int num61 = num60 + MessagePackBinary.WriteRaw(ref bytes, num60, stringByteKeys31[index31]);
            List<global::Brasatia.Common.Master.LoginBonusMaster> loginBonus = value.LoginBonus;
            IFormatterResolver resolver31 = formatterResolver;
            int num62 = num61 + resolver31.GetFormatterWithVerify<List<global::Brasatia.Common.Master.LoginBonusMaster>>().Serialize(ref bytes, num61, loginBonus, resolver31);
            byte[][] stringByteKeys32 = this.____stringByteKeys;
            int index32 = 31;
            // "news_banner", 11 bytes, encodes to 12.
            int num63 = num62 + MessagePackBinary.WriteRaw(ref bytes, num62, stringByteKeys32[index32]);
            // The News property travels under the key "news_banner". Deserialize puts that key
            // back into News through case 31.
            List<global::Brasatia.Common.Master.NewsMaster> news = value.News;
            IFormatterResolver resolver32 = formatterResolver;
            int num64 = num63 + resolver32.GetFormatterWithVerify<List<global::Brasatia.Common.Master.NewsMaster>>().Serialize(ref bytes, num63, news, resolver32);
            byte[][] stringByteKeys33 = this.____stringByteKeys;
            int index33 = 32;
            // "mission", 7 bytes, encodes to 8.
            int num65 = num64 + MessagePackBinary.WriteRaw(ref bytes, num64, stringByteKeys33[index33]);
            List<global::Brasatia.Common.Master.MissionMaster> mission = value.Mission;
            IFormatterResolver resolver33 = formatterResolver;
            int num66 = num65 + resolver33.GetFormatterWithVerify<List<global::Brasatia.Common.Master.MissionMaster>>().Serialize(ref bytes, num65, mission, resolver33);
            byte[][] stringByteKeys34 = this.____stringByteKeys;
            int index34 = 33;
            // "mission_reward", 14 bytes, encodes to 15.
            int num67 = num66 + MessagePackBinary.WriteRaw(ref bytes, num66, stringByteKeys34[index34]);
            List<global::Brasatia.Common.Master.MissionRewardMaster> missionReward = value.MissionReward;
            IFormatterResolver resolver34 = formatterResolver;
            int num68 = num67 + resolver34.GetFormatterWithVerify<List<global::Brasatia.Common.Master.MissionRewardMaster>>().Serialize(ref bytes, num67, missionReward, resolver34);
            byte[][] stringByteKeys35 = this.____stringByteKeys;
            int index35 = 34;
            // "currency", 8 bytes, encodes to 9.
            int num69 = num68 + MessagePackBinary.WriteRaw(ref bytes, num68, stringByteKeys35[index35]);
            List<global::Brasatia.Common.Master.CurrencyMaster> currency = value.Currency;
            IFormatterResolver resolver35 = formatterResolver;
            int num70 = num69 + resolver35.GetFormatterWithVerify<List<global::Brasatia.Common.Master.CurrencyMaster>>().Serialize(ref bytes, num69, currency, resolver35);
            byte[][] stringByteKeys36 = this.____stringByteKeys;
            int index36 = 35;
            // "equip_rarity", 12 bytes, encodes to 13.
            int num71 = num70 + MessagePackBinary.WriteRaw(ref bytes, num70, stringByteKeys36[index36]);
            List<global::Brasatia.Common.Master.EquipRarityMaster> equipRarity = value.EquipRarity;
            IFormatterResolver resolver36 = formatterResolver;
            int num72 = num71 + resolver36.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EquipRarityMaster>>().Serialize(ref bytes, num71, equipRarity, resolver36);
            byte[][] stringByteKeys37 = this.____stringByteKeys;
            int index37 = 36;
            // "shop_common", 11 bytes, encodes to 12.
            int num73 = num72 + MessagePackBinary.WriteRaw(ref bytes, num72, stringByteKeys37[index37]);
            List<global::Brasatia.Common.Master.ShopCommonMaster> shopCommon = value.ShopCommon;
            IFormatterResolver resolver37 = formatterResolver;
            int num74 = num73 + resolver37.GetFormatterWithVerify<List<global::Brasatia.Common.Master.ShopCommonMaster>>().Serialize(ref bytes, num73, shopCommon, resolver37);
            byte[][] stringByteKeys38 = this.____stringByteKeys;
            int index38 = 37;
            // "shop_exchange", 13 bytes, encodes to 14.
            int num75 = num74 + MessagePackBinary.WriteRaw(ref bytes, num74, stringByteKeys38[index38]);
            List<global::Brasatia.Common.Master.ShopExchangeMaster> shopExchange = value.ShopExchange;
            IFormatterResolver resolver38 = formatterResolver;
            int num76 = num75 + resolver38.GetFormatterWithVerify<List<global::Brasatia.Common.Master.ShopExchangeMaster>>().Serialize(ref bytes, num75, shopExchange, resolver38);
            byte[][] stringByteKeys39 = this.____stringByteKeys;
            int index39 = 38;
            // "payment_product", 15 bytes, encodes to 16.
            int num77 = num76 + MessagePackBinary.WriteRaw(ref bytes, num76, stringByteKeys39[index39]);
            List<global::Brasatia.Common.Master.PaymentProductMaster> paymentProduct = value.PaymentProduct;
            IFormatterResolver resolver39 = formatterResolver;
            int num78 = num77 + resolver39.GetFormatterWithVerify<List<global::Brasatia.Common.Master.PaymentProductMaster>>().Serialize(ref bytes, num77, paymentProduct, resolver39);
            byte[][] stringByteKeys40 = this.____stringByteKeys;
            int index40 = 39;
            // "payment_item", 12 bytes, encodes to 13.
            int num79 = num78 + MessagePackBinary.WriteRaw(ref bytes, num78, stringByteKeys40[index40]);
            List<global::Brasatia.Common.Master.PaymentItemMaster> paymentItem = value.PaymentItem;
            IFormatterResolver resolver40 = formatterResolver;
            int num80 = num79 + resolver40.GetFormatterWithVerify<List<global::Brasatia.Common.Master.PaymentItemMaster>>().Serialize(ref bytes, num79, paymentItem, resolver40);
            byte[][] stringByteKeys41 = this.____stringByteKeys;
            int index41 = 40;
            // "leader_skill", 12 bytes, encodes to 13.
            int num81 = num80 + MessagePackBinary.WriteRaw(ref bytes, num80, stringByteKeys41[index41]);
            List<global::Brasatia.Common.Master.LeaderSkillMaster> leaderSkill = value.LeaderSkill;
            IFormatterResolver resolver41 = formatterResolver;
            int num82 = num81 + resolver41.GetFormatterWithVerify<List<global::Brasatia.Common.Master.LeaderSkillMaster>>().Serialize(ref bytes, num81, leaderSkill, resolver41);
            byte[][] stringByteKeys42 = this.____stringByteKeys;
            int index42 = 41;
            // "quest_mission", 13 bytes, encodes to 14.
            int num83 = num82 + MessagePackBinary.WriteRaw(ref bytes, num82, stringByteKeys42[index42]);
            List<global::Brasatia.Common.Master.QuestMissionMaster> questMission = value.QuestMission;
            IFormatterResolver resolver42 = formatterResolver;
            int num84 = num83 + resolver42.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestMissionMaster>>().Serialize(ref bytes, num83, questMission, resolver42);
            byte[][] stringByteKeys43 = this.____stringByteKeys;
            int index43 = 42;
            // "special_combination", 19 bytes, encodes to 20.
            int num85 = num84 + MessagePackBinary.WriteRaw(ref bytes, num84, stringByteKeys43[index43]);
            List<global::Brasatia.Common.Master.SpecialCombinationMaster> specialCombination = value.SpecialCombination;
            IFormatterResolver resolver43 = formatterResolver;
            int num86 = num85 + resolver43.GetFormatterWithVerify<List<global::Brasatia.Common.Master.SpecialCombinationMaster>>().Serialize(ref bytes, num85, specialCombination, resolver43);
            byte[][] stringByteKeys44 = this.____stringByteKeys;
            int index44 = 43;
            // "gacha", 5 bytes, encodes to 6.
            int num87 = num86 + MessagePackBinary.WriteRaw(ref bytes, num86, stringByteKeys44[index44]);
            List<global::Brasatia.Common.Master.GachaMaster> gacha = value.Gacha;
            IFormatterResolver resolver44 = formatterResolver;
            int num88 = num87 + resolver44.GetFormatterWithVerify<List<global::Brasatia.Common.Master.GachaMaster>>().Serialize(ref bytes, num87, gacha, resolver44);
            byte[][] stringByteKeys45 = this.____stringByteKeys;
            int index45 = 44;
            // "gacha_payment", 13 bytes, encodes to 14.
            int num89 = num88 + MessagePackBinary.WriteRaw(ref bytes, num88, stringByteKeys45[index45]);
            List<global::Brasatia.Common.Master.GachaPaymentMaster> gachaPayment = value.GachaPayment;
            IFormatterResolver resolver45 = formatterResolver;
            int num90 = num89 + resolver45.GetFormatterWithVerify<List<global::Brasatia.Common.Master.GachaPaymentMaster>>().Serialize(ref bytes, num89, gachaPayment, resolver45);
            byte[][] stringByteKeys46 = this.____stringByteKeys;
            int index46 = 45;
            // "serif", 5 bytes, encodes to 6.
            int num91 = num90 + MessagePackBinary.WriteRaw(ref bytes, num90, stringByteKeys46[index46]);
            List<global::Brasatia.Common.Master.SerifMaster> serif = value.Serif;
            IFormatterResolver resolver46 = formatterResolver;
            int num92 = num91 + resolver46.GetFormatterWithVerify<List<global::Brasatia.Common.Master.SerifMaster>>().Serialize(ref bytes, num91, serif, resolver46);
            byte[][] stringByteKeys47 = this.____stringByteKeys;
            int index47 = 46;
            // "home_serif_reaction", 19 bytes, encodes to 20.
            int num93 = num92 + MessagePackBinary.WriteRaw(ref bytes, num92, stringByteKeys47[index47]);
            // The SerifReaction property is written under "home_serif_reaction", so the key and
            // property names differ here as well.
            List<global::Brasatia.Common.Master.SerifReactionMaster> serifReaction = value.SerifReaction;
            IFormatterResolver resolver47 = formatterResolver;
            int num94 = num93 + resolver47.GetFormatterWithVerify<List<global::Brasatia.Common.Master.SerifReactionMaster>>().Serialize(ref bytes, num93, serifReaction, resolver47);
            byte[][] stringByteKeys48 = this.____stringByteKeys;
            int index48 = 47;
            // "still", 5 bytes, encodes to 6.
            int num95 = num94 + MessagePackBinary.WriteRaw(ref bytes, num94, stringByteKeys48[index48]);
            List<global::Brasatia.Common.Master.StillMaster> still = value.Still;
            IFormatterResolver resolver48 = formatterResolver;
            int num96 = num95 + resolver48.GetFormatterWithVerify<List<global::Brasatia.Common.Master.StillMaster>>().Serialize(ref bytes, num95, still, resolver48);
            byte[][] stringByteKeys49 = this.____stringByteKeys;
            int index49 = 48;
            // "special_conversation", 20 bytes, encodes to 21.
            int num97 = num96 + MessagePackBinary.WriteRaw(ref bytes, num96, stringByteKeys49[index49]);
            List<global::Brasatia.Common.Master.SpecialConversationMaster> specialConversation = value.SpecialConversation;
            IFormatterResolver resolver49 = formatterResolver;
            int num98 = num97 + resolver49.GetFormatterWithVerify<List<global::Brasatia.Common.Master.SpecialConversationMaster>>().Serialize(ref bytes, num97, specialConversation, resolver49);
            byte[][] stringByteKeys50 = this.____stringByteKeys;
            int index50 = 49;
            // "event", 5 bytes, encodes to 6.
            int num99 = num98 + MessagePackBinary.WriteRaw(ref bytes, num98, stringByteKeys50[index50]);
            // The local is prefixed with @ because event is a C# keyword. The property read is
            // Event.
            List<global::Brasatia.Common.Master.EventMaster> @event = value.Event;
            IFormatterResolver resolver50 = formatterResolver;
            int num100 = num99 + resolver50.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EventMaster>>().Serialize(ref bytes, num99, @event, resolver50);
            byte[][] stringByteKeys51 = this.____stringByteKeys;
            int index51 = 50;
            // "event_quest", 11 bytes, encodes to 12.
            int num101 = num100 + MessagePackBinary.WriteRaw(ref bytes, num100, stringByteKeys51[index51]);
            // The EventQuest property reuses the List<QuestMaster> formatter already used for
            // "quest". Only the preceding key separates the two lists in the output.
            List<global::Brasatia.Common.Master.QuestMaster> eventQuest = value.EventQuest;
            IFormatterResolver resolver51 = formatterResolver;
            int num102 = num101 + resolver51.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestMaster>>().Serialize(ref bytes, num101, eventQuest, resolver51);
            byte[][] stringByteKeys52 = this.____stringByteKeys;
            int index52 = 51;
            // "event_quest_clear_reward" is the longest key at 24 bytes and encodes to 25. That is
            // still within the single-byte fixstr header.
            int num103 = num102 + MessagePackBinary.WriteRaw(ref bytes, num102, stringByteKeys52[index52]);
            List<global::Brasatia.Common.Master.EventQuestClearRewardMaster> eventQuestClearReward = value.EventQuestClearReward;
            IFormatterResolver resolver52 = formatterResolver;
            int num104 = num103 + resolver52.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EventQuestClearRewardMaster>>().Serialize(ref bytes, num103, eventQuestClearReward, resolver52);
            byte[][] stringByteKeys53 = this.____stringByteKeys;
            int index53 = 52;
            // "event_point", 11 bytes, encodes to 12.
            int num105 = num104 + MessagePackBinary.WriteRaw(ref bytes, num104, stringByteKeys53[index53]);
            List<global::Brasatia.Common.Master.EventPointMaster> eventPoint = value.EventPoint;
            IFormatterResolver resolver53 = formatterResolver;
            int num106 = num105 + resolver53.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EventPointMaster>>().Serialize(ref bytes, num105, eventPoint, resolver53);
            byte[][] stringByteKeys54 = this.____stringByteKeys;
            int index54 = 53;
            // "event_point_reward", 18 bytes, encodes to 19.
            int num107 = num106 + MessagePackBinary.WriteRaw(ref bytes, num106, stringByteKeys54[index54]);
            List<global::Brasatia.Common.Master.EventPointRewardMaster> eventPointReward = value.EventPointReward;
            IFormatterResolver resolver54 = formatterResolver;
            int num108 = num107 + resolver54.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EventPointRewardMaster>>().Serialize(ref bytes, num107, eventPointReward, resolver54);
            byte[][] stringByteKeys55 = this.____stringByteKeys;
            int index55 = 54;
            // "hotoke_rarity", 13 bytes, encodes to 14.
            int num109 = num108 + MessagePackBinary.WriteRaw(ref bytes, num108, stringByteKeys55[index55]);
            List<global::Brasatia.Common.Master.HotokeRarityMaster> hotokeRarity = value.HotokeRarity;
            IFormatterResolver resolver55 = formatterResolver;
            int num110 = num109 + resolver55.GetFormatterWithVerify<List<global::Brasatia.Common.Master.HotokeRarityMaster>>().Serialize(ref bytes, num109, hotokeRarity, resolver55);
            byte[][] stringByteKeys56 = this.____stringByteKeys;
            int index56 = 55;
            // "quest_guest", 11 bytes, encodes to 12.
            int num111 = num110 + MessagePackBinary.WriteRaw(ref bytes, num110, stringByteKeys56[index56]);
            List<global::Brasatia.Common.Master.QuestGuestMaster> questGuest = value.QuestGuest;
            IFormatterResolver resolver56 = formatterResolver;
            int num112 = num111 + resolver56.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestGuestMaster>>().Serialize(ref bytes, num111, questGuest, resolver56);
            byte[][] stringByteKeys57 = this.____stringByteKeys;
            int index57 = 56;
            // "quest_route", 11 bytes, encodes to 12.
            int num113 = num112 + MessagePackBinary.WriteRaw(ref bytes, num112, stringByteKeys57[index57]);
            // List<QuestRouteMaster> is written three times in this method, under "quest_route",
            // "event_quest_route" and "hotoke_quest_route".
            List<global::Brasatia.Common.Master.QuestRouteMaster> questRoute = value.QuestRoute;
            IFormatterResolver resolver57 = formatterResolver;
            int num114 = num113 + resolver57.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestRouteMaster>>().Serialize(ref bytes, num113, questRoute, resolver57);
            byte[][] stringByteKeys58 = this.____stringByteKeys;
            int index58 = 57;
            // "quest_square", 12 bytes, encodes to 13.
            int num115 = num114 + MessagePackBinary.WriteRaw(ref bytes, num114, stringByteKeys58[index58]);
            // List<QuestSquareMaster> likewise appears under "quest_square", "event_quest_square"
            // and "hotoke_quest_square".
            List<global::Brasatia.Common.Master.QuestSquareMaster> questSquare = value.QuestSquare;
            IFormatterResolver resolver58 = formatterResolver;
            int num116 = num115 + resolver58.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestSquareMaster>>().Serialize(ref bytes, num115, questSquare, resolver58);
            byte[][] stringByteKeys59 = this.____stringByteKeys;
            int index59 = 58;
            // "organize_special_voice", 22 bytes, encodes to 23.
            int num117 = num116 + MessagePackBinary.WriteRaw(ref bytes, num116, stringByteKeys59[index59]);
            List<global::Brasatia.Common.Master.OrganizeSpecialVoiceMaster> organizeSpecialVoice = value.OrganizeSpecialVoice;
            IFormatterResolver resolver59 = formatterResolver;
            int num118 = num117 + resolver59.GetFormatterWithVerify<List<global::Brasatia.Common.Master.OrganizeSpecialVoiceMaster>>().Serialize(ref bytes, num117, organizeSpecialVoice, resolver59);
            byte[][] stringByteKeys60 = this.____stringByteKeys;
            int index60 = 59;
            // "equip_special_voice", 19 bytes, encodes to 20.
            int num119 = num118 + MessagePackBinary.WriteRaw(ref bytes, num118, stringByteKeys60[index60]);
            List<global::Brasatia.Common.Master.EquipSpecialVoiceMaster> equipSpecialVoice = value.EquipSpecialVoice;
            IFormatterResolver resolver60 = formatterResolver;
            int num120 = num119 + resolver60.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EquipSpecialVoiceMaster>>().Serialize(ref bytes, num119, equipSpecialVoice, resolver60);
            byte[][] stringByteKeys61 = this.____stringByteKeys;
            int index61 = 60;
            // "event_quest_route", 17 bytes, encodes to 18.
            int num121 = num120 + MessagePackBinary.WriteRaw(ref bytes, num120, stringByteKeys61[index61]);
            List<global::Brasatia.Common.Master.QuestRouteMaster> eventQuestRoute = value.EventQuestRoute;
            IFormatterResolver resolver61 = formatterResolver;
            int num122 = num121 + resolver61.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestRouteMaster>>().Serialize(ref bytes, num121, eventQuestRoute, resolver61);
            byte[][] stringByteKeys62 = this.____stringByteKeys;
            int index62 = 61;
            // "event_quest_square", 18 bytes, encodes to 19.
            int num123 = num122 + MessagePackBinary.WriteRaw(ref bytes, num122, stringByteKeys62[index62]);
            List<global::Brasatia.Common.Master.QuestSquareMaster> eventQuestSquare = value.EventQuestSquare;
            IFormatterResolver resolver62 = formatterResolver;
            int num124 = num123 + resolver62.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestSquareMaster>>().Serialize(ref bytes, num123, eventQuestSquare, resolver62);
            byte[][] stringByteKeys63 = this.____stringByteKeys;
            int index63 = 62;
            // "enemy_drop", 10 bytes, encodes to 11.
            int num125 = num124 + MessagePackBinary.WriteRaw(ref bytes, num124, stringByteKeys63[index63]);
            List<global::Brasatia.Common.Master.EnemyDropMaster> enemyDrop = value.EnemyDrop;
            IFormatterResolver resolver63 = formatterResolver;
            int num126 = num125 + resolver63.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EnemyDropMaster>>().Serialize(ref bytes, num125, enemyDrop, resolver63);
            byte[][] stringByteKeys64 = this.____stringByteKeys;
            int index64 = 63;
            // "quest_reward", 12 bytes, encodes to 13.
            int num127 = num126 + MessagePackBinary.WriteRaw(ref bytes, num126, stringByteKeys64[index64]);
            List<global::Brasatia.Common.Master.QuestRewardMaster> questReward = value.QuestReward;
            IFormatterResolver resolver64 = formatterResolver;
            int num128 = num127 + resolver64.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestRewardMaster>>().Serialize(ref bytes, num127, questReward, resolver64);
            byte[][] stringByteKeys65 = this.____stringByteKeys;
            int index65 = 64;
            // "quest_square_reward", 19 bytes, encodes to 20.
            int num129 = num128 + MessagePackBinary.WriteRaw(ref bytes, num128, stringByteKeys65[index65]);
            List<global::Brasatia.Common.Master.QuestSquareRewardMaster> questSquareReward = value.QuestSquareReward;
            IFormatterResolver resolver65 = formatterResolver;
            int num130 = num129 + resolver65.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestSquareRewardMaster>>().Serialize(ref bytes, num129, questSquareReward, resolver65);
            byte[][] stringByteKeys66 = this.____stringByteKeys;
            int index66 = 65;
            // "hotoke_quest", 12 bytes, encodes to 13.
            int num131 = num130 + MessagePackBinary.WriteRaw(ref bytes, num130, stringByteKeys66[index66]);
            // This is the third list of QuestMaster records, after Quest and EventQuest.
            List<global::Brasatia.Common.Master.QuestMaster> hotokeQuest = value.HotokeQuest;
            IFormatterResolver resolver66 = formatterResolver;
            int num132 = num131 + resolver66.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestMaster>>().Serialize(ref bytes, num131, hotokeQuest, resolver66);
            byte[][] stringByteKeys67 = this.____stringByteKeys;
            int index67 = 66;
            // "hotoke_quest_mission", 20 bytes, encodes to 21.
            int num133 = num132 + MessagePackBinary.WriteRaw(ref bytes, num132, stringByteKeys67[index67]);
            List<global::Brasatia.Common.Master.HotokeQuestMissionMaster> hotokeQuestMission = value.HotokeQuestMission;
            IFormatterResolver resolver67 = formatterResolver;
            int num134 = num133 + resolver67.GetFormatterWithVerify<List<global::Brasatia.Common.Master.HotokeQuestMissionMaster>>().Serialize(ref bytes, num133, hotokeQuestMission, resolver67);
            byte[][] stringByteKeys68 = this.____stringByteKeys;
            int index68 = 67;
            // "hotoke_quest_route", 18 bytes, encodes to 19.
            int num135 = num134 + MessagePackBinary.WriteRaw(ref bytes, num134, stringByteKeys68[index68]);
            List<global::Brasatia.Common.Master.QuestRouteMaster> hotokeQuestRoute = value.HotokeQuestRoute;
            IFormatterResolver resolver68 = formatterResolver;
            int num136 = num135 + resolver68.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestRouteMaster>>().Serialize(ref bytes, num135, hotokeQuestRoute, resolver68);
            byte[][] stringByteKeys69 = this.____stringByteKeys;
            int index69 = 68;
            // "hotoke_focus", 12 bytes, encodes to 13.
            int num137 = num136 + MessagePackBinary.WriteRaw(ref bytes, num136, stringByteKeys69[index69]);
            List<global::Brasatia.Common.Master.HotokeFocusMaster> hotokeFocus = value.HotokeFocus;
            IFormatterResolver resolver69 = formatterResolver;
            int num138 = num137 + resolver69.GetFormatterWithVerify<List<global::Brasatia.Common.Master.HotokeFocusMaster>>().Serialize(ref bytes, num137, hotokeFocus, resolver69);
            byte[][] stringByteKeys70 = this.____stringByteKeys;
            int index70 = 69;
            // "hotoke_quest_square", 19 bytes, encodes to 20.
            int num139 = num138 + MessagePackBinary.WriteRaw(ref bytes, num138, stringByteKeys70[index70]);
            List<global::Brasatia.Common.Master.QuestSquareMaster> hotokeQuestSquare = value.HotokeQuestSquare;
            IFormatterResolver resolver70 = formatterResolver;
            int num140 = num139 + resolver70.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestSquareMaster>>().Serialize(ref bytes, num139, hotokeQuestSquare, resolver70);
            byte[][] stringByteKeys71 = this.____stringByteKeys;
            int index71 = 70;
            // Ordinal 70, the last key, "event_limited_effect", 20 bytes encoded to 21. With this
            // pair the 71 entries promised by the header are complete.
            int num141 = num140 + MessagePackBinary.WriteRaw(ref bytes, num140, stringByteKeys71[index71]);
            List<global::Brasatia.Common.Master.EventLimitedEffectMaster> eventLimitedEffect = value.EventLimitedEffect;
            IFormatterResolver resolver71 = formatterResolver;
            int num142 = num141 + resolver71.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EventLimitedEffectMaster>>().Serialize(ref bytes, num141, eventLimitedEffect, resolver71);
            // num142 is where the last list ended, so subtracting the saved start gives the byte
            // count this call added. Callers advance their own offset by this value.
            return num142 - num;
        }
        
        /// <summary>
        /// Rebuilds a MasterData from the map at offset, accepting entries in any order. readSize
        /// is set to the total bytes consumed from offset so the caller can step past the whole
        /// map. Keys not in ____keyMapping are skipped, and lists whose keys never appear stay
        /// null.
        /// </summary>
        public global::Brasatia.MasterData Deserialize(byte[] bytes, int offset, IFormatterResolver formatterResolver, out int readSize)
        {
            // A nil marker in place of the map means the stored object was null. It is checked
            // before ReadMapHeader, which expects a map.
            if (MessagePackBinary.IsNil(bytes, offset))
            {
                // Nil is a single byte, so exactly one byte is reported consumed.
                readSize = 1;
                return null;
            }
            // Saves where the map began so the final readSize covers the header and every entry.
            int num1 = offset;
            // The entry count comes from the stream, not from the 71 Serialize writes, so shorter
            // or longer maps are read entry by entry. readSize becomes the header length: 1 for a
            // fixmap, 3 for a map16 such as the one Serialize writes.
            int num2 = MessagePackBinary.ReadMapHeader(bytes, offset, out readSize);
            // num3 is the read cursor. It only moves forward, by each key's length and then each
            // value's length.
            int num3 = offset + readSize;
            // Every list starts null. A key missing from the stream leaves its local null, and
            // that null is what the matching property receives. This also holds for a map with
            // zero entries.
            List<global::Brasatia.Common.Master.HotokeMaster> hotoke = null;
            List<global::Brasatia.Common.Master.MandalaBoardMaster> mandalaBoard = null;
            List<global::Brasatia.Common.Master.MandalaSquareMaster> mandalaSquare = null;
            List<global::Brasatia.Common.Master.QuestMaster> quest = null;
            List<global::Brasatia.Common.Master.AreaMaster> questArea = null;
            List<global::Brasatia.Common.Master.SkillMaster> skill = null;
            List<global::Brasatia.Common.Master.EquipMaster> equip = null;
            List<global::Brasatia.Common.Master.ExchangeFromMaster> exchangeFrom = null;
            List<global::Brasatia.Common.Master.ExchangeMaster> exchange = null;
            List<global::Brasatia.Common.Master.ExchangeToMaster> exchangeTo = null;
            List<global::Brasatia.Common.Master.BillMaster> bill = null;
            List<global::Brasatia.Common.Master.ConsumableMaster> consumable = null;
            List<global::Brasatia.Common.Master.HotokeLevelMaster> hotokeLevel = null;
            List<global::Brasatia.Common.Master.FurnitureMaster> furniture = null;
            List<global::Brasatia.Common.Master.ShopFurnitureMaster> shopFurniture = null;
            List<global::Brasatia.Common.Master.ShopFurnitureBulkMaster> shopFurnitureBulk = null;
            List<global::Brasatia.Common.Master.GardenLevelMaster> gardenLevel = null;
            List<global::Brasatia.Common.Master.GardenHotokeMotionMaster> gardenHotokeMotion = null;
            List<global::Brasatia.Common.Master.SkillEffectMaster> skillEffect = null;
            List<global::Brasatia.Common.Master.EnemyMaster> enemy = null;
            List<global::Brasatia.Common.Master.EnemyAlbumMaster> enemyAlbum = null;
            List<global::Brasatia.Common.Master.PlayerLevelMaster> playerLevel = null;
            List<global::Brasatia.Common.Master.SeatMaster> seat = null;
            List<global::Brasatia.Common.Master.PartyIconMaster> partyIcon = null;
            List<global::Brasatia.Common.Master.SceneryMaster> scenery = null;
            List<global::Brasatia.Common.Master.SceneryShopMaster> shopScenery = null;
            List<global::Brasatia.Common.Master.SceneMaster> scene = null;
            List<global::Brasatia.Common.Master.TitleMaster> title = null;
            List<global::Brasatia.Common.Master.FirstFriendBonusMaster> firstFriendBonus = null;
            // The local keeps the property's spelling. It is filled from the "login_campaign" key.
            List<global::Brasatia.Common.Master.LoginBonusCampaignMaster> loginBonusCampaing = null;
            List<global::Brasatia.Common.Master.LoginBonusMaster> loginBonus = null;
            List<global::Brasatia.Common.Master.NewsMaster> news = null;
            List<global::Brasatia.Common.Master.MissionMaster> mission = null;
            List<global::Brasatia.Common.Master.MissionRewardMaster> missionReward = null;
            List<global::Brasatia.Common.Master.CurrencyMaster> currency = null;
            List<global::Brasatia.Common.Master.EquipRarityMaster> equipRarity = null;
            List<global::Brasatia.Common.Master.ShopCommonMaster> shopCommon = null;
            List<global::Brasatia.Common.Master.ShopExchangeMaster> shopExchange = null;
            List<global::Brasatia.Common.Master.PaymentProductMaster> paymentProduct = null;
            List<global::Brasatia.Common.Master.PaymentItemMaster> paymentItem = null;
            List<global::Brasatia.Common.Master.LeaderSkillMaster> leaderSkill = null;
            List<global::Brasatia.Common.Master.QuestMissionMaster> questMission = null;
            List<global::Brasatia.Common.Master.SpecialCombinationMaster> specialCombination = null;
            List<global::Brasatia.Common.Master.GachaMaster> gacha = null;
            List<global::Brasatia.Common.Master.GachaPaymentMaster> gachaPayment = null;
            List<global::Brasatia.Common.Master.SerifMaster> serif = null;
            List<global::Brasatia.Common.Master.SerifReactionMaster> serifReaction = null;
            List<global::Brasatia.Common.Master.StillMaster> still = null;
            List<global::Brasatia.Common.Master.SpecialConversationMaster> specialConversation = null;
            // Declared with @ because event is a reserved word in C#.
            List<global::Brasatia.Common.Master.EventMaster> @event = null;
            // eventQuest, quest and hotokeQuest share an element type, but each is filled only by
            // its own case, so the three lists never mix.
            List<global::Brasatia.Common.Master.QuestMaster> eventQuest = null;
            List<global::Brasatia.Common.Master.EventQuestClearRewardMaster> eventQuestClearReward = null;
            List<global::Brasatia.Common.Master.EventPointMaster> eventPoint = null;
            List<global::Brasatia.Common.Master.EventPointRewardMaster> eventPointReward = null;
            List<global::Brasatia.Common.Master.HotokeRarityMaster> hotokeRarity = null;
            List<global::Brasatia.Common.Master.QuestGuestMaster> questGuest = null;
            List<global::Brasatia.Common.Master.QuestRouteMaster> questRoute = null;
            List<global::Brasatia.Common.Master.QuestSquareMaster> questSquare = null;
            List<global::Brasatia.Common.Master.OrganizeSpecialVoiceMaster> organizeSpecialVoice = null;
            List<global::Brasatia.Common.Master.EquipSpecialVoiceMaster> equipSpecialVoice = null;
            List<global::Brasatia.Common.Master.QuestRouteMaster> eventQuestRoute = null;
            List<global::Brasatia.Common.Master.QuestSquareMaster> eventQuestSquare = null;
            List<global::Brasatia.Common.Master.EnemyDropMaster> enemyDrop = null;
            List<global::Brasatia.Common.Master.QuestRewardMaster> questReward = null;
            List<global::Brasatia.Common.Master.QuestSquareRewardMaster> questSquareReward = null;
            List<global::Brasatia.Common.Master.QuestMaster> hotokeQuest = null;
            List<global::Brasatia.Common.Master.HotokeQuestMissionMaster> hotokeQuestMission = null;
            List<global::Brasatia.Common.Master.QuestRouteMaster> hotokeQuestRoute = null;
            List<global::Brasatia.Common.Master.HotokeFocusMaster> hotokeFocus = null;
            List<global::Brasatia.Common.Master.QuestSquareMaster> hotokeQuestSquare = null;
            List<global::Brasatia.Common.Master.EventLimitedEffectMaster> eventLimitedEffect = null;
            // Runs once per map entry as counted by the header. Each pass consumes one key and one
            // value, leaving num3 at the next key.
            for (int index1 = 0; index1 < num2; ++index1)
            {
              // Reads the key as a view over the input bytes rather than decoding it to a string,
              // which is the form TryGetValueSafe matches against. readSize is set to the key's
              // encoded length, for example 7 for "hotoke".
              ArraySegment<byte> arraySegment = MessagePackBinary.ReadStringSegment(bytes, num3, out readSize);
              // Moves the cursor from the key to the start of its value.
              num3 += readSize;
              // Receives the ordinal of a recognised key. It is only read after a successful
              // lookup.
              int num4;
              // A key not in the table, such as one added by a newer writer, goes to the skip
              // branch instead of failing the whole read.
              if (!this.____keyMapping.TryGetValueSafe(arraySegment, out num4))
              {
                // ReadNextBlock returns the byte length of the entire next value, nested arrays
                // and maps included, so an unknown entry is stepped over whole. Putting the length
                // in readSize lets the shared advance after the branch move past it.
                readSize = MessagePackBinary.ReadNextBlock(bytes, num3);
              }
              else
              {
                // Each case deserializes one list at num3 with the resolver's formatter, and that
                // call sets readSize to the bytes it read. If a key appears twice, the later value
                // overwrites the earlier one.
                switch (num4)
                {
                  // Ordinal 0, "hotoke", which Serialize writes first. Order is irrelevant here,
                  // though; the case is chosen purely by the matched key.
                  case 0:
                    hotoke = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.HotokeMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 1:
                    mandalaBoard = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.MandalaBoardMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 2:
                    mandalaSquare = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.MandalaSquareMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  // Case 3 uses the same List<QuestMaster> formatter as cases 50 and 65. The
                  // ordinal alone decides which local receives the result.
                  case 3:
                    quest = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  // Ordinal 4 is "quest_area", stored in questArea as AreaMaster records.
                  case 4:
                    questArea = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.AreaMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 5:
                    skill = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.SkillMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 6:
                    equip = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EquipMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 7:
                    exchangeFrom = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.ExchangeFromMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 8:
                    exchange = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.ExchangeMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 9:
                    exchangeTo = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.ExchangeToMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 10:
                    bill = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.BillMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 11:
                    consumable = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.ConsumableMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 12:
                    hotokeLevel = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.HotokeLevelMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 13:
                    furniture = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.FurnitureMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 14:
                    shopFurniture = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.ShopFurnitureMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 15:
                    shopFurnitureBulk = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.ShopFurnitureBulkMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 16:
                    gardenLevel = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.GardenLevelMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 17:
                    gardenHotokeMotion = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.GardenHotokeMotionMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 18:
                    skillEffect = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.SkillEffectMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 19:
                    enemy = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EnemyMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 20:
                    enemyAlbum = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EnemyAlbumMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 21:
                    playerLevel = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.PlayerLevelMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 22:
                    seat = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.SeatMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 23:
                    partyIcon = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.PartyIconMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 24:
                    scenery = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.SceneryMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  // Ordinal 25, "shop_scenery", whose elements are SceneryShopMaster.
                  case 25:
                    shopScenery = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.SceneryShopMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 26:
                    scene = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.SceneMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 27:
                    title = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.TitleMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 28:
                    firstFriendBonus = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.FirstFriendBonusMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  // Ordinal 29 is the "login_campaign" key, filling the local named
                  // loginBonusCampaing.
                  case 29:
                    loginBonusCampaing = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.LoginBonusCampaignMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 30:
                    loginBonus = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.LoginBonusMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  // Ordinal 31 is "news_banner", which lands in news.
                  case 31:
                    news = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.NewsMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 32:
                    mission = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.MissionMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 33:
                    missionReward = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.MissionRewardMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 34:
                    currency = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.CurrencyMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 35:
                    equipRarity = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EquipRarityMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 36:
                    shopCommon = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.ShopCommonMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 37:
                    shopExchange = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.ShopExchangeMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 38:
                    paymentProduct = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.PaymentProductMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 39:
                    paymentItem = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.PaymentItemMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 40:
                    leaderSkill = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.LeaderSkillMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 41:
                    questMission = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestMissionMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 42:
                    specialCombination = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.SpecialCombinationMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 43:
                    gacha = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.GachaMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 44:
                    gachaPayment = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.GachaPaymentMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 45:
                    serif = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.SerifMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  // Ordinal 46 is "home_serif_reaction", which fills serifReaction.
                  case 46:
                    serifReaction = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.SerifReactionMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 47:
                    still = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.StillMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 48:
                    specialConversation = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.SpecialConversationMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 49:
                    @event = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EventMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  // Ordinal 50 is "event_quest", kept apart from quest and hotokeQuest although
                  // the element type is the same.
                  case 50:
                    eventQuest = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 51:
                    eventQuestClearReward = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EventQuestClearRewardMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 52:
                    eventPoint = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EventPointMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 53:
                    eventPointReward = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EventPointRewardMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 54:
                    hotokeRarity = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.HotokeRarityMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 55:
                    questGuest = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestGuestMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  // Cases 56, 60 and 67 all read List<QuestRouteMaster>, into questRoute,
                  // eventQuestRoute and hotokeQuestRoute respectively.
                  case 56:
                    questRoute = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestRouteMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  // Cases 57, 61 and 69 all read List<QuestSquareMaster>, separated only by their
                  // keys.
                  case 57:
                    questSquare = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestSquareMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 58:
                    organizeSpecialVoice = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.OrganizeSpecialVoiceMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 59:
                    equipSpecialVoice = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EquipSpecialVoiceMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 60:
                    eventQuestRoute = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestRouteMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 61:
                    eventQuestSquare = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestSquareMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 62:
                    enemyDrop = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EnemyDropMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 63:
                    questReward = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestRewardMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 64:
                    questSquareReward = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestSquareRewardMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  // Ordinal 65, "hotoke_quest", the third QuestMaster list.
                  case 65:
                    hotokeQuest = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 66:
                    hotokeQuestMission = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.HotokeQuestMissionMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 67:
                    hotokeQuestRoute = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestRouteMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 68:
                    hotokeFocus = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.HotokeFocusMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  case 69:
                    hotokeQuestSquare = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.QuestSquareMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  // Ordinal 70, "event_limited_effect", the highest ordinal in ____keyMapping.
                  case 70:
                    eventLimitedEffect = formatterResolver.GetFormatterWithVerify<List<global::Brasatia.Common.Master.EventLimitedEffectMaster>>().Deserialize(bytes, num3, formatterResolver, out readSize);
                    break;
                  // An ordinal without a case is skipped the same way as an unknown key, by
                  // measuring and stepping over its value.
                  default:
                    readSize = MessagePackBinary.ReadNextBlock(bytes, num3);
                    break;
                }
              }
              // Advances past whichever value was just read or skipped. Every branch above leaves
              // that value's length in readSize, so the cursor always lands on the next key.
              num3 += readSize;
            }
            // Reports the full span consumed, header through last value. For the nil case this
            // line is never reached, because the method has already returned.
            readSize = num3 - num1;
            // Builds the result only after every entry has been read, so a read that throws
            // partway never yields a partially filled MasterData.
            return new global::Brasatia.MasterData()
            {
              // Each property receives the local filled by its key's case, or null if the key was
              // absent. Property names such as News and SerifReaction differ from their wire keys;
              // the match runs through the ordinals, not the names.
              Hotoke = hotoke,
              MandalaBoard = mandalaBoard,
              MandalaSquare = mandalaSquare,
              Quest = quest,
              QuestArea = questArea,
              Skill = skill,
              Equip = equip,
              ExchangeFrom = exchangeFrom,
              Exchange = exchange,
              ExchangeTo = exchangeTo,
              Bill = bill,
              Consumable = consumable,
              HotokeLevel = hotokeLevel,
              Furniture = furniture,
              ShopFurniture = shopFurniture,
              ShopFurnitureBulk = shopFurnitureBulk,
              GardenLevel = gardenLevel,
              GardenHotokeMotion = gardenHotokeMotion,
              SkillEffect = skillEffect,
              Enemy = enemy,
              EnemyAlbum = enemyAlbum,
              PlayerLevel = playerLevel,
              Seat = seat,
              PartyIcon = partyIcon,
              Scenery = scenery,
              ShopScenery = shopScenery,
              Scene = scene,
              Title = title,
              FirstFriendBonus = firstFriendBonus,
              LoginBonusCampaing = loginBonusCampaing,
              LoginBonus = loginBonus,
              News = news,
              Mission = mission,
              MissionReward = missionReward,
              Currency = currency,
              EquipRarity = equipRarity,
              ShopCommon = shopCommon,
              ShopExchange = shopExchange,
              PaymentProduct = paymentProduct,
              PaymentItem = paymentItem,
              LeaderSkill = leaderSkill,
              QuestMission = questMission,
              SpecialCombination = specialCombination,
              Gacha = gacha,
              GachaPayment = gachaPayment,
              Serif = serif,
              SerifReaction = serifReaction,
              Still = still,
              SpecialConversation = specialConversation,
              Event = @event,
              EventQuest = eventQuest,
              EventQuestClearReward = eventQuestClearReward,
              EventPoint = eventPoint,
              EventPointReward = eventPointReward,
              HotokeRarity = hotokeRarity,
              QuestGuest = questGuest,
              QuestRoute = questRoute,
              QuestSquare = questSquare,
              OrganizeSpecialVoice = organizeSpecialVoice,
              EquipSpecialVoice = equipSpecialVoice,
              EventQuestRoute = eventQuestRoute,
              EventQuestSquare = eventQuestSquare,
              EnemyDrop = enemyDrop,
              QuestReward = questReward,
              QuestSquareReward = questSquareReward,
              HotokeQuest = hotokeQuest,
              HotokeQuestMission = hotokeQuestMission,
              HotokeQuestRoute = hotokeQuestRoute,
              HotokeFocus = hotokeFocus,
              HotokeQuestSquare = hotokeQuestSquare,
              EventLimitedEffect = eventLimitedEffect
            };
        }
    }
}
