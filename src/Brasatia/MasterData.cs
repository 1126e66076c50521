/*
 * Aggregates the master tables into one MessagePack object, with one list per table under its
 * serialized key. The static helpers ignore this instance and read the loaded one through
 * MasterDataManager.Data. They turn an object id and type code into a name, unit or description,
 * and an exchange id into its source and destination rows. They use List.Find, which returns
 * default(T) when no row matches, and Enumerable.Single, which throws on zero or several matches.
 * So each helper expects its ids to be present in the loaded tables.
 */
using System.Collections.Generic;
using MessagePack;
using Brasatia.Common.Master;
using System.Linq;

namespace Brasatia
{
    /// <summary>
    /// The string Key attributes make MessagePack encode this as a map keyed by those strings. The
    /// key, not the property name, must match the data: LoginBonusCampaing, for example, reads from
    /// login_campaign.
    /// </summary>
    [MessagePackObject()]
    public class MasterData
    {
        /// <summary>
        /// ユーザーミッションの状態（UserMission.status）
        /// 0:進行中、1:完了、2:受取可能、3:受取済み
        /// </summary>
        public enum MissionStatus
        {
            /// <summary>
            /// Only status 3 has a member. Casting 0, 1 or 2 to this enum yields an unnamed value.
            /// </summary>
            CLOSE = 3,
        }

        /// <summary>
        /// 仏さま基礎マスター
        /// </summary>
        [Key("hotoke")]
        public List<HotokeMaster> Hotoke { get; set; }

        /// <summary>
        /// 曼荼羅基礎マスター
        /// </summary>
        [Key("mandala_board")]
        public List<MandalaBoardMaster> MandalaBoard { get; set; }

        /// <summary>
        /// 曼荼羅マスス基礎マスター
        /// </summary>
        [Key("mandala_square")]
        public List<MandalaSquareMaster> MandalaSquare { get; set; }

        /// <summary>
        /// クエスト基本情報マスター
        /// </summary>
        [Key("quest")]
        public List<QuestMaster> Quest { get; set; }

        /// <summary>
        ///  クエストエリア（島）の基本情報マスター
        /// </summary>
        [Key("quest_area")]
        public List<AreaMaster> QuestArea { get; set; }

        /// <summary>
        ///　スキルマスター
        /// </summary>
        [Key("skill")]
        public List<SkillMaster> Skill { get; set; }

        /// <summary>
        ///　装備マスター
        /// </summary>
        [Key("equip")]
        public List<EquipMaster> Equip { get; set; }

        /// <summary>
        ///　交換（合成・消費）元マスター
        /// </summary>
        [Key("exchange_from")]
        public List<ExchangeFromMaster> ExchangeFrom { get; set; }

        /// <summary>
        ///　交換マスター
        /// </summary>
        [Key("exchange")]
        public List<ExchangeMaster> Exchange { get; set; }

        /// <summary>
        ///　交換（合成・消費）先マスター
        /// </summary>
        [Key("exchange_to")]
        public List<ExchangeToMaster> ExchangeTo { get; set; }

        /// <summary>
        ///　ビルマスター
        /// </summary>
        [Key("bill")]
        public List<BillMaster> Bill { get; set; }

        /// <summary>
        ///　消費アイテムマスター
        /// </summary>
        [Key("consumable")]
        public List<ConsumableMaster> Consumable { get; set; }

        /// <summary>
        ///　仏さまレベルごとのparam抽出率マスター
        /// </summary>
        [Key("hotoke_level")]
        public List<HotokeLevelMaster> HotokeLevel { get; set; }

        /// <summary>
        ///　家具マスター
        /// </summary>
        [Key("furniture")]
        public List<FurnitureMaster> Furniture { get; set; }

        /// <summary>
        /// Like every table here, it is filled only from its key. Because the property has no
        /// initializer, it stays null when the payload lacks that key.
        /// </summary>
        [Key("shop_furniture")]
        public List<ShopFurnitureMaster> ShopFurniture { get; set; }

