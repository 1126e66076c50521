/*
 * Places character art on UI layers in three forms. Plain portraits become a single Image,
 * part-based portraits become a prefab whose child Images receive body and part sprites, and
 * Live2D models become a prefab under a new wrapper object. The X position comes from GetPosX,
 * which maps a signed position code onto a configured table. Size and Y come from the
 * character_adjust row for that image and size code when one exists, or else from fixed presets
 * per size code. Both lookup tables are loaded on first use and cached in static fields. Restore,
 * RestoreLive2D and Update work from tab-separated command records on layers numbered 300 plus the
 * character slot.
 */
using UnityEngine;
using System.Collections.Generic;
using CalbeTia.Text;
using System.Linq;
using System;
using System.Text.RegularExpressions;

namespace CalbeTia.NovelEngine
{
    /// <summary>
    /// キャラクタ
    /// </summary>
    public class Character : CalbeTia.Object.SingletonObject<CharacterImpl>
    {
        /// <summary>
        /// Cached character_adjust rows, keyed by image code and size code joined with @, for
        /// example 10@2.
        /// </summary>
        protected static Dictionary<string, string[]>  adjustData = null;
        /// <summary>
        /// Cached character_parts rows keyed by image code. As used below, column 1 names the
        /// prefab, column 2 the part bundle suffix, column 3 the part object names, and column 4
        /// the default part indexes.
        /// </summary>
        protected static Dictionary<string, string[]> partsData = null;

        /// <summary>
        /// 立ち絵を追加する
        /// </summary>
        /// <param name="layerId">レイヤーID</param>
        /// <param name="imgCode">画像ID</param>
        /// <param name="sizeCode">サイズ種別</param>
        /// <param name="positionCode">表示位置</param>
        /// <param name="partsCode">パーツ</param>
        /// <param name="alpha">透明度</param>
        public static GameObject LoadLayer(
            float layerId,
            string imgCode,
            int sizeCode,
            int positionCode,
            string partsCode,
            float alpha = 1f)
        {
            // Any existing object on the layer is removed first, so the slot holds only the new
            // portrait.
            if (LayerManager.Contains(layerId))
            {
                LayerManager.Remove(layerId);
            }

            Sprite           s     = Instance.Load<Sprite>(imgCode);
            string[]         parts = GetPartsData(imgCode);

            // プレハブとして保存
            GameObject obj;
            // A portrait without a parts row becomes one Image sized to its sprite; a portrait
            // with a row instantiates the prefab named in the row's second column.
            if (parts.Length == 0)
            {
                obj = LayerManager.Get<UnityEngine.UI.Image>(LayerItem.CHARACTER, layerId);
                obj.GetComponent<RectTransform>().sizeDelta = new Vector2(s.rect.width, s.rect.height);
                obj.GetComponent<UnityEngine.UI.Image>().sprite = s;
                Resize(imgCode, sizeCode, positionCode, obj.GetComponent<RectTransform>());
            }
            else
            {
                var prefab = AssetBundleManager.LoadAsset<GameObject>("character_prefab", parts[1]);
                obj = GameObject.Instantiate(prefab);

                // 差分情報
                LoadPartsImage(obj, s, parts, partsCode);
                LayerManager.Set(layerId, LayerItem.CHARACTER, obj);

                Resize(imgCode, sizeCode, positionCode, obj.GetComponent<RectTransform>());
            }

            // キャラ画像情報
            if (alpha != 1f)
            {
                // Alpha is applied only when it differs from 1, and then to every Image in the
                // object, parts included.
                Utility.SetImageAlpha(obj.transform.GetComponentsInChildren<UnityEngine.UI.Image>(), alpha);
            }

            return obj;
        }

