/*
 * Album screen with one list controller per tab, plus static lookups that turn master ids into
 * display text. Initialize awaits each list controller's setup in a fixed sequence and Release
 * tears them all down. The tab strip is set up separately through TabInitialize once the data is
 * in place. The name lookups return an empty string for any id they cannot map, so callers can
 * show the result directly.
 */
using System.Collections;
using CalbeTia.MVC;
using Brasatia.Common.Master;

namespace Brasatia.Album
{
    /// <summary>
    /// アルバム画面（タブと各一覧）
    /// </summary>
    public class AlbumView : ViewBase
    {
        // タブ（並びは AlbumTabType）
        public TabController ViewTab;

        public HotokeListController hotokeListController;
        public EnemyListController enemyListController;
        public EquipListController equipListController;
        public SeatListController seatListController;
        public MemoirListController memoirListController;
        public AlbumStillListController albumStillListController;

        // 属性名（マスタの element、1から）
        static readonly string[] ElementNames = { "地", "水", "火", "風", "空" };

        // 仏の種類名（マスタの type、1から）
        static readonly string[] HotokeTypeNames = { "如来", "菩薩", "明王", "天" };

        /// <summary>
        /// エリア名（クエストエリアマスタ）
        /// </summary>
        public static string GetAreaName(int area_id)
        {
            // Linear search of the quest area master: the first row with a matching area_id wins,
            // and an unknown id yields an empty string.
            var area = MasterDataManager.Data.QuestArea.Find(a => a.area_id == area_id);
            return (area == null) ? string.Empty : area.name;
        }

        public static string GetElementName(int element)
        {
            // Master values are 1-based, so element 3 reads ElementNames[2]. Zero, negatives and
            // anything past 5 give an empty string.
            return (0 < element && element <= ElementNames.Length) ? ElementNames[element - 1] : string.Empty;
        }

        public static string GetHotokeTypeName(int type)
        {
            // Same 1-based mapping as GetElementName, over four names: type 4 gives the last entry
            // and type 5 an empty string.
            return (0 < type && type <= HotokeTypeNames.Length) ? HotokeTypeNames[type - 1] : string.Empty;
        }

        /// <summary>
        /// タブはデータが揃ってから初期化する（AlbumController）
        /// </summary>
        public void TabInitialize()
        {
            ViewTab.Initialize();
        }

        protected override IEnumerator Initialize()
        {
            // Each controller finishes before the next one starts, because every call is yielded
            // in turn.
            yield return hotokeListController.Initialize();
            yield return enemyListController.Initialize();
            yield return equipListController.Initialize();
            yield return seatListController.Initialize();
            yield return memoirListController.Initialize();
            yield return albumStillListController.Initialize();
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
            hotokeListController.Release();
            enemyListController.Release();
            equipListController.Release();
            seatListController.Release();
            memoirListController.Release();
            albumStillListController.Release();
        }
    }
}