        /// <summary>
        /// This list is kept apart from ShopFurniture. The two share no row type, and nothing in
        /// this class links their rows.
        /// </summary>
        [Key("shop_furniture_bulk")]
        public List<ShopFurnitureBulkMaster> ShopFurnitureBulk { get; set; }

        /// <summary>
        ///　庭（お部屋）レベルごとの最大家具設置数マスター
        /// </summary>
        [Key("garden_level")]
        public List<GardenLevelMaster> GardenLevel { get; set; }

        /// <summary>
        ///　お部屋用の仏さまモーション差分マスター
        /// </summary>
        [Key("garden_hotoke_motion")]
        public List<GardenHotokeMotionMaster> GardenHotokeMotion { get; set; }

        /// <summary>
        ///　skill effect
        /// </summary>
        [Key("skill_effect")]
        public List<SkillEffectMaster> SkillEffect { get; set; }

        /// <summary>
        ///　敵マスター
        /// </summary>
        [Key("enemy")]
        public List<EnemyMaster> Enemy { get; set; }

        /// <summary>
        ///　敵図鑑
        /// </summary>
        [Key("enemy_album")]
        public List<EnemyAlbumMaster> EnemyAlbum { get; set; }

        /// <summary>
        ///　プレイヤーレベル
        /// </summary>
        [Key("player_level")]
        public List<PlayerLevelMaster> PlayerLevel { get; set; }

        /// <summary>
        ///　シートマスタ
        /// </summary>
        [Key("seat")]
        public List<SeatMaster> Seat { get; set; }

        /// <summary>
        ///　パーティーアイコンマスター
        /// </summary>
        [Key("party_icon")]
        public List<PartyIconMaster> PartyIcon { get; set; }

        /// <summary>
        ///　景色
        /// </summary>
        [Key("scenery")]
        public List<SceneryMaster> Scenery { get; set; }

        /// <summary>
        /// The type name SceneryShopMaster puts its words in a different order from the key
        /// shop_scenery. Only the key string matters when decoding.
        /// </summary>
        [Key("shop_scenery")]
        public List<SceneryShopMaster> ShopScenery { get; set; }

        /// <summary>
        ///　背景
        /// </summary>
        [Key("scene")]
        public List<SceneMaster> Scene { get; set; }

        /// <summary>
        ///　称号
        /// </summary>
        [Key("title")]
        public List<TitleMaster> Title { get; set; }

        /// <summary>
        ///　初めてフレンドを登録したらもらうボーナス
        /// </summary>
        [Key("first_friend_bonus")]
        public List<FirstFriendBonusMaster> FirstFriendBonus { get; set; }

        /// <summary>
        ///　キャンペーン用ログインボーナス
        /// </summary>
        [Key("login_campaign")]
        public List<LoginBonusCampaignMaster> LoginBonusCampaing { get; set; }

        /// <summary>
        ///　ログインボーナス
        /// </summary>
        [Key("login_bonus")]
        public List<LoginBonusMaster> LoginBonus { get; set; }

        /// <summary>
        /// The property name News differs from its key news_banner. Renaming the property keeps
        /// decoding intact, but changing the key string stops this list from being read.
        /// </summary>
        [Key("news_banner")]
        public List<NewsMaster> News { get; set; }
        /// <summary>
        /// Mission and MissionReward are independent lists, and nothing in this class joins them.
        /// </summary>
        [Key("mission")]
        public List<MissionMaster> Mission { get; set; }
        [Key("mission_reward")]
        public List<MissionRewardMaster> MissionReward { get; set; }
        /// <summary>
        /// Currency is a plain list with no index, like the other tables, so any lookup in it scans
        /// from the start.
        /// </summary>
        [Key("currency")]
        public List<CurrencyMaster> Currency { get; set; }
        [Key("equip_rarity")]
        public List<EquipRarityMaster> EquipRarity { get; set; }

