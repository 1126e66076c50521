/*
 * Supplies bundle names as constants for fixed bundles and as methods for per-id ones;
 * AssetBundleManager hashes each name into the file name used on disk and in the bundle list, so
 * changing any string here makes the client ask for a different file, which GetDownloadList skips
 * with a warning when the list lacks it.
 */
namespace CalbeTia
{
	/// <summary>
	/// アセットバンドル名定義
	/// One scheme for every name: the member name in lower case with '_' as '/', e.g. COMMON_SOUND_SE
	/// is "common/sound/se"; the per-id bundles append the id, numbers padded to five digits
	/// (gacha ids to eight), e.g. CHARACTER_COMMON(35) is "character/common/00035".
	/// AssetBundleManager stores and fetches each bundle under the MD5 of this name.
	/// </summary>
	public static class AssetbundleID
	{
		public const string ADV = "adv";

		public const string ALBUM = "album";

		public const string BATTLE = "battle";

		public const string BATTLEADV = "battleadv";

		/// <summary>
		/// Battle effect bundles are split by effect kind, each its own download.
		/// </summary>
		public const string BATTLE_EFFECTS_ATTACK = "battle/effects/attack";
		public const string BATTLE_EFFECTS_BONUS = "battle/effects/bonus";
		public const string BATTLE_EFFECTS_BOSSENTRY = "battle/effects/bossentry";
		public const string BATTLE_EFFECTS_BUFF = "battle/effects/buff";
		public const string BATTLE_EFFECTS_COMBINATION = "battle/effects/combination";
		public const string BATTLE_EFFECTS_ENEMYKNOCKEDOUT = "battle/effects/enemyknockedout";
		public const string BATTLE_EFFECTS_ENEMYSPAWN = "battle/effects/enemyspawn";
		public const string BATTLE_EFFECTS_ENSA = "battle/effects/ensa";
		public const string BATTLE_EFFECTS_EQUIPDESCRIPTION = "battle/effects/equipdescription";
		public const string BATTLE_EFFECTS_ITEMGET = "battle/effects/itemget";
		public const string BATTLE_EFFECTS_JINTSU = "battle/effects/jintsu";
		public const string BATTLE_EFFECTS_MEMBER = "battle/effects/member";
		public const string BATTLE_MINIMAP = "battle/minimap";

		/// <summary>
		/// Background music is split into one bundle per screen or mode.
		/// </summary>
		public const string BGM_BATTLE = "bgm/battle";
		public const string BGM_COMMON = "bgm/common";
		public const string BGM_EVENT = "bgm/event";
		public const string BGM_GACHA = "bgm/gacha";
		public const string BGM_GARDEN = "bgm/garden";
		public const string BGM_HOME = "bgm/home";
		public const string BGM_QUEST = "bgm/quest";
		public const string BGM_TITLE = "bgm/title";

		/// <summary>
		/// COMMON and its sub-paths are distinct bundles; loading common does not load common/pawn.
		/// </summary>
		public const string COMMON = "common";
		public const string COMMON_PAWN = "common/pawn";
		public const string COMMON_PREFAB = "common/prefab";
		public const string COMMON_SOUND_SE = "common/sound/se";

		/// <summary>
		/// equipicon and eventequipicon are separate bundles, so event equipment icons load from
		/// their own file.
		/// </summary>
		public const string EQUIPICON = "equipicon";

		public const string EQUIPNAME = "equipname";

		public const string EVENTEQUIPICON = "eventequipicon";

		public const string FORMATION = "formation";
		/// <summary>
		/// The slot bundles sit under formation/ but are loaded apart from formation itself.
		/// </summary>
		public const string FORMATION_EQUIPSLOT = "formation/equipslot";
		public const string FORMATION_SEATSLOT = "formation/seatslot";

		/// <summary>
		/// gacha/effect and the three names under it are four separate bundles.
		/// </summary>
		public const string GACHA_EFFECT = "gacha/effect";
		public const string GACHA_EFFECT_CUTIN = "gacha/effect/cutin";
		public const string GACHA_EFFECT_IMAGE = "gacha/effect/image";
		public const string GACHA_EFFECT_INTRODUCTION = "gacha/effect/introduction";
		public const string GACHA_HELP = "gacha/help";
		public const string GACHA_SATORIDETAIL_PREFAB = "gacha/satoridetail/prefab";

		public const string GARDEN = "garden";
		public const string GARDEN_BODAIJYU = "garden/bodaijyu";
		public const string GARDEN_FURNITURES = "garden/furnitures";

		public const string HOME = "home";

		public const string HOTOKEICON = "hotokeicon";

		public const string JINTSU_COMMON = "jintsu/common";
		public const string JINTSU_ICONORIGIN = "jintsu/iconorigin";

		public const string MISSION = "mission";

		public const string PARTNER = "partner";

		public const string PROFILE = "profile";

		public const string QUEST = "quest";

		public const string SEATICON = "seaticon";

		public const string SHOP = "shop";
		/// <summary>
		/// shop/icon is separate from shop, so it is downloaded and loaded on its own.
		/// </summary>
		public const string SHOP_ICON = "shop/icon";

		public const string TITLE = "title";

		public const string TITLEICON = "titleicon";

		public const string TUTORIAL = "tutorial";
		public const string TUTORIAL_CHARASELECT = "tutorial/charaselect";