        /// <summary>
        /// Live2Dを追加する
        /// </summary>
        /// <param name="layerId">レイヤーID</param>
        /// <param name="imgCode">画像ID</param>
        /// <param name="sizeCode">サイズ種別</param>
        /// <param name="position">表示位置</param>
        /// <param name="faceCode">表情差分</param>
        /// <param name="alpha">透明度</param>
        public static GameObject LoadLayerLive2D(
            float layerId,
            string imgCode,
            int sizeCode,
            int position,
            int faceCode,
            float alpha = 1f)
        {
            string     abName = string.Empty;
            GameObject prefab = null;

            // mainIDを5桁に成型
            // 例）2_2　→　00002_2_prefab
            if (imgCode.Contains('_'))
            {
                // Example: imgCode 2_2 gives mainId 2, padded to 00002, so the asset
                // 00002_2_prefab is loaded. Without an underscore, 15 becomes 00015_prefab.
                var mainId = int.Parse(imgCode.Substring(0, imgCode.IndexOf('_')));
                var mainIdToSix = string.Format("{0:D5}", mainId);
                abName = string.Format("{0}_{1}", mainIdToSix, imgCode.Substring(imgCode.IndexOf('_') + 1));
                prefab = AssetBundleManager.LoadAsset<GameObject>(
                    NovelEngineConfigure.ADV_BUNDLE_IN_CHARACTER_LIVE2D2(mainId),
                    string.Format("{0}_prefab", abName)
                );
            }
            else
            {
                abName = string.Format("{0:D5}", int.Parse(imgCode));
                prefab = AssetBundleManager.LoadAsset<GameObject>(
                    NovelEngineConfigure.ADV_BUNDLE_IN_CHARACTER_LIVE2D(int.Parse(imgCode)),
                    string.Format("{0}_prefab", abName)
                );
            }

            var obj = GameObject.Instantiate(prefab);
            GameObject objNew = new GameObject();
            // The model is placed under a new parent, and LayerManager owns that wrapper.
            // ChangeFaceModeLive2D relies on the model being the wrapper's first child.
            obj.transform.parent = objNew.transform;
            objNew.transform.localScale = Vector3.one;
            // Starts at Y -11 and Z 99; ResizeForLive2D below replaces this position.
            objNew.transform.localPosition = new Vector3(GetPosX(position), -11f, 99f);
            LayerManager.Set(layerId, LayerItem.LIVE2D, objNew);

            Animator a = obj.GetComponent<Animator>();
            // 表情データの再設定が効かないので強制リセット
            if (a.GetInteger(NovelEngineConfigure.ADV_LIVE2D_PARAMETER) != 0)
            {
                a.SetInteger(NovelEngineConfigure.ADV_LIVE2D_PARAMETER, 0);
            }

            // 表情差分データ
            a.SetInteger(NovelEngineConfigure.ADV_LIVE2D_PARAMETER, faceCode);

            // サイズ調整
            ResizeForLive2D(LayerItem.LIVE2D, imgCode, sizeCode, position, objNew.transform);

            // Returns the model instance, not the wrapper registered on the layer.
            return obj;
        }

        /// <summary>
        /// 表情変更
        /// </summary>
        /// <param name="layerId"></param>
        /// <param name="faceMode"></param>
        public static void ChangeFaceModeLive2D(float layerId, int faceMode)
        {
            if (!LayerManager.Contains(layerId))
            {
                throw new UnityException("target layer is not found. layerId:" + layerId);
            }

            GameObject layer = LayerManager.Get(layerId);
            // Looks up the Animator on the first child, which is the model placed there by
            // LoadLayerLive2D.
            Animator animator = layer.transform.GetChild(0).GetComponent<Animator>();
            animator.SetInteger(NovelEngineConfigure.ADV_LIVE2D_PARAMETER, faceMode);
        }

        /// <summary>
        /// 画像を読み込む
        /// </summary>
        /// <param name="id">画像ID</param>
        /// <return>ロード済みのデータ</return>
        public static Sprite LoadImage(string id)
        {
            return Instance.Load<Sprite>(id);
        }

        /// <summary>
        /// 画像位置からX座標に変換
        /// </summary>
        public static float GetPosX(int code)
        {
            var posData = NovelEngineConfigure.ADV_BUNDLE_CHARACTER_POSX;
            // Example: with a five-entry table the offset is 2, so codes -2 to 2 map to indexes 0
            // to 4, and code 3 throws.
            var offset  = (posData.Length - 1) / 2;
            var arrIndex = code + offset;
            if (arrIndex < 0 || posData.Length <= arrIndex)
            {
                throw new UnityException("invalid position code. value=" + code);
            }

            return posData[arrIndex];
        }