        [Key("shop_common")]
        public List<ShopCommonMaster> ShopCommon { get; set; }

        /// <summary>
        ///　交換ショップマスター
        /// </summary>
        [Key("shop_exchange")]
        public List<ShopExchangeMaster> ShopExchange { get; set; }

        /// <summary>
        ///　課金商品設定 商品マスター
        /// </summary>
        [Key("payment_product")]
        public List<PaymentProductMaster> PaymentProduct { get; set; }
        /// <summary>
        /// PaymentItem is decoded from payment_item separately from PaymentProduct, and this class
        /// holds no link between them.
        /// </summary>
        [Key("payment_item")]
        public List<PaymentItemMaster> PaymentItem { get; set; }

        /// <summary>
        ///　リーダースキルマスタ
        /// </summary>
        [Key("leader_skill")]
        public List<LeaderSkillMaster> LeaderSkill { get; set; }

        /// <summary>
        ///　クエストミッション
        /// </summary>
        [Key("quest_mission")]
        public List<QuestMissionMaster> QuestMission { get; set; }

        /// <summary>
        ///　専用スキルを発動するための組み合わせ
        /// </summary>
        [Key("special_combination")]
        public List<SpecialCombinationMaster> SpecialCombination { get; set; }

        /// <summary>
        ///　ガチャマスタ
        /// </summary>
        [Key("gacha")]
        public List<GachaMaster> Gacha { get; set; }

        /// <summary>
        ///　ガチャ関係支払い情報
        /// </summary>
        [Key("gacha_payment")]
        public List<GachaPaymentMaster> GachaPayment { get; set; }

        /// <summary>
        ///　セリフ
        /// </summary>
        [Key("serif")]
        public List<SerifMaster> Serif { get; set; }

        /// <summary>
        ///　ホームのセリフリアクション
        /// </summary>
        [Key("home_serif_reaction")]
        public List<SerifReactionMaster> SerifReaction { get; set; }

        /// <summary>
        ///　静止画情報
        /// </summary>
        [Key("still")]
        public List<StillMaster> Still { get; set; }

        /// <summary>
        ///　特殊会話
        /// </summary>
        [Key("special_conversation")]
        public List<SpecialConversationMaster> SpecialConversation { get; set; }

        /// <summary>
        ///　イベント
        /// </summary>
        [Key("event")]
        public List<EventMaster> Event { get; set; }

        /// <summary>
        ///　イベントクエストマスター
        /// </summary>
        [Key("event_quest")]
        public List<QuestMaster> EventQuest { get; set; }

        /// <summary>
        ///　イベントクエストのクリア報酬マスター
        /// </summary>
        [Key("event_quest_clear_reward")]
        public List<EventQuestClearRewardMaster> EventQuestClearReward { get; set; }

        /// <summary>
        ///　イベントpointマスター
        /// </summary>
        [Key("event_point")]
        public List<EventPointMaster> EventPoint { get; set; }

        /// <summary>
        ///　イベントpoint報酬マスター
        /// </summary>
        [Key("event_point_reward")]
        public List<EventPointRewardMaster> EventPointReward { get; set; }

        /// <summary>
        ///　仏補正率マスター
        /// </summary>
        [Key("hotoke_rarity")]
        public List<HotokeRarityMaster> HotokeRarity { get; set; }

        /// <summary>
        ///　クエストのguestマスター
        /// </summary>
        [Key("quest_guest")]
        public List<QuestGuestMaster> QuestGuest { get; set; }

        /// <summary>
        ///　quest target transition data
        /// </summary>
        [Key("quest_route")]
        public List<QuestRouteMaster> QuestRoute { get; set; }

        /// <summary>
        ///　quest event square data
        /// </summary>
        [Key("quest_square")]
        public List<QuestSquareMaster> QuestSquare { get; set; }

