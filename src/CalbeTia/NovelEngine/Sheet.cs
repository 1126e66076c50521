/*
 * Creates full-screen colored sheets on LayerManager layers. LoadLayer builds a one-pixel white
 * sprite, removes any layer already at the same id, fetches an Image object for that id, stretches
 * it over its parent and tints it. Restore rebuilds a sheet from a saved command and stores that
 * command back on the layer.
 */
namespace CalbeTia.NovelEngine
{
    public static class Sheet
    {
        // シートを読み込み
        public static UnityEngine.GameObject LoadLayer(float layerId , UnityEngine.Color color)
        {
            // sprite作成
            UnityEngine.Texture2D texture = new UnityEngine.Texture2D(1, 1);
            // The pixel is white so that the Image color alone decides the sheet's color and
            // alpha.
            texture.SetPixel(0, 0, UnityEngine.Color.white);
            texture.Apply();
            UnityEngine.Sprite sprite = UnityEngine.Sprite.Create(texture, new UnityEngine.Rect(0f, 0f, texture.width, texture.height), new UnityEngine.Vector2(0.5f, 0.5f));

            // 同座標のシートを削除
            if (LayerManager.Contains(layerId) == true)
            {
                LayerManager.Remove(layerId);
            }

            // シート追加
            UnityEngine.GameObject obj = LayerManager.Get<UnityEngine.UI.Image>(CalbeTia.NovelEngine.LayerItem.SHEET, layerId);

            // 位置・サイズ調整
            UnityEngine.RectTransform rect = obj.GetComponent<UnityEngine.RectTransform>();
            rect.localPosition = UnityEngine.Vector3.zero;
            // A zero size delta with anchors from zero to one makes the rect match its parent
            // exactly.
            rect.sizeDelta = UnityEngine.Vector2.zero;
            rect.anchorMax = UnityEngine.Vector2.one;
            rect.anchorMin = UnityEngine.Vector2.zero;

            // アセット設定
            obj.GetComponent<UnityEngine.UI.Image>().sprite = sprite;
            obj.GetComponent<UnityEngine.UI.Image>().color = color;

            return obj;
        }

        // シートの復元
        public static void Restore(string[] command)
        {
            string[] color = command[2].Split('/');
            UnityEngine.Color c = new UnityEngine.Color(float.Parse(color[0]), float.Parse(color[1]), float.Parse(color[2]), float.Parse(color[3]));

            // Sheet layer ids are offset by 300; e.g. a command whose field 1 is "2" and field 2
            // is "0/0/0/0.5" gives layer 302 in half-transparent black.
            float layerId = 300f + int.Parse(command[1]);
            LoadLayer(layerId, c);
            CalbeTia.NovelEngine.LayerManager.SetData(layerId, string.Join("\t", command));
        }
    }
}
