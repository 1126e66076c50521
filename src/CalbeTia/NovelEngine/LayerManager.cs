/*
 * Owns the novel screen's UI objects as numbered layers from 0 to 10000, kept in a sorted
 * dictionary on a singleton. Initialize supplies the parent canvas and clears old layers. Get, Set
 * and Move create, adopt or renumber layer objects, and the Remove overloads destroy them and
 * unload their sprites. UpdateSort then reorders siblings so that index order becomes drawing
 * order. Each layer also carries a type, a data string and an effect string for callers.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia.Object;

namespace CalbeTia.NovelEngine
{
  /// <summary>
  /// レイヤー情報
  /// </summary>
  public class LayerInfo
  {
    public GameObject obj;
    public LayerItem item;
    /// <summary>
    /// data holds free text set by callers, such as the tab-joined command that Cutin.Restore
    /// stores.
    /// </summary>
    public string data;
    public string effect;

    public LayerInfo(GameObject obj, LayerItem item, string data = "", string effect = "")
    {
      this.obj = obj;
      this.item = item;
      this.data = data;
      this.effect = effect;
    }
  }

  /// <summary>
  /// レイヤー管理
  /// </summary>
  public class LayerManager : SingletonMonoBehaviour<LayerManager>
  {
    private GameObject [] parentCanvas;
    /// <summary>
    /// Keys are sorted ascending, and UpdateSort relies on this to draw lower indexes behind higher
    /// ones.
    /// </summary>
    private readonly SortedDictionary<float, LayerInfo> layers = new SortedDictionary<float, LayerInfo>();

    public static SortedDictionary<float, LayerInfo> Layers
    {
      get
      {
        return Instance.layers;
      }
    }

    /// <summary>
    /// The index is ignored, and every layer goes to the first canvas. Initialize must run first,
    /// and an empty canvas array only fails at this point.
    /// </summary>
    public static readonly Func<float, GameObject> GetCanvas = (float index) => {
      if (Instance.parentCanvas.Length == 0) {
        throw new UnityException("parentCanvas is none. call LayerManager::Initialize");
      }
      return Instance.parentCanvas[0];
    };

    public GameObject [] ParentCanvas
    {
      get
      {
        return parentCanvas;
      }
    }

    public static void Initialize(GameObject [] objs)
    {
      // Arrays containing any null entry are rejected before anything changes.
      if (Array.IndexOf<GameObject>(objs, null) != -1) {
        throw new IndexOutOfRangeException(string.Format("game object is null. length={0}", objs.Length));
      }
      Instance.parentCanvas = objs;
      // Re-initializing destroys every existing layer, so no layer is left under an old canvas.
      Remove();
    }

    public static void Initialize(GameObject obj)
    {
      Initialize(new GameObject [] { obj });
    }

    private static void ValidateIndex(float index)
    {
      // Bounds are inclusive: 0 and 10000 are valid, but 10000.5 is not.
      if (index < 0f || index > 10000f) {
        throw new IndexOutOfRangeException(string.Format("layer index between {0} and {1}. value={2}", 0f, 10000f, index));
      }
    }

    /// <summary>
    /// レイヤーが存在しているかを判定する
    /// </summary>
    /// <param name="index">存在しているか確認したいインデックス</param>
    /// <returns>存在ているか</returns>
    public static bool Contains( float index ){
      return LayerManager.Layers.ContainsKey(index);
    }

    /// <summary>
    /// インデックスを指定してレイヤー情報を返す
    /// </summary>
    /// <param name="startIndex">取得するレイヤーの始点</param>
    /// <param name="endIndex">取得するレイヤーの終点</param>
    /// <param name="item">取得するレイヤーの種類</param>
    public static Dictionary<float, LayerInfo> Fetch(float startIndex, float endIndex, LayerItem item = LayerItem.ANY)
    {
      // Returns a new dictionary that does not keep index order. Callers can remove layers while
      // walking its keys without touching the live sorted collection.
      Dictionary<float, LayerInfo> layerList = new Dictionary<float, LayerInfo>(Instance.layers.Count);
      foreach (KeyValuePair<float, LayerInfo> layer in Instance.layers) {
        // Both ends are inclusive, and ANY matches every type.
        if ((layer.Key >= startIndex && layer.Key <= endIndex) && (item == LayerItem.ANY || item == layer.Value.item)) {
          layerList.Add(layer.Key, layer.Value);
        }
      }
      return layerList;
    }

    /// <summary>
    /// 種類で検索
    /// </summary>
    public static Dictionary<float, LayerInfo> Fetch(LayerItem item = LayerItem.ANY)
    {
      return Fetch(0, 10000, item);
    }

    /// <summary>
    /// インデックスを指定してレイヤーゲームオブジェクトを返す
    /// </summary>
    /// <typeparam name="T">Unityの標準UIで描画オブジェクト</typeparam>
    /// <param name="item">レイヤーの種類</param>
    /// <param name="index">取得したいレイヤーID</param>
    /// <returns>GameObject</returns>
    public static GameObject Get<T>(LayerItem item, float index) where T : MaskableGraphic
    {
      ValidateIndex(index);
      // An existing layer is returned as is, whatever its type or graphic class T.
      if (Layers.ContainsKey(index)) {
        return Instance.layers[index].obj;
      }
      GameObject gameObject;
      {
        gameObject = new GameObject();
        gameObject.transform.parent = GetCanvas(index).transform;
        gameObject.name = "Novel Layer " + index;
        RectTransform rectTransform = gameObject.AddComponent<RectTransform>();
        rectTransform.sizeDelta = Vector2.zero;
        rectTransform.localScale = Vector3.one;
        rectTransform.localPosition = Vector3.zero;

        T image = gameObject.AddComponent<T>();
        image.color = new Color(1f, 1f, 1f, 1f);
        // Turning raycastTarget off keeps the layer from catching pointer input meant for objects
        // behind it.
        image.raycastTarget = false;
        gameObject.layer = LayerMask.NameToLayer("UI");
      }
      Layers[index] = new LayerInfo(gameObject, item);
      return gameObject;
    }

    /// <summary>
    /// インデックスを指定してレイヤーを返す
    /// </summary>
    /// <param name="index">レイヤーID</param>
    /// <returns>GameObject</returns>
    public static GameObject Get(float index)
    {
      ValidateIndex(index);
      if (!Layers.ContainsKey(index)) {
        throw new UnityException("not found layer. index=" + index);
      }
      return Instance.layers[index].obj;
    }

    /// <summary>
    /// 設定
    /// </summary>
    public static void Set(float index, LayerItem item, GameObject obj)
    {
      ValidateIndex(index);
      if (Layers.ContainsKey(index)) {
        // Set replaces any layer at the index, destroying its object and unloading its sprites.
        Instance.RemoveLayer(index);
      }
      // SetParent with its default argument keeps the object's world position, so obj is not moved
      // to the canvas origin.
      obj.transform.SetParent( LayerManager.GetCanvas(index).transform );
      obj.name = "Novel Layer " + index;
      obj.layer = LayerMask.NameToLayer("UI");
      Layers[index] = new LayerInfo(obj, item);
    }

    public static GameObject Move(float fromIndex, float toIndex)
    {
      ValidateIndex(fromIndex);
      ValidateIndex(toIndex);
      // Moving onto an occupied index throws. fromIndex must exist, or the lookup below throws.
      if (Layers.ContainsKey(toIndex)) {
        throw new UnityException( string.Format( "already layer. from={0},to={1}", fromIndex, toIndex ) );
      }
      GameObject target = Layers[fromIndex].obj;
      target.name = "Novel Layer " + toIndex;
      target.layer = LayerMask.NameToLayer("UI");
      Layers[fromIndex].obj = target;
      // The new key shares the same LayerInfo, and the old key is then dropped without destroying
      // the object. The object's sibling order stays as it was until UpdateSort runs.
      Layers.Add(toIndex, Layers[fromIndex]);
      Instance.RemoveLayer(fromIndex, false);
      return target;
    }

    /// <summary>
    /// レイヤーを削除する
    /// </summary>
    public static void Remove( float index ){
      Instance.RemoveLayer( index );
    }

    /// <summary>
    /// 全レイヤーを削除する
    /// </summary>
    public static void Remove()
    {
      // 全レイヤーを削除
      LayerManager.Remove(0, 10000, LayerItem.ANY);
    }

    /// <summary>
    /// 指定の範囲のレイヤーを削除する
    /// </summary>
    public static void Remove(float startIndex, float endIndex, LayerItem item = LayerItem.ANY)
    {
      Dictionary<float, LayerInfo> removeLayer = Fetch(startIndex, endIndex, item);
      Instance.RemoveLayers(removeLayer.Keys.ToArray());
    }

    public static void Remove(LayerItem item)
    {
      Remove(0, 10000, item);
    }

    private void RemoveLayer(float index, bool deleteObject = true)
    {
      ValidateIndex(index);
      // Unknown indexes are ignored, but out-of-range ones still throw in ValidateIndex.
      if (layers.ContainsKey(index) == false) {
        return;
      }

      if (deleteObject && Layers[index].obj != null) {
        Image [] imgs = Layers[index].obj.GetComponentsInChildren<Image>();
        foreach (Image img in imgs) {
          if (img.sprite == null) { continue; }
          // Sprites are unloaded only for background, character, cut-in and still layers; other
          // types just drop the sprite reference.
          if (
            Layers[index].item == LayerItem.BACKGROUND ||
            Layers[index].item == LayerItem.CHARACTER  ||
            Layers[index].item == LayerItem.CUTIN      ||
            Layers[index].item == LayerItem.STEEL
            ) {
            Resources.UnloadAsset(img.sprite);
          }
          img.sprite = null;
        }
        // Destroy takes effect at the end of the frame, so the object can still be found until
        // then.
        Destroy(Layers[index].obj);
        Layers[index].obj = null;
      }

      Layers[index] = null;
      Layers.Remove(index);
    }

    private void RemoveLayers(float[] indexs, bool deleteObject = true)
    {
      foreach (float index in indexs) {
        RemoveLayer(index, deleteObject);
      }
    }

    public static void UpdateSort()
    {
      int idx = 0;
      // Walks the layers in ascending index order and assigns sibling positions 0, 1, 2 and so on,
      // so a higher index is drawn on top. Every layer must have a live object.
      foreach( LayerInfo layer in Layers.Values ){
        layer.obj.GetComponent<Transform>().SetSiblingIndex(idx);
        idx++;
      }
    }

    public static LayerItem GetItem( float index )
    {
      // An absent layer reports NONE instead of throwing.
      return Instance.layers.ContainsKey(index)? Instance.layers[index].item: LayerItem.NONE;
    }

    public static string GetData( float index )
    {
      // An absent layer reads as an empty string.
      return Instance.layers.ContainsKey(index)? Instance.layers[index].data: string.Empty;
    }

    public static void SetData( float index, string data )
    {
      ValidateIndex( index );
      // Unlike GetData, writing to an absent layer throws.
      if( !Instance.layers.ContainsKey(index) ){
        throw new UnityException( string.Format("not found layer. index={0}", index) );
      }
      Instance.layers[index].data = data;
    }

    public static string GetEffect( float index )
    {
      return Instance.layers.ContainsKey( index )? Instance.layers[index].effect: string.Empty;
    }

    public static void SetEffect( float index, string data )
    {
      // Expects the layer to exist already. There is no range check here, and an absent index
      // throws from the dictionary lookup.
      Instance.layers[index].effect = data;
    }
  }
}