        /// <summary>
        /// リサイズ
        /// </summary>
        /// <param name="trans"></param>
        public static void Resize(string imgCode, int size, int position, RectTransform transform)
        {
            string[]        adjust = GetAdjustData(imgCode, size);

            // A matching adjust row takes precedence: its second column is used as Y and its third
            // as a uniform scale. Otherwise size codes 1 to 4 use the configured Y with scales 1,
            // 0.95, 0.6 and 0.5, and any other code throws.
            if (adjust.Length != 0)
            {
                var x = float.Parse(adjust[1]);
                var scale = float.Parse(adjust[2]);

                transform.localPosition = new Vector3(GetPosX(position), x, 0);
                transform.localScale    = new Vector3(scale, scale, 1);
            }
            else
            {
                if (size == 1)
                {
                    transform.localPosition = new Vector3(GetPosX(position), NovelEngineConfigure.ADV_BUNDLE_PORTRAIT_POSY(size), 0);
                    transform.localScale    = new Vector3(1, 1, 1);
                }
                else if (size == 2)
                {
                    transform.localPosition = new Vector3(GetPosX(position), NovelEngineConfigure.ADV_BUNDLE_PORTRAIT_POSY(size), 0);
                    transform.localScale    = new Vector3(0.95f, 0.95f, 1);
                }
                else if (size == 3)
                {
                    transform.localPosition = new Vector3(GetPosX(position), NovelEngineConfigure.ADV_BUNDLE_PORTRAIT_POSY(size), 0);
                    transform.localScale    = new Vector3(0.6f, 0.6f, 1);
                }
                else if (size == 4)
                {
                    transform.localPosition = new Vector3(GetPosX(position), NovelEngineConfigure.ADV_BUNDLE_PORTRAIT_POSY(size), 0);
                    transform.localScale    = new Vector3(0.5f, 0.5f, 1);
                }
                else
                {
                    throw new UnityException("invalid size. value=" + size);
                }
            }
        }
        public static void ResizeForLive2D(LayerItem item, string imgCode, int size, int position, Transform transform)
        {
            // Each size code has a fixed Y and Z. Scale is changed only for the LIVE2D item: 77.6,
            // 90, 47.6 and 37.6 for sizes 1 to 4. Other codes throw.
            if (size == 1)
            {
                transform.localPosition = new Vector3(GetPosX(position), -250, -57.6f);
                if (item == LayerItem.LIVE2D)
                {
                    transform.localScale = new Vector3(77.6f, 77.6f, 77.6f);
                }
            }
            else if (size == 2)
            {
                transform.localPosition = new Vector3(GetPosX(position), -119, 0);
                if (item == LayerItem.LIVE2D)
                {
                    transform.localScale = new Vector3(90f, 90f, 90f);
                }
            }
            else if (size == 3)
            {
                transform.localPosition = new Vector3(GetPosX(position), -20f, 0);
                if (item == LayerItem.LIVE2D)
                {
                    transform.localScale = new Vector3(47.6f, 47.6f, 47.6f);
                }
            }
            else if (size == 4)
            {
                transform.localPosition = new Vector3(GetPosX(position), 0, 0);
                if (item == LayerItem.LIVE2D)
                {
                    transform.localScale = new Vector3(37.6f, 37.6f, 37.6f);
                }
            }
            else
            {
                throw new UnityException("invalid size. value=" + size);
            }
        }

        /// <summary>
        /// 立ち絵情報にロールバックする
        /// </summary>
        /// <param name="command"></param>
        public static void Restore(string[] command)
        {
            // The slot number is offset by 300 to get the layer, so slot 2 becomes layer 302. A
            // sixth field, if present, is the parts code; otherwise LoadPartsImage uses the
            // table's default indexes.
            float layerNo = 300f + float.Parse(command[1]);
            string img = command[2];
            int size = int.Parse(command[3]);
            int pos = int.Parse(command[4]);
            string parts = command.Length >= 6 ? command[5] : string.Empty;
            LoadLayer(layerNo, img, size, pos, parts);
            // The whole record is stored tab-joined on the layer, so the layer keeps the command
            // it was restored from.
            LayerManager.SetData(layerNo, string.Join("\t", command));
        }

        /// <summary>
        /// 立ち絵情報Live2Dにロールバックする
        /// </summary>
        /// <param name="command"></param>
        public static void RestoreLive2D(string[] command)
        {
            float layerNo = 300f + float.Parse(command[1]);
            string img = command[2];
            int size = int.Parse(command[3]);
            int pos = int.Parse(command[4]);
            // A Live2D record must have a sixth field, the expression code.
            int faceCode = int.Parse(command[5]);
            LoadLayerLive2D(layerNo, img, size, pos, faceCode);
            LayerManager.SetData(layerNo, string.Join("\t", command));
        }

        /// <summary>
        /// 表示更新を取得する
        /// </summary>
        /// <returns></returns>
        public static Vector3 GetUpdateToPos(Vector3 pos, int type, string[] values)
        {
            // Type 2 takes explicit X and Y from fields 1 and 2. Any other type takes a position
            // code from field 1 and changes only X.
            if (type == 2)
            {
                pos.x = float.Parse(values[1]);
                pos.y = float.Parse(values[2]);
            }
            else
            {
                pos.x = GetPosX(int.Parse(values[1]));
            }
            return pos;
        }

        /// <summary>
        /// 表示オブジェクトの更新
        /// </summary>
        /// <param name="command"></param>
        public static void Update(string[] command)
        {
            var target   = 300f + int.Parse(command[1]);
            var obj      = LayerManager.Get(target);
            var trans    = obj.GetComponent<RectTransform>();
            var images   = obj.GetComponentsInChildren<UnityEngine.UI.Image>();

            // Fields from the third onward are slash-separated updates. For example, 1/0.5 sets
            // alpha to 0.5, 2/100/-20 moves to X 100 and Y -20, and 3/1 moves X to position code
            // 1. Other types are ignored.
            for (int i = 2; i < command.Length; ++i)
            {
                var param = command[i].Split('/');
                var type  = int.Parse(param[0]);

                if (type == 1)
                {
                    Utility.SetImageAlpha(images, float.Parse(param[1]));
                }
                else if (type == 2)
                {
                    trans.localPosition = GetUpdateToPos(trans.localPosition, type, param);
                }
                else if (type == 3)
                {
                    trans.localPosition = GetUpdateToPos(trans.localPosition, type, param);
                }
            }
        }

