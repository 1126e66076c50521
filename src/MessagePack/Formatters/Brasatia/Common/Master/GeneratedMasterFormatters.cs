/*
 * Formatters for the master tables that hand each row's reading and writing to a formatter the
 * MessagePack package builds. Each class derives from DelegatingFormatter<T> with an empty body.
 * Its inherited parameterless constructor therefore asks DynamicObjectResolver.Instance for T's
 * formatter once and keeps it as the class's only state. Every later Serialize or Deserialize call
 * forwards to that formatter along with the caller's resolver and offsets.
 * FurnitureCategory1Formatter alone names a different source resolver. The lookup runs in the
 * constructor, so a type the chosen resolver cannot build makes GetFormatterWithVerify throw when
 * the formatter is created, not when the first row is read.
 */
namespace MessagePack.Formatters.Brasatia.Common.Master
{
    /// <summary>
    /// Master row formatters that GeneratedResolver names beside the long-hand ones. Each
    /// row type is [MessagePackObject(true)], so the package writes it as a map keyed by member
    /// name, as the long-hand formatters do.
    /// </summary>
    public sealed class AreaMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.AreaMaster> { }
    /// <summary>
    /// A new master table is added with one more line of this shape. Its type argument must be one
    /// that DynamicObjectResolver can build a formatter for. An instance holds one inner formatter
    /// and keeps nothing between calls, so a single instance can serve every row of its table.
    /// </summary>
    public sealed class BillMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.BillMaster> { }
    public sealed class ConsumableMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.ConsumableMaster> { }
    public sealed class CurrencyMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.CurrencyMaster> { }
    public sealed class EnemyAlbumMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.EnemyAlbumMaster> { }
    public sealed class EnemyDropMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.EnemyDropMaster> { }
    public sealed class EnemyMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.EnemyMaster> { }
    public sealed class EquipMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.EquipMaster> { }
    public sealed class EquipRarityMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.EquipRarityMaster> { }
    public sealed class EquipSpecialVoiceMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.EquipSpecialVoiceMaster> { }
    public sealed class EventLimitedEffectMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.EventLimitedEffectMaster> { }
    public sealed class EventMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.EventMaster> { }
    public sealed class EventPointMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.EventPointMaster> { }
    public sealed class EventPointRewardMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.EventPointRewardMaster> { }
    public sealed class EventQuestClearRewardMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.EventQuestClearRewardMaster> { }
    public sealed class EventQuestMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.EventQuestMaster> { }
    public sealed class ExchangeFromMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.ExchangeFromMaster> { }
    public sealed class ExchangeMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.ExchangeMaster> { }
    public sealed class ExchangeToMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.ExchangeToMaster> { }
    // The enum is written as its underlying integer, like the other numeric columns.
    public sealed class FurnitureCategory1Formatter : DelegatingFormatter<global::Brasatia.Common.Master.FurnitureCategory1>
    {
        /// <summary>
        /// DynamicObjectResolver, the base class's default source, builds a formatter from a type's
        /// members, which does not suit an enum. This constructor passes DynamicEnumResolver
        /// instead. The lookup still happens once, here, and each FurnitureCategory1 value is then
        /// read and written through the same forwarding Serialize and Deserialize as the rows
        /// above.
        /// </summary>
        public FurnitureCategory1Formatter() : base(global::MessagePack.Resolvers.DynamicEnumResolver.Instance) { }
    }
    public sealed class FurnitureMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.FurnitureMaster> { }
    public sealed class GachaPaymentMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.GachaPaymentMaster> { }
    public sealed class GardenHotokeMotionMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.GardenHotokeMotionMaster> { }
    public sealed class GardenLevelMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.GardenLevelMaster> { }
    public sealed class HotokeFocusMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.HotokeFocusMaster> { }
    public sealed class HotokeLevelMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.HotokeLevelMaster> { }
    public sealed class HotokeMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.HotokeMaster> { }
    public sealed class HotokeQuestMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.HotokeQuestMaster> { }
    public sealed class HotokeQuestMissionMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.HotokeQuestMissionMaster> { }
    public sealed class HotokeRarityMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.HotokeRarityMaster> { }
    public sealed class LoginBonusMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.LoginBonusMaster> { }
    public sealed class MandalaBoardMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.MandalaBoardMaster> { }
    public sealed class MandalaSquareMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.MandalaSquareMaster> { }
    public sealed class MissionRewardMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.MissionRewardMaster> { }
    public sealed class OrganizeSpecialVoiceMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.OrganizeSpecialVoiceMaster> { }
    public sealed class PaymentItemMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.PaymentItemMaster> { }
    public sealed class PaymentProductMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.PaymentProductMaster> { }
    public sealed class PlayerLevelMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.PlayerLevelMaster> { }
    public sealed class QuestGuestMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.QuestGuestMaster> { }
    public sealed class QuestMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.QuestMaster> { }
    public sealed class QuestRewardMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.QuestRewardMaster> { }
    public sealed class QuestRouteMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.QuestRouteMaster> { }
    public sealed class QuestSquareMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.QuestSquareMaster> { }
    public sealed class QuestSquareRewardMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.QuestSquareRewardMaster> { }
    public sealed class SerifMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.SerifMaster> { }
    public sealed class SerifReactionMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.SerifReactionMaster> { }
    public sealed class ShopCommonMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.ShopCommonMaster> { }
    public sealed class ShopExchangeMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.ShopExchangeMaster> { }
    public sealed class ShopFurnitureBulkMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.ShopFurnitureBulkMaster> { }
    public sealed class ShopFurnitureMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.ShopFurnitureMaster> { }
    public sealed class SkillEffectMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.SkillEffectMaster> { }
    public sealed class SkillMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.SkillMaster> { }
    public sealed class SpecialCombinationMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.SpecialCombinationMaster> { }
    public sealed class SpecialConversationMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.SpecialConversationMaster> { }
    public sealed class StillMasterFormatter : DelegatingFormatter<global::Brasatia.Common.Master.StillMaster> { }
}
