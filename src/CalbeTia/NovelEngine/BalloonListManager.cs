/*
 * Keeps the log of speech balloon objects in a scroll view. Each balloon is stored under an
 * integer index in a sorted dictionary that pairs its GameObject with its text data. Initialize
 * must supply the scroll canvas and its content transform before GetListCanvas or GetViewContent
 * are used, because both throw otherwise. Set parents a balloon under the content and names it,
 * Move re-keys it, and Remove and RemoveObject destroy it after clearing its images' sprites.
 * ChangeRect is run as a coroutine after the list changes to refit the content height and scroll
 * to the bottom.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using CalbeTia.Text;
using CalbeTia.NovelEngine.Data;

namespace CalbeTia.NovelEngine
{
    /// <summary>
    /// テキストリスト情報
    /// </summary>
    public class TextInfo
    {
        /// <summary>
        /// 表示用GameObject
        /// </summary>
        public GameObject obj;

        /// <summary>
        /// テキストデータ
        /// </summary>
        public string     data;
        public TextInfo(GameObject obj, string data)
        {
            this.obj         = obj;
            this.data        = data;
        }
    }
    
    /// <summary>
    /// テキストリストを管理します
    /// セリフのGameObjectを引き渡し過去セリフを表示します
    /// </summary>
    public class BalloonListManager : CalbeTia.Object.SingletonMonoBehaviour<BalloonListManager>
    {
        /// <summary>
        /// Text情報を読み込むキャンバス情報
        /// </summary>
        private GameObject      parentCanvas;

        
        /// <summary>
        /// Text情報を読み込むキャンバス情報
        /// </summary>
        private RectTransform   parentContent;

        static float beforeSize = 0f;

        /// <summary>
        /// Text情報
        /// </summary>
        private readonly SortedDictionary<int, TextInfo> texts = new SortedDictionary<int, TextInfo>();

        /// <summary>
        /// テキストを参照する
        /// </summary>
        public static SortedDictionary<int, TextInfo> Texts { get{ return Instance.texts;} }

        /// <summary>
        /// 親キャンバスを参照する
        /// </summary>
        public GameObject ParentCanvas{ get{ return parentCanvas; } }

        /// <summary>
        /// 親コンテンツを参照する
        /// </summary>
        public RectTransform ParentContent{ get{ return Instance.parentContent; } }

        /// <summary>
        /// キャンバスとスクロールビューを更新
        /// </summary>
        /// <param name="obj"></param>
        public static void Initialize(GameObject obj, RectTransform transform)
        {
            // Both references are stored on the singleton instance and shared by all static
            // members.
            Instance.parentCanvas  = obj;
            Instance.parentContent = transform;
        }

        /// <summary>
        /// キャンバスファクト
        /// </summary>
        public static readonly System.Func<GameObject> GetListCanvas = () => {
            // Throws rather than returning null, so callers such as Set and ChangeRect fail at
            // this point when Initialize was never called.
            if (Instance.parentCanvas == null)
            {
                throw new UnityException("parentCanvas is none. call TextInfoManager::Initialize");
            }
            return Instance.parentCanvas;
        };

        /// <summary>
        /// コンテンツファクト
        /// </summary>
        public static readonly System.Func<RectTransform> GetViewContent = () => {
            if (Instance.parentContent == null)
            {
                throw new UnityException("parentContent is none. call TextInfoManager::Initialize");
            }
            return Instance.parentContent;
        };

        /// <summary>
        /// 存在チェック
        /// </summary>
        /// <param name="index"></param>
        public static bool Contains(int index)
        {
            return Texts.ContainsKey(index);
        }

        /// <summary>
        /// リスト取得
        /// </summary>
        /// <param name="index"></param>
        public static Dictionary<int, TextInfo> Fetch(int startIndex, int endIndex)
        {
            // Returns the entries whose keys fall in the inclusive range. For example, keys 1, 3
            // and 5 with range 2 to 5 give 3 and 5; a start above the end gives an empty
            // dictionary.
            Dictionary<int, TextInfo> result = new Dictionary<int, TextInfo>(Instance.texts.Count);
            foreach (KeyValuePair<int, TextInfo> kvp in Instance.texts)
            {
                if (kvp.Key >= startIndex && kvp.Key <= endIndex)
                {
                    result.Add(kvp.Key, kvp.Value);
                }
            }
            return result;
        }

        /// <summary>
        /// GameObject取得
        /// </summary>
        /// <param name="index"></param>
        public static GameObject Get(int index)
        {
            if (!Texts.ContainsKey(index))
            {
                throw new UnityException("There was no specified index. index:" + index);
            }
            return Instance.texts[index].obj;
        }

        /// <summary>
        /// 最終のGameObject取得
        /// </summary>
        public static GameObject GetLast()
        {
            // Works on the content's children rather than on the dictionary. It returns the last
            // child in hierarchy order, or null when there are none.
            if (Instance.parentContent.childCount <= 0) return null;
            int index = Instance.parentContent.childCount;
            return Instance.parentContent.GetChild(index - 1).gameObject;
        }

        /// <summary>
        /// テキストを追加する
        /// </summary>
        /// <param name="textdata"></param>
        /// <param name="text"></param>
        public static void Set(int index, string textdata, GameObject obj)
        {
            // An existing entry at this index is destroyed first, so Set replaces rather than
            // duplicates.
            if (Texts.ContainsKey(index))
            {
                Instance.RemoveObject(index);
            }
            obj.transform.SetParent(GetViewContent().transform);
            obj.name = "Balloon Text " + index;
            obj.layer = LayerMask.NameToLayer("UI");
            
            Texts[index] = new TextInfo(obj, textdata);
        }

        /// <summary>
        /// GameObjectを移動
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        public static GameObject Move(int from, int to)
        {
            // Moving onto an occupied key throws here, and a missing source key throws from the
            // dictionary lookup below.
            if (Texts.ContainsKey(to))
            {
                throw new UnityException(string.Format("already object. from={0},to={1}", from, to));
            }
            var obj = Texts[from].obj;
            obj.name = "Balloon Text " + to;
            obj.layer = LayerMask.NameToLayer("UI");
            Texts[from].obj = obj;
            // The TextInfo is re-keyed under the new index and the old key is dropped without
            // destroying the shared GameObject.
            Texts.Add(to, Texts[from]);
            Texts.Remove(from);
            return obj;
        }

        /// <summary>
        /// テキストを削除する(最終)
        /// </summary>
        public static void RemoveLast()
        {
            // Uses the content's child count minus one as the dictionary key; if no entry has that
            // key, nothing is removed.
            Instance.RemoveObject(Instance.parentContent.childCount - 1);
        }

        /// <summary>
        /// テキストを削除する
        /// </summary>
        /// <param name="index"></param>
        public static void Remove(int index = 0)
        {
            // Index 0 means remove every entry, so an entry stored under key 0 cannot be removed
            // on its own.
            if (index != 0)
            {
                Instance.RemoveObject(index);
            }
            else
            {
                // The keys are copied first because RemoveObject changes the dictionary during the
                // loop.
                var list = new List<int>(Texts.Keys);
                foreach (var key in list)
                {
                    Instance.RemoveObject(key);
                }
            }
        }

        /// <summary>
        /// テキストオブジェクトを削除
        /// </summary>
        /// <param name="index"></param>
        private void RemoveObject(int index)
        {
            Debug.Log("before TextsList:" +  Texts.Count);
            // 存在チェック
            if (!Texts.ContainsKey(index))
            {
                return;
            }
            //メモリから各種情報を削除
            if (Texts[index].obj != null)
            {
                // Sprites on the balloon and on all of its child Images are cleared before the
                // object is destroyed.
                Image[] img = Texts[index].obj.GetComponentsInChildren<Image>();
                foreach (Image i in img)
                {
                    if (i.sprite != null)
                    {
                        i.sprite = null;
                    }
                }
                // Unity destroys the object at the end of the frame, while the dictionary entry is
                // removed right away.
                Destroy(Texts[index].obj);
                Texts[index].obj = null;
            }
            Texts[index] = null;
            Texts.Remove(index);
            Debug.Log("after TextsList:" +  Texts.Count);
        }

        /// <summary>
        /// 表示情報を参照する
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string GetData(int index)
        {
            Debug.Log("current Texts.Count:" + Texts.Count);
            // A missing index gives an empty string instead of an exception; BalloonHide treats
            // that as having no rewind data.
            return Texts.ContainsKey(index) ? Texts[index].data : string.Empty;
        }

        /// <summary>
        /// テキストオブジェクトを更新する
        /// </summary>
        /// <param name="index"></param>
        /// <param name="data"></param>
        public static void SetData(int index, string data)
        {
            // Unlike GetData, updating an absent index throws.
            if (!Texts.ContainsKey(index))
            {
                throw new UnityException(string.Format("not found balloonData. index={0}", index));
            }
            Texts[index].data = data;
        }

        /// <summary>
        /// 吹き出しの高さを変更する
        /// </summary>
        /// <returns></returns>
        public static IEnumerator ChangeRect()
        {
            // Waits until the end of the frame so that newly added or destroyed balloons are
            // included when the layout is recomputed.
            yield return new WaitForEndOfFrame();
            var content = GetViewContent().GetComponent<ContentSizeFitter>();
            // 1度のみ呼び出し
            content.SetLayoutVertical();
            ScrollRect pScrollRect = GetListCanvas().GetComponent<ScrollRect>();
            // Tweens the scroll position from its current value to 0, the bottom of the list, over
            // 0.3 seconds.
            LeanTween.value(pScrollRect.verticalNormalizedPosition, 0, .3f)
                .setOnUpdateRatio((value, ratio) =>
                    {
                        pScrollRect.verticalNormalizedPosition = value;
                    });
        }
    }
}
