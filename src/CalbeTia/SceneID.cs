/*
 * Names each scene by a string constant, so code that changes scene passes one shared spelling
 * instead of a literal. The value is the only link to the scene itself, so renaming a scene means
 * changing its value here.
 */
namespace CalbeTia
{
	/// <summary>
	/// シーン名定義
	/// The values are the Unity scene names that SceneSystemManager.ChangeScene loads.
	/// </summary>
	public static class SceneID
	{
		public const string BOOT = "Boot";
		/// <summary>
		/// The critical error dialog's default message tells the player they are going back to the
		/// title screen.
		/// </summary>
		public const string TITLE = "Title";
		public const string HOME = "Home";
		public const string QUEST = "Quest";
		public const string BATTLE = "Battle";
		public const string FORMATION = "Formation";
		public const string UPGRADE = "Upgrade";
		public const string GACHATOP = "GachaTop";
		public const string GACHA_EFFECT = "GachaEffect";
		public const string GARDEN = "Garden";
		public const string SHOP = "Shop";
		public const string ALBUM = "Album";
		public const string FRIEND = "Friend";
		public const string TUTORIAL = "Tutorial";
		public const string CHARACTERJOIN = "CharacterJoin";
		public const string CHARACTERSELECT = "CharacterSelect";
		public const string ITEMINVENTORY = "ItemInventory";
		public const string MISSION = "Mission";
		public const string PROFILE = "Profile";
		public const string SCENERY = "Scenery";
		public const string ADV = "Adv";
		public const string DOWNLOAD = "Download";
		public const string PARTNER = "Partner";
	}
}
