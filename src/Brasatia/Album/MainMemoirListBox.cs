/*
 * One box of the main list, titled with the area name of its scene group.
 */
namespace Brasatia.Album
{
    using Brasatia.Common.Master;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using UnityEngine;
    using UnityEngine.UI;

    public class MainMemoirListBox : MonoBehaviour
    {
        [SerializeField]
        private Text TitleText;

        public List<SceneMaster> dataList;

        /// <summary>
        /// dataList must be non-empty, because its first scene's area_id gives the title; view sets
        /// whether the box can be clicked, and id is not read.
        /// </summary>
        public void Load(List<SceneMaster> dataList, bool view, int id)
        {
            this.dataList = dataList;
            this.TitleText.text = AlbumView.GetAreaName(dataList.First().area_id);
            base.GetComponent<UnityEngine.UI.Button>().interactable = view;
        }

        public void Clear()
        {
            // Empties the list object given to Load, so any other holder of that list sees it
            // emptied too.
            this.dataList.Clear();
            this.dataList = null;
            base.gameObject.SetActive(false);
        }
    }
}
