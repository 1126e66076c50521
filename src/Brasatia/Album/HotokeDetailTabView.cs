/*
 * Fills the detail tab's texts for one character. Type and element numbers go through AlbumView's
 * name lookups, and description, voice and artist are copied straight from the master record.
 */
using CalbeTia;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public class HotokeDetailTabView : MonoBehaviour
    {
        [SerializeField]
        Text TypeName;
        [SerializeField]
        Text ElementName;
        [SerializeField]
        Text Description;
        [SerializeField]
        Text Voice;
        [SerializeField]
        Text Artist;

        AlbumHotokeData data;



        public IEnumerator Initialize()
        {
            yield return null;
        }
        /// <summary>
        /// Needs data.master to be set. Each call overwrites all five texts.
        /// </summary>
        public IEnumerator SetView(AlbumHotokeData data)
        {

            this.data = data;
            TypeName.text = AlbumView.GetHotokeTypeName(data.master.type);
            ElementName.text = AlbumView.GetElementName(data.master.element);
            Description.text = data.master.description;
            Voice.text = data.master.voice;
            Artist.text = data.master.artist;
            yield return null;
        }
    }
}
