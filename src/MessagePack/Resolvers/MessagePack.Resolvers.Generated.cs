#pragma warning disable 618
#pragma warning disable 612
#pragma warning disable 414

namespace MessagePack.Resolvers
{
    using System;

    /// <summary>
    /// The class is internal and static, so it has no instances and code outside the assembly
    /// cannot reach it. Its only state is the lookup table. Both members depend on the same
    /// numbering, so a change to one must be mirrored in the other.
    /// </summary>
    internal static class GeneratedResolverGetFormatterHelper
    {
        /// <summary>
        /// Keys match by exact Type identity. typeof(List&lt;int&gt;) and
        /// typeof(List&lt;List&lt;int&gt;&gt;) are separate keys, and a derived class or an
        /// interface such as IList&lt;int&gt; finds nothing. The static constructor writes the
        /// table, and the rest of the shown code only reads it. readonly stops the field from being
        /// reassigned, but not the dictionary's contents from changing.
        /// </summary>
        static readonly global::System.Collections.Generic.Dictionary<Type, int> lookup;

        /// <summary>
        /// The runtime runs this once, before the first access to any static member, so
        /// GetFormatter never sees an unfilled table. If building the table throws, the type
        /// initializer fails and every later call into the class throws TypeInitializationException
        /// instead of returning a formatter.
        /// </summary>
        static GeneratedResolverGetFormatterHelper()
        {
            // The capacity of 148 equals the entry count (keys 0 through 147), so the dictionary
            // is sized once and does not grow while the initializer adds pairs. The collection
            // initializer calls Add for each pair, and Add throws ArgumentException on a repeated
            // Type, so each type may appear only once. The int values are not checked for
            // uniqueness. The switch picks a formatter by number alone, so a type gets whatever
            // the case for its number constructs.
            lookup = new global::System.Collections.Generic.Dictionary<Type, int>(148)
            {
                {typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.HotokeMaster>), 0 },
                {typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.MandalaBoardMaster>), 1 },
                {typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.MandalaSquareMaster>), 2 },
                {typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.QuestMaster>), 3 },
                {typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.AreaMaster>), 4 },
                {typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.SkillMaster>), 5 },
                {typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.EquipMaster>), 6 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.ExchangeFromMaster>), 7 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.ExchangeMaster>), 8 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.ExchangeToMaster>), 9 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.BillMaster>), 10 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.ConsumableMaster>), 11 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.HotokeLevelMaster>), 12 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.FurnitureMaster>), 13 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.ShopFurnitureMaster>), 14 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.ShopFurnitureBulkMaster>), 15 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.GardenLevelMaster>), 16 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.GardenHotokeMotionMaster>), 17 },
                {typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.SkillEffectMaster>), 18 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.EnemyMaster>), 19 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.EnemyAlbumMaster>), 20 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.PlayerLevelMaster>), 21 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.SeatMaster>), 22 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.PartyIconMaster>), 23 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.SceneryMaster>), 24 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.SceneryShopMaster>), 25 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.SceneMaster>), 26 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.TitleMaster>), 27 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.FirstFriendBonusMaster>), 28 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.LoginBonusCampaignMaster>), 29 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.LoginBonusMaster>), 30 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.NewsMaster>), 31 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.MissionMaster>), 32 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.MissionRewardMaster>), 33 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.CurrencyMaster>), 34 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.EquipRarityMaster>), 35 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.ShopCommonMaster>), 36 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.ShopExchangeMaster>), 37 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.PaymentProductMaster>), 38 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.PaymentItemMaster>), 39 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.LeaderSkillMaster>), 40 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.QuestMissionMaster>), 41 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.SpecialCombinationMaster>), 42 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.GachaMaster>), 43 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.GachaPaymentMaster>), 44 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.SerifMaster>), 45 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.SerifReactionMaster>), 46 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.StillMaster>), 47 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.SpecialConversationMaster>), 48 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.EventMaster>), 49 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.EventQuestClearRewardMaster>), 50 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.EventPointMaster>), 51 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.EventPointRewardMaster>), 52 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.HotokeRarityMaster>), 53 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.QuestGuestMaster>), 54 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.QuestRouteMaster>), 55 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.QuestSquareMaster>), 56 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.OrganizeSpecialVoiceMaster>), 57 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.EquipSpecialVoiceMaster>), 58 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.EnemyDropMaster>), 59 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.QuestRewardMaster>), 60 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.QuestSquareRewardMaster>), 61 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.HotokeQuestMissionMaster>), 62 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.HotokeFocusMaster>), 63 },
				{typeof(global::System.Collections.Generic.List<global::Brasatia.Common.Master.EventLimitedEffectMaster>), 64 },
				{typeof(global::System.Collections.Generic.List<int>), 65 },
				{typeof(global::System.Collections.Generic.List<global::System.Collections.Generic.List<int>>), 66 },
				{typeof(global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.List<global::System.Collections.Generic.List<int>>>), 67 },
				{typeof(global::System.Collections.Generic.List<string>), 68 },
				{typeof(global::System.Collections.Generic.List<global::System.Collections.Generic.List<string>>), 69 },
				{typeof(global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.List<global::System.Collections.Generic.List<string>>>), 70 },
				{typeof(global::System.Collections.Generic.Dictionary<string, global::System.Collections.Generic.List<string>>), 71 },
				{typeof(global::System.Collections.Generic.List<global::CalbeTia.ExternalDataInfo>), 72 },
				{typeof(global::System.Collections.Generic.SortedDictionary<string, global::CalbeTia.Net.AssetBundleItem>), 73 },
				{typeof(global::Brasatia.Common.Master.FurnitureCategory1), 74 },
				{typeof(global::Brasatia.Common.Master.HotokeMaster), 75 },
				{typeof(global::Brasatia.Common.Master.MandalaBoardMaster), 76 },
				{typeof(global::Brasatia.Common.Master.MandalaSquareMaster), 77 },
				{typeof(global::Brasatia.Common.Master.QuestMaster), 78 },
				{typeof(global::Brasatia.Common.Master.AreaMaster), 79 },
				{typeof(global::Brasatia.Common.Master.SkillMaster), 80 },
				{typeof(global::Brasatia.Common.Master.EquipMaster), 81 },
				{typeof(global::Brasatia.Common.Master.ExchangeFromMaster), 82 },
				{typeof(global::Brasatia.Common.Master.ExchangeMaster), 83 },
				{typeof(global::Brasatia.Common.Master.ExchangeToMaster), 84 },
				{typeof(global::Brasatia.Common.Master.BillMaster), 85 },
				{typeof(global::Brasatia.Common.Master.ConsumableMaster), 86 },
				{typeof(global::Brasatia.Common.Master.HotokeLevelMaster), 87 },
				{typeof(global::Brasatia.Common.Master.FurnitureMaster), 88 },
				{typeof(global::Brasatia.Common.Master.ShopFurnitureMaster), 89 },
				{typeof(global::Brasatia.Common.Master.ShopFurnitureBulkMaster), 90 },
				{typeof(global::Brasatia.Common.Master.GardenLevelMaster), 91 },
				{typeof(global::Brasatia.Common.Master.GardenHotokeMotionMaster), 92 },
                {typeof(global::Brasatia.Common.Master.SkillEffectMaster), 93 },
				{typeof(global::Brasatia.Common.Master.EnemyMaster), 94 },
				{typeof(global::Brasatia.Common.Master.EnemyAlbumMaster), 95 },
				{typeof(global::Brasatia.Common.Master.PlayerLevelMaster), 96 },
				{typeof(global::Brasatia.Common.Master.SeatMaster), 97 },
				{typeof(global::Brasatia.Common.Master.PartyIconMaster), 98 },
				{typeof(global::Brasatia.Common.Master.SceneryMaster), 99 },
				{typeof(global::Brasatia.Common.Master.SceneryShopMaster), 100 },
				{typeof(global::Brasatia.Common.Master.SceneMaster), 101 },
				{typeof(global::Brasatia.Common.Master.TitleMaster), 102 },
				{typeof(global::Brasatia.Common.Master.FirstFriendBonusMaster), 103 },
				{typeof(global::Brasatia.Common.Master.LoginBonusCampaignMaster), 104 },
				{typeof(global::Brasatia.Common.Master.LoginBonusMaster), 105 },
				{typeof(global::Brasatia.Common.Master.NewsMaster), 106 },
				{typeof(global::Brasatia.Common.Master.MissionMaster), 107 },
				{typeof(global::Brasatia.Common.Master.MissionRewardMaster), 108 },
				{typeof(global::Brasatia.Common.Master.CurrencyMaster), 109 },
				{typeof(global::Brasatia.Common.Master.EquipRarityMaster), 110 },
				{typeof(global::Brasatia.Common.Master.ShopCommonMaster), 111 },
				{typeof(global::Brasatia.Common.Master.ShopExchangeMaster), 112 },
				{typeof(global::Brasatia.Common.Master.PaymentProductMaster), 113 },
				{typeof(global::Brasatia.Common.Master.PaymentItemMaster), 114 },
				{typeof(global::Brasatia.Common.Master.LeaderSkillMaster), 115 },
				{typeof(global::Brasatia.Common.Master.QuestMissionMaster), 116 },
				{typeof(global::Brasatia.Common.Master.SpecialCombinationMaster), 117 },
				{typeof(global::Brasatia.Common.Master.GachaMaster), 118 },
				{typeof(global::Brasatia.Common.Master.GachaPaymentMaster), 119 },
				{typeof(global::Brasatia.Common.Master.SerifMaster), 120 },
				{typeof(global::Brasatia.Common.Master.SerifReactionMaster), 121 },
				{typeof(global::Brasatia.Common.Master.StillMaster), 122 },
				{typeof(global::Brasatia.Common.Master.SpecialConversationMaster), 123 },
				{typeof(global::Brasatia.Common.Master.EventMaster), 124 },
				{typeof(global::Brasatia.Common.Master.EventQuestClearRewardMaster), 125 },
				{typeof(global::Brasatia.Common.Master.EventPointMaster), 126 },
				{typeof(global::Brasatia.Common.Master.EventPointRewardMaster), 127 },
				{typeof(global::Brasatia.Common.Master.HotokeRarityMaster), 128 },
				{typeof(global::Brasatia.Common.Master.QuestGuestMaster), 129 },
				{typeof(global::Brasatia.Common.Master.QuestRouteMaster), 130 },
				{typeof(global::Brasatia.Common.Master.QuestSquareMaster), 131 },
				{typeof(global::Brasatia.Common.Master.OrganizeSpecialVoiceMaster), 132 },
				{typeof(global::Brasatia.Common.Master.EquipSpecialVoiceMaster), 133 },
				{typeof(global::Brasatia.Common.Master.EnemyDropMaster), 134 },
				{typeof(global::Brasatia.Common.Master.QuestRewardMaster), 135 },
				{typeof(global::Brasatia.Common.Master.QuestSquareRewardMaster), 136 },
				{typeof(global::Brasatia.Common.Master.HotokeQuestMissionMaster), 137 },
				{typeof(global::Brasatia.Common.Master.HotokeFocusMaster), 138 },
				{typeof(global::Brasatia.Common.Master.EventLimitedEffectMaster), 139 },
				{typeof(global::Brasatia.MasterData), 140 },
				{typeof(global::Brasatia.Common.Master.EventQuestMaster), 141 },
				{typeof(global::Brasatia.Common.Master.HotokeQuestMaster), 142 },
				{typeof(global::Brasatia.GachaEffect.GachaEffectLotteryData), 143 },
				{typeof(global::CalbeTia.ExternalDataInfo), 144 },
				{typeof(global::CalbeTia.ExternalDataInfoList), 145 },
				{typeof(global::CalbeTia.Net.AssetBundleItem), 146 },
				{typeof(global::CalbeTia.Net.AssetBundleList), 147 },
			};
        }

        /// <summary>
        /// Returns null when t is not a key in lookup, or when its key has no case in the switch.
        /// Otherwise it constructs a new formatter on each call, so two calls for the same type
        /// return distinct instances, and keeping one for reuse is up to the caller. The return
        /// type is object because one method serves element, list, dictionary and sorted-dictionary
        /// formatters alike. The instance's actual class is the one named in the matching case.
        /// </summary>
        internal static object GetFormatter(Type t)
        {
            // Filled by TryGetValue on both a hit and a miss, so its value only means something
            // after a true result.
            int key;
            // On a miss, TryGetValue sets key to 0, which is a valid case number. This early
            // return is what stops an unknown type from receiving the list formatter of case 0.
            // Trace: typeof(string[]) is not in the table and returns null here, while
            // typeof(List<string>) gives 68. A null t makes TryGetValue throw
            // ArgumentNullException rather than return null.
            if (!lookup.TryGetValue(t, out key)) return null;

            // Two steps keep all construction in one method: the hash lookup turns a Type into a
            // small dense int, and this switch turns the int into a constructor call. Number
            // layout: 0–64 are List<T> of single element types; 65–71 are int and string lists and
            // string-keyed dictionaries; 72–73 are collections whose element types sit at 144 and
            // 146; 74–147 are single types.
            switch (key)
            {
                // This case opens the list group. Its element type has its own formatter at 75.
                // The same offset of 75 links every list case from 0 to 64 to its element case,
                // for example 30 with 105 and 64 with 139. This makes it easy to check that a new
                // pair was added in both places.
                case 0: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.HotokeMaster>();
                case 1: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.MandalaBoardMaster>();
                case 2: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.MandalaSquareMaster>();
                case 3: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.QuestMaster>();
                case 4: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.AreaMaster>();
                case 5: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.SkillMaster>();
                case 6: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.EquipMaster>();
                case 7: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.ExchangeFromMaster>();
                case 8: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.ExchangeMaster>();
                case 9: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.ExchangeToMaster>();
                case 10: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.BillMaster>();
                case 11: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.ConsumableMaster>();
                case 12: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.HotokeLevelMaster>();
                case 13: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.FurnitureMaster>();
                case 14: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.ShopFurnitureMaster>();
                case 15: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.ShopFurnitureBulkMaster>();
                case 16: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.GardenLevelMaster>();
                case 17: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.GardenHotokeMotionMaster>();
                // Worked check of the offset: 18 + 75 = 93, and case 93 builds the formatter for
                // this list's element type.
                case 18: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.SkillEffectMaster>();          
				case 19: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.EnemyMaster>();
				case 20: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.EnemyAlbumMaster>();
				case 21: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.PlayerLevelMaster>();
				case 22: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.SeatMaster>();
				case 23: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.PartyIconMaster>();
				case 24: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.SceneryMaster>();
				case 25: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.SceneryShopMaster>();
				case 26: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.SceneMaster>();
				case 27: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.TitleMaster>();
				case 28: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.FirstFriendBonusMaster>();
				case 29: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.LoginBonusCampaignMaster>();
				case 30: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.LoginBonusMaster>();
				case 31: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.NewsMaster>();
				case 32: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.MissionMaster>();
				case 33: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.MissionRewardMaster>();
				case 34: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.CurrencyMaster>();
				case 35: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.EquipRarityMaster>();
				case 36: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.ShopCommonMaster>();
				case 37: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.ShopExchangeMaster>();
				case 38: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.PaymentProductMaster>();
				// 39 + 75 = 114, the element case for this list. A list whose element type is
				// missing from 74–139 would break the offset, so additions to one group need a
				// matching addition to the other.
				case 39: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.PaymentItemMaster>();              
				case 40: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.LeaderSkillMaster>();
				case 41: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.QuestMissionMaster>();
				case 42: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.SpecialCombinationMaster>();
				case 43: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.GachaMaster>();
				case 44: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.GachaPaymentMaster>();
				case 45: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.SerifMaster>();
				case 46: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.SerifReactionMaster>();
				case 47: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.StillMaster>();
				case 48: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.SpecialConversationMaster>();
				case 49: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.EventMaster>();
				case 50: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.EventQuestClearRewardMaster>();
				case 51: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.EventPointMaster>();
				case 52: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.EventPointRewardMaster>();
				case 53: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.HotokeRarityMaster>();
				case 54: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.QuestGuestMaster>();
				case 55: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.QuestRouteMaster>();
				case 56: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.QuestSquareMaster>();
				case 57: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.OrganizeSpecialVoiceMaster>();
				case 58: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.EquipSpecialVoiceMaster>();
				case 59: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.EnemyDropMaster>();
				case 60: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.QuestRewardMaster>();
				case 61: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.QuestSquareRewardMaster>();
				case 62: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.HotokeQuestMissionMaster>();
				case 63: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.HotokeFocusMaster>();
				case 64: return new global::MessagePack.Formatters.ListFormatter<global::Brasatia.Common.Master.EventLimitedEffectMaster>();
                // Plain int list. It is also the inner type of key 66 and of the dictionary values
                // at 67, so a lookup for typeof(List<int>) succeeds whether it is requested at the
                // top level or for those inner lists.
                case 65: return new global::MessagePack.Formatters.ListFormatter<int>();
                // This case covers only the outer list. typeof(List<List<int>>) is a different key
                // from typeof(List<int>) at 65, so each nesting depth needs its own entry.
                case 66: return new global::MessagePack.Formatters.ListFormatter<global::System.Collections.Generic.List<int>>();
                // String-keyed dictionary whose values are exactly the type at 66. The value type
                // must match exactly, so Dictionary<string, List<int>> does not reach this case,
                // and the table has no entry for it.
                case 67: return new global::MessagePack.Formatters.DictionaryFormatter<string, global::System.Collections.Generic.List<global::System.Collections.Generic.List<int>>>();
                // String counterpart of 65. It is also the inner element type for 69, and through
                // it for 70, and the value type for 71.
                case 68: return new global::MessagePack.Formatters.ListFormatter<string>();
                // Mirrors 66 for strings: it covers the outer list only, and its element type is
                // the List<string> at 68.
                case 69: return new global::MessagePack.Formatters.ListFormatter<global::System.Collections.Generic.List<string>>();
                // Mirrors 67 for strings. The values are the type at 69, so the key type is string
                // and the value type is two list levels deep.
                case 70: return new global::MessagePack.Formatters.DictionaryFormatter<string, global::System.Collections.Generic.List<global::System.Collections.Generic.List<string>>>();
                // One level shallower than 70: the values are the List<string> at 68. The int
                // collections have no dictionary of this shape in the table.
                case 71: return new global::MessagePack.Formatters.DictionaryFormatter<string, global::System.Collections.Generic.List<string>>();
                // The element type's own formatter is at 144. This pair is 72 apart, not 75, so
                // the offset rule only holds for 0–64. Adding 75 to 72 would give 147, which is an
                // unrelated type.
                case 72: return new global::MessagePack.Formatters.ListFormatter<global::CalbeTia.ExternalDataInfo>();
                // typeof(SortedDictionary<string, …>) and typeof(Dictionary<string, …>) are
                // different keys, so only the sorted form reaches this case. The value type's own
                // formatter is at 146.
                case 73: return new global::MessagePack.Formatters.SortedDictionaryFormatter<string, global::CalbeTia.Net.AssetBundleItem>();
                // This is the only single type in 74–139 with no list partner in 0–64. Each
                // single-type formatter in this switch is named MessagePack.Formatters followed by
                // the target type's full name with Formatter appended. If a type is renamed or
                // moved, this line and its dictionary entry must change together.
                case 74: return new global::MessagePack.Formatters.Brasatia.Common.Master.FurnitureCategory1Formatter();
                // Start of the single types that pair with 0–64: 75 − 75 = 0, which is the list
                // case for this same element type.
                case 75: return new global::MessagePack.Formatters.Brasatia.Common.Master.HotokeMasterFormatter();
                case 76: return new global::MessagePack.Formatters.Brasatia.Common.Master.MandalaBoardMasterFormatter();
                case 77: return new global::MessagePack.Formatters.Brasatia.Common.Master.MandalaSquareMasterFormatter();
                case 78: return new global::MessagePack.Formatters.Brasatia.Common.Master.QuestMasterFormatter();
                case 79: return new global::MessagePack.Formatters.Brasatia.Common.Master.AreaMasterFormatter();
                case 80: return new global::MessagePack.Formatters.Brasatia.Common.Master.SkillMasterFormatter();
                case 81: return new global::MessagePack.Formatters.Brasatia.Common.Master.EquipMasterFormatter();
                case 82: return new global::MessagePack.Formatters.Brasatia.Common.Master.ExchangeFromMasterFormatter();
                case 83: return new global::MessagePack.Formatters.Brasatia.Common.Master.ExchangeMasterFormatter();
                case 84: return new global::MessagePack.Formatters.Brasatia.Common.Master.ExchangeToMasterFormatter();
                case 85: return new global::MessagePack.Formatters.Brasatia.Common.Master.BillMasterFormatter();
                case 86: return new global::MessagePack.Formatters.Brasatia.Common.Master.ConsumableMasterFormatter();
                case 87: return new global::MessagePack.Formatters.Brasatia.Common.Master.HotokeLevelMasterFormatter();
                case 88: return new global::MessagePack.Formatters.Brasatia.Common.Master.FurnitureMasterFormatter();
                case 89: return new global::MessagePack.Formatters.Brasatia.Common.Master.ShopFurnitureMasterFormatter();
                case 90: return new global::MessagePack.Formatters.Brasatia.Common.Master.ShopFurnitureBulkMasterFormatter();
                case 91: return new global::MessagePack.Formatters.Brasatia.Common.Master.GardenLevelMasterFormatter();
                case 92: return new global::MessagePack.Formatters.Brasatia.Common.Master.GardenHotokeMotionMasterFormatter();
                // 93 − 75 = 18, the list case built around this element type.
                case 93: return new global::MessagePack.Formatters.Brasatia.Common.Master.SkillEffectMasterFormatter();
				case 94: return new global::MessagePack.Formatters.Brasatia.Common.Master.EnemyMasterFormatter();
				case 95: return new global::MessagePack.Formatters.Brasatia.Common.Master.EnemyAlbumMasterFormatter();
				case 96: return new global::MessagePack.Formatters.Brasatia.Common.Master.PlayerLevelMasterFormatter();
				case 97: return new global::MessagePack.Formatters.Brasatia.Common.Master.SeatMasterFormatter();
				case 98: return new global::MessagePack.Formatters.Brasatia.Common.Master.PartyIconMasterFormatter();
				case 99: return new global::MessagePack.Formatters.Brasatia.Common.Master.SceneryMasterFormatter();
				case 100: return new global::MessagePack.Formatters.Brasatia.Common.Master.SceneryShopMasterFormatter();
				case 101: return new global::MessagePack.Formatters.Brasatia.Common.Master.SceneMasterFormatter();
				case 102: return new global::MessagePack.Formatters.Brasatia.Common.Master.TitleMasterFormatter();
				case 103: return new global::MessagePack.Formatters.Brasatia.Common.Master.FirstFriendBonusMasterFormatter();
				case 104: return new global::MessagePack.Formatters.Brasatia.Common.Master.LoginBonusCampaignMasterFormatter();
				case 105: return new global::MessagePack.Formatters.Brasatia.Common.Master.LoginBonusMasterFormatter();
				case 106: return new global::MessagePack.Formatters.Brasatia.Common.Master.NewsMasterFormatter();
				case 107: return new global::MessagePack.Formatters.Brasatia.Common.Master.MissionMasterFormatter();
				case 108: return new global::MessagePack.Formatters.Brasatia.Common.Master.MissionRewardMasterFormatter();
				case 109: return new global::MessagePack.Formatters.Brasatia.Common.Master.CurrencyMasterFormatter();
				case 110: return new global::MessagePack.Formatters.Brasatia.Common.Master.EquipRarityMasterFormatter();
				case 111: return new global::MessagePack.Formatters.Brasatia.Common.Master.ShopCommonMasterFormatter();
				case 112: return new global::MessagePack.Formatters.Brasatia.Common.Master.ShopExchangeMasterFormatter();
				case 113: return new global::MessagePack.Formatters.Brasatia.Common.Master.PaymentProductMasterFormatter();
				// 114 − 75 = 39, the matching list case, which shows the pairing holds through the
				// middle of both groups.
				case 114: return new global::MessagePack.Formatters.Brasatia.Common.Master.PaymentItemMasterFormatter();
				case 115: return new global::MessagePack.Formatters.Brasatia.Common.Master.LeaderSkillMasterFormatter();
				case 116: return new global::MessagePack.Formatters.Brasatia.Common.Master.QuestMissionMasterFormatter();
				case 117: return new global::MessagePack.Formatters.Brasatia.Common.Master.SpecialCombinationMasterFormatter();
				case 118: return new global::MessagePack.Formatters.Brasatia.Common.Master.GachaMasterFormatter();
				case 119: return new global::MessagePack.Formatters.Brasatia.Common.Master.GachaPaymentMasterFormatter();
				case 120: return new global::MessagePack.Formatters.Brasatia.Common.Master.SerifMasterFormatter();
				case 121: return new global::MessagePack.Formatters.Brasatia.Common.Master.SerifReactionMasterFormatter();
				case 122: return new global::MessagePack.Formatters.Brasatia.Common.Master.StillMasterFormatter();
				case 123: return new global::MessagePack.Formatters.Brasatia.Common.Master.SpecialConversationMasterFormatter();
				case 124: return new global::MessagePack.Formatters.Brasatia.Common.Master.EventMasterFormatter();
				case 125: return new global::MessagePack.Formatters.Brasatia.Common.Master.EventQuestClearRewardMasterFormatter();
				case 126: return new global::MessagePack.Formatters.Brasatia.Common.Master.EventPointMasterFormatter();
				case 127: return new global::MessagePack.Formatters.Brasatia.Common.Master.EventPointRewardMasterFormatter();
				case 128: return new global::MessagePack.Formatters.Brasatia.Common.Master.HotokeRarityMasterFormatter();
				case 129: return new global::MessagePack.Formatters.Brasatia.Common.Master.QuestGuestMasterFormatter();
				case 130: return new global::MessagePack.Formatters.Brasatia.Common.Master.QuestRouteMasterFormatter();
				case 131: return new global::MessagePack.Formatters.Brasatia.Common.Master.QuestSquareMasterFormatter();
				case 132: return new global::MessagePack.Formatters.Brasatia.Common.Master.OrganizeSpecialVoiceMasterFormatter();
				case 133: return new global::MessagePack.Formatters.Brasatia.Common.Master.EquipSpecialVoiceMasterFormatter();
				case 134: return new global::MessagePack.Formatters.Brasatia.Common.Master.EnemyDropMasterFormatter();
				case 135: return new global::MessagePack.Formatters.Brasatia.Common.Master.QuestRewardMasterFormatter();
				case 136: return new global::MessagePack.Formatters.Brasatia.Common.Master.QuestSquareRewardMasterFormatter();
				case 137: return new global::MessagePack.Formatters.Brasatia.Common.Master.HotokeQuestMissionMasterFormatter();
				case 138: return new global::MessagePack.Formatters.Brasatia.Common.Master.HotokeFocusMasterFormatter();
				// Last single type with a list partner: 139 − 75 = 64, the final case of the list
				// group.
				case 139: return new global::MessagePack.Formatters.Brasatia.Common.Master.EventLimitedEffectMasterFormatter();
                // The types at 140 to 143 have no list or dictionary entries in the table. Asking
                // for a List of any of them therefore misses in lookup and returns null.
                case 140: return new global::MessagePack.Formatters.Brasatia.MasterDataFormatter();
                // The numbers are not in name order, and 141 and 142 sit apart from the other
                // single types in 74–139. Only the match between a type's dictionary number and
                // its case matters, not where the number falls.
                case 141: return new global::MessagePack.Formatters.Brasatia.Common.Master.EventQuestMasterFormatter();
                case 142: return new global::MessagePack.Formatters.Brasatia.Common.Master.HotokeQuestMasterFormatter();
                // Its formatter sits in a different namespace from those in 74–142, following the
                // same full-name rule, so moving the target type moves the formatter name with it.
                case 143: return new global::MessagePack.Formatters.Brasatia.GachaEffect.GachaEffectLotteryDataFormatter();
                // Element formatter for the list type at key 72. The two are found through
                // separate lookups, one per exact Type.
                case 144: return new global::MessagePack.Formatters.CalbeTia.ExternalDataInfoFormatter();
                // A different type from the List at 72. Because the table keys on exact types,
                // this case and 72 are reached by different requested types, and neither stands in
                // for the other.
                case 145: return new global::MessagePack.Formatters.CalbeTia.ExternalDataInfoListFormatter();
                // Value formatter for the sorted dictionary at 73. The string keys of that
                // dictionary use no entry from this table.
                case 146: return new global::MessagePack.Formatters.CalbeTia.Net.AssetBundleItemFormatter();
                // Highest key, so the table's numbers run without gaps from 0 to 147. A further
                // type would take 148 in both the dictionary and the switch. The capacity of 148
                // would then be one short, which only costs the dictionary a resize.
                case 147: return new global::MessagePack.Formatters.CalbeTia.Net.AssetBundleListFormatter();
                // Reached only by a number that lookup returns but that has no case above. The
                // result is then null, the same as for an unknown type, so a caller cannot tell
                // the two apart.
                default: return null;
            }
        }
    }
}

#pragma warning restore 618
#pragma warning restore 612
#pragma warning restore 414
#pragma warning restore 168