        /// <summary>
        ///　会話中に特殊ボイスが再生される情報
        /// </summary>
        [Key("organize_special_voice")]
        public List<OrganizeSpecialVoiceMaster> OrganizeSpecialVoice { get; set; }

        /// <summary>
        ///　装備から特殊ボイスが流れるマスター
        /// </summary>
        [Key("equip_special_voice")]
        public List<EquipSpecialVoiceMaster> EquipSpecialVoice { get; set; }

        /// <summary>
        ///　イベントクエスト進捗マスター
        /// </summary>
        [Key("event_quest_route")]
        public List<QuestRouteMaster> EventQuestRoute { get; set; }

        /// <summary>
        ///　イベントクエストマスマスター
        /// </summary>
        [Key("event_quest_square")]
        public List<QuestSquareMaster> EventQuestSquare { get; set; }

        /// <summary>
        ///　仏さまクエストマスター
        /// </summary>
        [Key("hotoke_quest")]
        public List<QuestMaster> HotokeQuest { get; set; }

        /// <summary>
        ///　エネミードロップマスター
        /// </summary>
        [Key("enemy_drop")]
        public List<EnemyDropMaster> EnemyDrop { get; set; }

        /// <summary>
        ///　クエスト報酬マスター
        /// </summary>
        [Key("quest_reward")]
        public List<QuestRewardMaster> QuestReward { get; set; }

        /// <summary>
        ///　クエストマス報酬マスター
        /// </summary>
        [Key("quest_square_reward")]
        public List<QuestSquareRewardMaster> QuestSquareReward { get; set; }

        /// <summary>
        /// HotokeQuestMission has its own row type. The hotoke quest, route and square tables
        /// instead reuse QuestMaster, QuestRouteMaster and QuestSquareMaster, which the normal and
        /// event quest tables also use.
        /// </summary>
        [Key("hotoke_quest_mission")]
        public List<HotokeQuestMissionMaster> HotokeQuestMission { get; set; }

        /// <summary>
        ///　クエスト進捗マスター
        /// </summary>
        [Key("hotoke_quest_route")]
        public List<QuestRouteMaster> HotokeQuestRoute { get; set; }

        /// <summary>
        ///　クエスト専用演出マスター
        /// </summary>
        [Key("hotoke_focus")]
        public List<HotokeFocusMaster> HotokeFocus { get; set; }

        /// <summary>
        ///　仏さまクエストマスマスター
        /// </summary>
        [Key("hotoke_quest_square")]
        public List<QuestSquareMaster> HotokeQuestSquare { get; set; }

        /// <summary>
        ///　イベント限定効果マスター
        /// </summary>
        [Key("event_limited_effect")]
        public List<EventLimitedEffectMaster> EventLimitedEffect { get; set; }

