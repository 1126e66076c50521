/*
 * Movie still entry whose thumbnail loads synchronously from the album bundle when statusView is
 * true.
 */
using CalbeTia;
using UnityEngine;

namespace Brasatia.Album
{
public class AlbumMovieStill : AlbumStill
{
    private int image_id;
    
    public void Load(int imageId, bool statusView)
    {
        if (statusView)
        {
            SetMovieImage(imageId);    
        }
        
        StillObj.SetActive(statusView);
        EmptyObj.SetActive(!statusView);

    }

    /// <summary>
    /// The asset name appends the id to a prefix, e.g. 3 gives "MovieThumbnail_3".
    /// </summary>
    public void SetMovieImage(int image_id)
    {
        image.sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.ALBUM, $"MovieThumbnail_{image_id}");
    }
}
    
}
