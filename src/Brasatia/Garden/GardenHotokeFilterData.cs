/*
 * Holds the saved choices for filtering and sorting the hotoke list: per-element and per-type
 * flags, a sort type, and paired on/off toggles for party membership, jintu and jinza. A new
 * instance starts with sorting by level and every flag and toggle set to true.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Brasatia.Garden
{
    public class GardenHotokeFilterData
    {
        private const int ELEMENT_TYPE_NUM = 5;
        private const int HOTOKE_TYPE_NUM = 4;

        /// <summary>
        /// 本尊バディ並び順選択の保存データ
        /// </summary>
        public List<bool> savedHotokeTypes;

        /// <summary>
        /// 本尊属性選択の保存データ
        /// </summary>
        public List<bool> savedElementTypes;

        /// <summary>
        /// ソート並び順選択の保存データ
        /// </summary>
        public GardenHotokeSortType savedSortType;

        /// <summary>
        /// パーティメンバー選択トグルの保存データ
        /// </summary>
        public bool savedInPartyMemberIsOn;
        public bool savedNotPartyMemberIsOn;

        /// <summary>
        /// 陣図選択の保存データ
        /// </summary>
        public bool savedHaveJintuIsOn; 
        public bool savedNotHaveJintuIsOn;

        /// <summary>
        /// 陣座選択の保存データ
        /// </summary>
        public bool savedHaveJinzaIsOn;
        public bool savedNotHaveJinzaIsOn;

        public GardenHotokeFilterData()
        {
            savedSortType = GardenHotokeSortType.LEVEL;

            // The lists have fixed lengths of five and four, so code that reads them by index must
            // stay within these counts.
            savedElementTypes = new List<bool> ( Enumerable.Repeat(true, ELEMENT_TYPE_NUM) );
            savedHotokeTypes = new List<bool>( Enumerable.Repeat(true, HOTOKE_TYPE_NUM) );

            savedInPartyMemberIsOn = true;
            savedNotPartyMemberIsOn = true;

            savedHaveJintuIsOn = true;
            savedNotHaveJintuIsOn = true;

            savedHaveJinzaIsOn = true;
            savedNotHaveJinzaIsOn = true;
        }
    }
}
