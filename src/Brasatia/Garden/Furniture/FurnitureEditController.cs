/*
 * Defines a furniture filter category enum inside a MonoBehaviour whose Start and Update are
 * empty, so adding the component does no work at runtime.
 */
using CalbeTia;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.UI;


namespace Brasatia.Garden.Furniture
{
    public class FurnitureEditController : MonoBehaviour
    {

        /// <summary>
        /// Unlike FurnitureCategory2, this enum starts with two motion entries and has no
        /// OTHER_THAN_FLOOR_REST or LINDEN value.
        /// </summary>
        public enum FilterFurnitureCategoryType
        {
            /// <summary>ギミック有り</summary>
            HAS_MOTION,

            /// <summary>ギミック無し</summary>
            NO_MOTION,

            /// <summary>机，事務機器</summary>
            DESK,


            /// <summary>椅子</summary>
            CHAIR,


            /// <summary>収納</summary>
            STORAGE,


            /// <summary>家電</summary>
            ELECTRONICS,


            /// <summary>小物</summary>
            GOODS,


            /// <summary>カベ，パーティション等</summary>
            PARTITON,


            /// <summary>SET</summary>
            SET,

            /// <summary>布団、寝具</summary>
            BED,

            /// <summary>大物</summary>
            LARGE_ITEM,

            /// <summary>仏具</summary>
            BUTSUGU,

            /// <summary>園芸</summary>
            GARDEN,

        }

        /// <summary>
        /// Unity calls this once, and Update every frame; both bodies are empty.
        /// </summary>
        void Start()
        {

        }

        void Update()
        {

        }
    }
}
