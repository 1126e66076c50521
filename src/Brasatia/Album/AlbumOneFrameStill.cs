/*
 * Still entry given a ready sprite, assigned only when statusView is true; otherwise the empty
 * placeholder shows.
 */
using CalbeTia;
using Brasatia.ItemInventory;
using UnityEngine;

namespace Brasatia.Album
{
public class AlbumOneFrameStill : AlbumStill
{
    private int image_id;
    
    public void Load(Sprite tipImage, bool statusView)
    {

        if (statusView)
        {
            image.sprite = tipImage;
        }
        
        StillObj.SetActive(statusView);
        EmptyObj.SetActive(!statusView);

    }

}
    
}
