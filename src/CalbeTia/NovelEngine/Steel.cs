/*
 * Shows a single steel image on fixed layer 501. LoadLayer loads the sprite from the asset bundle
 * named by NovelEngineConfigure, sizes the Image to the sprite's pixel rectangle and applies white
 * with the given alpha. Restore either reloads the image at full alpha or removes layer 501, then
 * re-sorts the layers. Steel's inherited Instance returns a shared SteelImpl.
 */
namespace CalbeTia.NovelEngine
{
    public class SteelImpl : AssetLoader
    {
        public SteelImpl() { }
    }

    public class Steel : CalbeTia.Object.SingletonObject<SteelImpl>
    {
        public Steel() { }

        // スチルを読み込み
        public static UnityEngine.GameObject LoadLayer(int charId , string steelId,float alpha)
        {
            UnityEngine.Sprite sprite = AssetBundleManager.LoadAsset<UnityEngine.Sprite>(NovelEngineConfigure.ADV_BUNDLE_ID_STEEL(steelId), NovelEngineConfigure.ADV_STEEL_ASSET_NAME(charId, steelId));

            // スチル追加
            UnityEngine.GameObject obj = LayerManager.Get<UnityEngine.UI.Image>(CalbeTia.NovelEngine.LayerItem.STEEL, 501f);
            obj.GetComponent<UnityEngine.RectTransform>().sizeDelta = new UnityEngine.Vector2(sprite.rect.width, sprite.rect.height);
            obj.GetComponent<UnityEngine.UI.Image>().sprite = sprite;
            obj.GetComponent<UnityEngine.UI.Image>().color = new UnityEngine.Color(1.0f, 1.0f, 1.0f, alpha);

            return obj;
        }

        // スチルの復元
        public static void Restore(string[] data)
        {
            if (data[0] == "スチル表示")
            {
                LoadLayer(int.Parse(data[1]), data[2], 1.0f);
            } else {
                CalbeTia.NovelEngine.LayerManager.Remove(501f);
            }
            CalbeTia.NovelEngine.LayerManager.UpdateSort();
        }
    }

}
