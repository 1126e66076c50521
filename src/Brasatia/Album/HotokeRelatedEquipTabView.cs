/*
 * Equipment tab of the character page. It passes the character id and the owned equipment list to
 * RelatedEquipController, then sets up the tab control once the content is in place.
 */
using CalbeTia;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public class HotokeRelatedEquipTabView : MonoBehaviour
    {
        [SerializeField]
        RelatedEquipController relatedEquipController;
        [SerializeField]
        TabController Tab;
        CharaDetailData data;

        public IEnumerator Initialize()
        {
            yield return relatedEquipController.Initialize();
            yield return null;
        }
        public IEnumerator SetView(int hotoke_id, List<AlbumEquipData> albumEquipList)
        {
            yield return relatedEquipController.SetView(hotoke_id, albumEquipList);
            Tab.Initialize();
            yield return null;
        }
    }
}