        /// <summary>
        /// Picks the table that matches the type code, finds the row with that id, and returns its
        /// name. For example, type 4 with id 10 returns the name of the Hotoke row whose hotoke_id
        /// is 10.
        /// </summary>
        public static string GetObjectName(int objectId, int objectType)
        {
            // The case list is fixed. A new type code returns an empty name until it gets a case
            // here, and an empty description until it gets one in GetObjectDescription.
            switch (objectType)
            {
                case 1: //珠
                    // Type 1 ignores objectId, so every id gives this same text.
                    return "宝珠";

                case 2:
                    // Find returns the first matching row, so a duplicated bill_id resolves to the
                    // earliest row.
                    return MasterDataManager.Data.Bill.Find((each) =>
                        each.bill_id == objectId).name;

                case 3:
                    return MasterDataManager.Data.Consumable.Find((each) =>
                        each.consumable_id == objectId).name;

                case 4:
                    return MasterDataManager.Data.Hotoke.Find((each) =>
                        each.hotoke_id == objectId).name;

                case 5:
                    return MasterDataManager.Data.Equip.Find((each) =>
                        each.equip_id == objectId).name;

                case 6:
                    return MasterDataManager.Data.Seat.Find((each) =>
                        each.seat_id == objectId).name;

                // Type 7 is handled here but not in GetObjectDescription. Party icons therefore
                // get a name and an empty description.
                case 7:
                    return MasterDataManager.Data.PartyIcon.Find((each) =>
                        each.icon_id == objectId).name;

                case 8:
                    return MasterDataManager.Data.Furniture.Find((each) =>
                        each.furniture_id == objectId).name;

                // Type 11 likewise has a case only in this method.
                case 11:
                    return MasterDataManager.Data.Scene.Find((each) =>
                        each.scene_id == objectId).name;

                // Any code without a case returns string.Empty instead of throwing, including 9,
                // 10 and negative values.
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Starts from a default unit string, and only type 2 replaces it. For example, type 5 with
        /// any id returns the default without reading any table.
        /// </summary>
        public static string GetObjectUnit(int objectId, int objectType)
        {
            var result = "個";

            if (objectType == 2)
            {
                // For type 2 the bill id must exist in Bill, since the unit is read from the row
                // Find returns.
                result = MasterDataManager.Data.Bill.Find((each) =>
                    each.bill_id == objectId).unit;
            }

            return result;
        }

        /// <summary>
        /// Uses the same type-code dispatch as GetObjectName but returns the description. Codes 7
        /// and 11 have no case here, so they fall to the default.
        /// </summary>
        public static string GetObjectDescription(int objectId, int objectType)
        {
            switch (objectType)
            {
                case 1: //珠
                    // Type 1 returns the same fixed text as its name, so its name and description
                    // are identical.
                    return "宝珠";

                case 2:
                    return MasterDataManager.Data.Bill.Find((each) =>
                        each.bill_id == objectId).description;

                case 3:
                    return MasterDataManager.Data.Consumable.Find((each) =>
                        each.consumable_id == objectId).description;

                case 4:
                    return MasterDataManager.Data.Hotoke.Find((each) =>
                        each.hotoke_id == objectId).description;

                case 5:
                    return MasterDataManager.Data.Equip.Find((each) =>
                        each.equip_id == objectId).description;

                case 6:
                    return MasterDataManager.Data.Seat.Find((each) =>
                        each.seat_id == objectId).description;

                case 8:
                    // Each type searches its own table, so one id number can point to different
                    // rows under different type codes.
                    return MasterDataManager.Data.Furniture.Find((each) =>
                        each.furniture_id == objectId).description;

                default:
                    // Codes without a case return an empty description.
                    return string.Empty;
            }
        }

        /// <summary>
        /// Maps an exchange id to its to_id, then gathers every ExchangeTo row with that to_id. One
        /// exchange can therefore yield several destination rows. A to_id that matches no row gives
        /// an empty list.
        /// </summary>
        public static List<ExchangeToMaster> GetExchangeTo(int exchangeId)
        {
            // Single throws if exchangeId matches no Exchange row or more than one.
            var exchangeInfo = MasterDataManager.Data.Exchange.Single(m => m.exchange_id == exchangeId);
            // FindAll builds a new list, so adding or removing entries does not change the master
            // table. The row objects inside it are the table's own.
            var exchangeToList = MasterDataManager.Data.ExchangeTo.FindAll(m => m.to_id == exchangeInfo.to_id);
            return exchangeToList;
        }

        /// <summary>
        /// 交換素材情報取得
        /// </summary>
        /// <param name="exchangeId">交換IDで指定</param>
        public static ExchangeFromMaster GetExchangFrom(int exchangeId)
        {
            // Unlike GetExchangeTo, the source side must match exactly one row. If two
            // ExchangeFrom rows share a from_id, or none has it, the second Single throws.
            var exchange = MasterDataManager.Data.Exchange.Single(m => m.exchange_id == exchangeId);
            return MasterDataManager.Data.ExchangeFrom.Single(m => m.from_id == exchange.from_id);
        }
    }
}
