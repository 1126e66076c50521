/*
 * Base still entry: Load records the master data and toggles between the still and empty objects.
 * When statusView is true it starts SetImage, which downloads the still's bundle and then loads
 * the sprite named after still_file from it.
 */
using System.Collections;
using CalbeTia;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
public class AlbumStill : MonoBehaviour
{
    [SerializeField]
    public Image image;
    
    [SerializeField]
    public GameObject StillObj;

    [SerializeField]
    public GameObject EmptyObj;
    
    public StillMaster data;

    public void Load(StillMaster data, bool statusView)
    {
        this.data = data;
        if (statusView)
        {
            StartCoroutine(SetImage());
        }
        
        StillObj.SetActive(statusView);
        EmptyObj.SetActive(!statusView);

    }

    /// <summary>
    /// Only hides the object; the data and sprite stay as they were.
    /// </summary>
    public void Clear()
    {
        gameObject.SetActive(false);
    }


    IEnumerator SetImage()
    {
        yield return AssetBundleManager.DownloadAssetBundles(new string[] { AssetbundleID.STILL(data.still_file)});

        image.sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.STILL(data.still_file), data.still_file);
    }


}
}
