/*
 * Shows the home screen's news banners one after another and remembers which ones the player chose
 * to skip. Initialize restores the saved skip times from PlayerPrefs. ShowNews then walks the news
 * master rows that are open at the server time, shows each banner and waits until the player
 * closes it. SkipNews, called from the banner view, records the time and rewrites the whole saved
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Object;
using Brasatia;
using Brasatia.Common.Master;
using UnityEngine;

public class HomeNews : MonoBehaviour
{
    [SerializeField] public GameObject NewsPrefab;

    private Dictionary<int, DateTime> newsCheckTime = new Dictionary<int, DateTime>();

    public IEnumerator Initialize()
    {
        if (PlayerPrefs.HasKey(SKIP_NEWS))
        {
            m_NewsModelList = GetObject<NewsModelList>(SKIP_NEWS);
            foreach (var each in m_NewsModelList.news)
            {
                // Each saved entry is the banner id and the skip time joined by an underscore; Add
                // throws on a repeated id.
                var data = each.Split(new[] { "_" }, StringSplitOptions.None);
                var id = Int32.Parse(data[0]);
                var dateTime = DateTime.Parse(data[1]);
                newsCheckTime.Add(id, dateTime);
            }
        }

        yield return StartCoroutine(ShowNews());
    }


    private IEnumerator ShowNews()
    {
        DateTime now = SingletonMonoBehaviour<TimeSystemManager>.Instance.Now;
        IEnumerable<NewsMaster> list = from each in MasterDataManager.Data.News
            where (DateTime.Parse(each.open_at).CompareTo(now) <= 0 && !(DateTime.Parse(each.close_at).CompareTo(now) < 0))
            select each;
        foreach (NewsMaster each in list)
        {
            if (newsCheckTime.ContainsKey(each.banner_id))
            {
                if (DateTime.Now < DateTime.Parse(each.open_at) || DateTime.Parse(each.close_at) < DateTime.Now)
                {
                    continue;
                }

                // A skipped banner stays hidden until 24 hours of device time have passed: skipped
                // 23.5 hours ago it is still hidden, and after 24 hours it shows again.
                if ((DateTime.Now - newsCheckTime[each.banner_id]).TotalHours < 24)
                {
                    continue;
                }
            }

            if (each.open_at != null && DateTime.Now < DateTime.Parse(each.open_at))
            {
                continue;
            }

            GameObject newsObj = GameObject.Instantiate(NewsPrefab);
            HeaderManager.SetFrontUI(newsObj);
            newsObj.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            newsObj.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            newsObj.transform.localPosition = Vector3.zero;
            var view = newsObj.GetComponent<HomeNewsView>();
            view.NewsID = each.banner_id;
            view.SkipEvent = new EventDelegate(SkipNews);
            view.NewsSprite.sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.HOME_NEWS(each.banner_id), "window");
            // The loop pauses until the banner object is destroyed, so only one banner is on
            // screen at a time.
            yield return new WaitUntil(() => newsObj == null);
        }
    }

    NewsModelList m_NewsModelList;

    public void SkipNews(int id)
    {
        // The indexer overwrites an earlier skip time for the same banner instead of throwing.
        newsCheckTime[id] = DateTime.Now;

        NewsModelList t = new NewsModelList();
        t.news = new List<string>();
        foreach (var each in newsCheckTime)
        {
            t.news.Add(each.Key + "_" + each.Value.ToString());
        }

        SetObject<NewsModelList>(SKIP_NEWS, t);
    }

    public void ResetPrefs()
    {
        // Only the stored key is removed; newsCheckTime keeps its entries, so a later SkipNews
        // writes them back.
        if (PlayerPrefs.HasKey(SKIP_NEWS))
        {
            PlayerPrefs.DeleteKey(SKIP_NEWS);
        }
    }

    private struct NewsModel
    {
        public int ID;
        public DateTime SkipTime;
    }

    private struct NewsModelList
    {
        public List<string> news;
    }

    /// <summary>
    /// Stores any object as JSON text in PlayerPrefs under the key; GetObject reverses it.
    /// </summary>
    public static void SetObject<T>(string key, T obj)
    {
        string a = JsonUtility.ToJson(obj);
        PlayerPrefs.SetString(key, a);
    }

    public static T GetObject<T>(string key)
    {
        string a = PlayerPrefs.GetString(key);
        T b = JsonUtility.FromJson<T>(a);
        return b;
    }

    private const string SKIP_NEWS = "SkipNews";
}
