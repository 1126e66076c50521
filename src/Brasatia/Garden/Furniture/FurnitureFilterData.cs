/*
 * Holds one set of furniture list filter settings: which arrangement types and which secondary
 * categories are enabled, the sort type, and a sort direction flag. The constructor sorts by name,
 * leaves the direction flag false, and enables every arrangement type and every listed category
 * except LINDEN. FurnitureFilterSettingView reads these dictionaries with the indexer for each
 * enum value, so every value it iterates must have a key here.
 */
using System.Collections.Generic;
using Brasatia.Common.Master;

namespace Brasatia.Garden.Furniture
{
    public class FurnitureFilterData
    {
        /// <summary>
        /// Keyed by category; true means that category is enabled in the filter.
        /// </summary>
        public Dictionary<FurnitureCategory2, bool> curCategory2Flags;
        public Dictionary<FurnitureArrageType, bool> curArrageFlags;
        public FurnitureListSortType sortType;
        /// <summary>
        /// Starts false; the settings view never reads or writes it.
        /// </summary>
        public bool isAscOrDesc;

        public FurnitureFilterData()
        {

            sortType = FurnitureListSortType.NAME;
            isAscOrDesc = false;
            curCategory2Flags = GetNewInstanceOfCategory2Flags();
            curArrageFlags = GetNewInstanceOfArrageFlags();
        }

        private Dictionary<FurnitureArrageType, bool> GetNewInstanceOfArrageFlags()
        {
            var arrangeFlags = new Dictionary<FurnitureArrageType, bool>();

            // Dictionary.Add throws on a duplicate key, so each arrangement type can be listed
            // only once.
            arrangeFlags.Add(FurnitureArrageType.ARRANGE_LIVING, true);
            arrangeFlags.Add(FurnitureArrageType.ARRANGE_GARDEN, true);
            arrangeFlags.Add(FurnitureArrageType.ARRANGE_COMMON_TO_LIVING_AND_GARDEN, true);
            arrangeFlags.Add(FurnitureArrageType.ARRANGE_BATH, true);
            arrangeFlags.Add(FurnitureArrageType.ARRANGE_BACKGROUND, true);

            return arrangeFlags;
        }
        private Dictionary<FurnitureCategory2, bool> GetNewInstanceOfCategory2Flags()
        {
            var _curCategory2Flags = new Dictionary<FurnitureCategory2, bool>();

            _curCategory2Flags.Add(FurnitureCategory2.OTHER_THAN_FLOOR_REST, true);
            _curCategory2Flags.Add(FurnitureCategory2.DESK, true);
            _curCategory2Flags.Add(FurnitureCategory2.CHAIR, true);
            _curCategory2Flags.Add(FurnitureCategory2.STORAGE, true);
            _curCategory2Flags.Add(FurnitureCategory2.ELECTRONICS, true);
            _curCategory2Flags.Add(FurnitureCategory2.GOODS, true);
            _curCategory2Flags.Add(FurnitureCategory2.PARTITION, true);
            _curCategory2Flags.Add(FurnitureCategory2.SET, true);
            _curCategory2Flags.Add(FurnitureCategory2.BED, true);
            _curCategory2Flags.Add(FurnitureCategory2.LARGE_ITEM, true);
            _curCategory2Flags.Add(FurnitureCategory2.BUTSUGU, true);
            _curCategory2Flags.Add(FurnitureCategory2.GARDEN, true);
            // LINDEN is the only category that starts disabled. The settings view has no toggle
            // for it and always writes it back as false.
            _curCategory2Flags.Add(FurnitureCategory2.LINDEN, false);
            
            return _curCategory2Flags;

        }


    }
}