        /// <summary>
        /// 調整マスタの読み込み
        /// </summary>
        private static void LoadAdjustData()
        {
            if (adjustData == null)
            {
                adjustData = Loader.IndexedTab(NovelEngineConfigure.ADV_BUNDLE_ID_ADV, "character_adjust", 0);
                // A missing table becomes an empty dictionary, so every lookup falls back to the
                // size presets.
                if (adjustData == null)
                {
                    adjustData = new Dictionary<string, string[]>();
                }
            }
        }

        /// <summary>
        /// 調整マスタを参照
        /// </summary>
        /// <param name="imgCode">画像ID</param>
        /// <param name="sizeCode">サイズ種別</param>
        /// <returns>該当する調整データ</returns>
        public static string[] GetAdjustData(string imgCode, int sizeCode)
        {
            // Example: image 10 with size code 2 looks up 10@2; a missing key gives an empty
            // array.
            var textId = imgCode + "@" + sizeCode;
            LoadAdjustData();
            if (!adjustData.ContainsKey(textId))
            {
                return new string[0];
            }
            return adjustData[textId];
        }

        /// <summary>
        /// パーツデータの読み込み
        /// </summary>
        public static void LoadPartsData()
        {
            if (partsData == null)
            {
                partsData = Loader.IndexedTab(NovelEngineConfigure.ADV_BUNDLE_ID_ADV, "character_parts", 0);
            }
        }

        /// <summary>
        /// パーツ参照
        /// </summary>
        /// <param name="imgCode"></param>
        /// <returns></returns>
        public static string[] GetPartsData(string imgCode)
        {
            LoadPartsData();
            // An image without a parts row gives an empty array, which LoadLayer treats as a plain
            // portrait.
            if (!partsData.ContainsKey(imgCode))
            {
                return new string[0];
            }
            return partsData[imgCode];
        }

        /// <summary>
        /// 差分ごとに画像を読み込む
        /// </summary>
        /// <param name="baseObject">親オブジェクト</param>
        /// <param name="parts">差分ソースのデータ</param>
        public static void LoadPartsImage(GameObject baseObject, Sprite body, string[] partsMaster, string parts)
        {
            Dictionary<string, UnityEngine.UI.Image> imageTable = new Dictionary<string, UnityEngine.UI.Image>();
            UnityEngine.UI.Image[] images = baseObject.GetComponentsInChildren<UnityEngine.UI.Image>();

            foreach (var i in images)
            {
                // Child Images are indexed by object name; when names repeat, the last one found
                // wins. The prefab must have a child named body.
                imageTable[i.gameObject.name] = i;
            }

            // 本体
            imageTable["body"].sprite = body;
            // 差分データがない場合は0埋め
            parts = parts == string.Empty ? partsMaster[4] : parts;
            // Part object names come from the fourth column split on '/'. The indexes may be
            // separated by '/' or '-', for example 2-0 or 2/0, and the two lists must have the
            // same length.
            string[] partsObjectList = partsMaster[3].Split('/');
            char spliter = parts.IndexOf("/") != -1 ? '/' : '-';
            string[] partsIndexList = parts.Split(spliter);

            // データ件数チェック
            if (partsObjectList.Length != partsIndexList.Length)
            {
                throw new UnityException(string.Format("not match parts data. master={0},parts={1}", partsMaster[3], parts));
            }
            for (int i = 0; i < partsObjectList.Length; ++i)
            {
                int index = int.Parse(partsIndexList[i]);
                // Index 0 hides that part by clearing its sprite and disabling its Image.
                if (index == 0)
                {
                    imageTable[partsObjectList[i]].sprite = null;
                    imageTable[partsObjectList[i]].enabled = false;
                    continue;
                }
                // Removes every character that is not an ASCII letter or newline. An object named
                // eye1 with index 2 therefore loads eye_02 from the bundle named character_parts_
                // plus the row's third column.
                var resName = Regex.Replace(partsObjectList[i], "[^a-zA-Z\n]",string.Empty);

                var s = AssetBundleManager.LoadAsset<Sprite>("character_parts_" + partsMaster[2], resName + string.Format("_{0:D2}", index));
                imageTable[partsObjectList[i]].sprite = s;
            }
        }
    }
}
