/*
 * Loads every sprite under Resources "Download" and creates one icon per sprite, in numeric name
 * order. Each click opens that sprite in the view.
 */
using System.Linq;
using UnityEngine;

namespace Brasatia.Album
{
    public class OneFrameStillListViewController : MonoBehaviour
    {
        public OneFrameStillListView view;

        public void Initialize()
        {
            SetList();
            this.view.Initialize();
        }

        public void SetList()
        {
            // Names are ordered as integers, so "2" comes before "10". A name that is not a number
            // makes int.Parse throw when the foreach enumerates.
            var sprites = Resources.LoadAll<Sprite>("Download").OrderBy(a => int.Parse(a.name));
            foreach(var tipImage in sprites)
            {
                AlbumOneFrameStill icon = Instantiate(view.iconPref, view.iconHolder.transform);
                icon.GetComponent<AlbumOneFrameStill>().Load(tipImage, true);

                icon.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                {
                    // The foreach variable is captured per iteration, so each icon shows its own
                    // sprite.
                    this.view.ShowView(tipImage);
                });
            }

        }
    }
}
