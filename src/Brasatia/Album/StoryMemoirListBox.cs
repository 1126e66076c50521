/*
 * One list entry for a story memoir. Load keeps the data for the click handler, shows the scene
 * name and makes the button clickable only when view is true. Clear drops the data and hides the
 * entry.
 */
using CalbeTia.Manager;
using Brasatia.Common.Master;
using Brasatia.Protocol.Album.Get;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public class StoryMemoirListBox : MonoBehaviour
    {
        [SerializeField]
        Text TitleText = null;

        public MemoirData data;
        
        public void Load(MemoirData data, bool view = true)
        {
            this.data = data;

            this.TitleText.text = data.master.name;

            this.GetComponent<UnityEngine.UI.Button>().interactable = view;
        }
        public void Clear()
        {
            this.data = null;

            gameObject.SetActive(false);
        }
    }
}