		public const string UPGRADE = "upgrade";
		/// <summary>
		/// Upgrade has three sub-bundles beside the main one: animation, effect and mandala.
		/// </summary>
		public const string UPGRADE_ANIMATION = "upgrade/animation";
		public const string UPGRADE_EFFECT = "upgrade/effect";
		public const string UPGRADE_MANDALA = "upgrade/mandala";

		/// <summary>ADV用立ち絵（id はキャラクターID文字列）</summary>
		public static string ADV_COMMON_PORTRAIT(string id)
		{
			// id is appended unchanged, so the caller supplies it already formatted.
			return "adv/common/portrait/" + id;
		}

		/// <summary>背景（id は5桁の背景ID）</summary>
		public static string BACKGROUND(string id)
		{
			// Unlike the int overloads, no padding is applied; a 3-digit string stays 3 digits.
			return "background/" + id;
		}

		/// <summary>戦闘ステージ</summary>
		public static string BATTLE_STAGE(int id)
		{
			// Example: BATTLE_STAGE(7) gives "battle/stage/00007".
			return "battle/stage/" + Id(id);
		}

		/// <summary>Live2D（別モデル "id_1"）</summary>
		public static string CHARACTER_1_LIVE2D(int id)
		{
			// Sits under character/1/, apart from the character/live2d/ path of CHARACTER_LIVE2D.
			return "character/1/live2d/" + Id(id);
		}

		/// <summary>ADVボイス</summary>
		public static string CHARACTER_ADVSOUNDS(int id)
		{
			// ADV voice bundles live under character/advsounds/, apart from the character/sounds/
			// bundles that CHARACTER_SOUNDS names.
			return "character/advsounds/" + Id(id);
		}

		/// <summary>戦闘用画像</summary>
		public static string CHARACTER_BATTLE(int id)
		{
			return "character/battle/" + Id(id);
		}

		/// <summary>共通画像（立ち絵・名前など）</summary>
		public static string CHARACTER_COMMON(int id)
		{
			return "character/common/" + Id(id);
		}

		/// <summary>花園用画像</summary>
		public static string CHARACTER_GARDEN(int id)
		{
			return "character/garden/" + Id(id);
		}

		/// <summary>神通画像（キャラクターごと、アセット名ごと）</summary>
		public static string CHARACTER_JINTSU(int id, string name)
		{
			// Example: CHARACTER_JINTSU(35, "icon") gives "character/jintsu/00035/icon"; each
			// asset name is its own bundle.
			return "character/jintsu/" + Id(id) + "/" + name;
		}

		/// <summary>Live2D</summary>
		public static string CHARACTER_LIVE2D(int id)
		{
			return "character/live2d/" + Id(id);
		}

		/// <summary>花園のSpineキャラクター</summary>
		public static string CHARACTER_PAWN(int id)
		{
			return "character/pawn/" + Id(id);
		}

		/// <summary>リップシンク用の音量データ</summary>
		public static string CHARACTER_SOUNDLEVEL(int id)
		{
			// Shares the five-digit id with CHARACTER_SOUNDS, so a character's voice and its level
			// data carry the same number.
			return "character/soundlevel/" + Id(id);
		}

		/// <summary>ボイス</summary>
		public static string CHARACTER_SOUNDS(int id)
		{
			return "character/sounds/" + Id(id);
		}

		/// <summary>ガチャ背景バナー（id は8桁のガチャID）</summary>
		public static string GACHA_BGBANNER(string id)
		{
			// The string id is not padded here, unlike GACHA_SATORIDETAIL, which pads an int
			// itself.
			return "gacha/bgbanner/" + id;
		}

		/// <summary>ガチャ演出の立ち絵（id は5桁の仏ID）</summary>
		public static string GACHA_EFFECT_COMMON_PORTRAIT(string id)
		{
			return "gacha/effect/common/portrait/" + id;
		}

		/// <summary>ガチャの悟り詳細（8桁のガチャID）</summary>
		public static string GACHA_SATORIDETAIL(int id)
		{
			// D8 pads to eight digits: 1234 becomes "00001234".
			return "gacha/satoridetail/" + id.ToString("D8");
		}

		/// <summary>お知らせバナー</summary>
		public static string HOME_NEWS(int id)
		{
			// Example: HOME_NEWS(12) gives "home/news/00012".
			return "home/news/" + Id(id);
		}

		/// <summary>神通演出</summary>
		public static string JINTSU_EFFECT(int id)
		{
			return "jintsu/effect/" + Id(id);
		}

		/// <summary>神通覚醒演出</summary>
		public static string JINTSU_EFFECTAWAKE(int id)
		{
			// Same padding as JINTSU_EFFECT; only the path segment differs.
			return "jintsu/effectawake/" + Id(id);
		}

		/// <summary>イベントクエスト</summary>
		public static string QUEST_EVENT(int id)
		{
			return "quest/event/" + Id(id);
		}

		/// <summary>スチル</summary>
		public static string STILL(string name)
		{
			// name is used as given, with no padding.
			return "still/" + name;
		}

		/// <summary>イベントクエストの背景（イベントごと、アセット名ごと）</summary>
		public static string QUEST_EVENT_EVENTBACKGROUND(int eventId, string name)
		{
			// The event id is padded to five digits and the asset name appended as given.
			return "quest/event/eventbackground/" + Id(eventId) + "/" + name;
		}

		static string Id(int id)
		{
			// D5 pads to at least five digits: 35 gives "00035", 123456 stays "123456", and -5
			// gives "-00005".
			return id.ToString("D5");
		}
	}
}
