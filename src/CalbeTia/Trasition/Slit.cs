/*
 * Builds a UI Image driven by its own copy of a slit-transition material and animates that
 * material's _AnimTime between 0 and 1 with LeanTween. Initialize must be called first, because it
 * creates the GameObject and material that Start and Stop use. Start picks the direction and fade
 * type, runs the tween and calls the completion action at the end. Stop cancels any running tween,
 * can snap to the end value, and calls the completion action itself.
 */
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;

namespace CalbeTia.Trasition
{
    public class Slit
    {
        private string assetBundle;
        private string assetName;
        private int tweenId = 0;
        private System.Action OnComplete;
        private Material material;

        public GameObject gameObject { get; private set; }

        private SlitFadeType fadeType;
        private float fromValue;
        private float toValue;

        public Slit(string assetBundle = "", string assetName = "")
        {
            // Only empty strings are replaced by the defaults; null is kept as given.
            this.assetBundle = assetBundle == string.Empty ? "transition" : assetBundle;
            this.assetName = assetName == string.Empty ? "slit" : assetName;
        }

        protected GameObject CreateGameObject(Transform parent, string name, Vector3 position, Vector2 size)
        {
            var go = new GameObject(name, typeof(RectTransform), typeof(Image));
            RectTransform rectTranform = go.GetComponent<RectTransform>() as RectTransform;
            if (parent != null)
            {
                // With no parent, the object stays at the scene root.
                rectTranform.SetParent(parent);
            }
            rectTranform.localPosition = position;
            rectTranform.sizeDelta = size;
            // SetParent keeps the world transform by default, so local scale is reset to one after
            // parenting.
            rectTranform.localScale = Vector3.one;
            return go;
        }
        protected void CreateMaterial(GameObject obj, float splitCount, SlitFadeType fadeType, SlitDirection fadeDirection, Color color)
        {
            // A 1x1 white sprite gives the Image something to draw, so the result comes only from
            // color and the material.
            Texture2D texture = new Texture2D(1, 1);
            texture.SetPixel(0, 0, Color.white);
            texture.Apply();
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

            var mat = AssetBundleManager.LoadAsset<Material>(AssetbundleID.ADV, this.assetName);
            // Copying the loaded material means values set here and during the tween affect only
            // this transition, not the shared asset.
            material = new Material(mat);
            material.SetFloat("_Split", splitCount);
            material.SetFloat("_FadeType", (float)fadeType);
            material.SetFloat("_Reverse", (float)fadeDirection);

            obj.GetComponent<Image>().material = material;
            obj.GetComponent<Image>().sprite = sprite;
            obj.GetComponent<Image>().color = color;
        }
        public GameObject Initialize(Transform parent, float splitCount, SlitFadeType fadeType, SlitDirection fadeDirection, Color color, Vector3 position, Vector2 size)
        {
            this.fadeType = fadeType;
            gameObject = CreateGameObject(parent, string.Empty, position, size);
            CreateMaterial(gameObject, splitCount, fadeType, fadeDirection, color);

            return gameObject;
        }
        public void Start(float fadeTime, System.Action onComplete, bool reverse = false)
        {
            if (reverse)
            {
                fromValue = 1;
                toValue = 0;
                // In reverse, _AnimTime runs from 1 to 0, and _FadeType is written as 1 for Fade
                // and 0 for any other type instead of the configured value.
                this.material.SetFloat("_FadeType", fadeType == SlitFadeType.Fade ? 1 : 0);
            }
            else
            {
                fromValue = 0;
                toValue = 1;
                this.material.SetFloat("_FadeType", (float)fadeType);
            }

            this.OnComplete = onComplete;
            // The returned id is kept so Stop can cancel this tween.
            tweenId = LeanTween.value(gameObject, UpdateValue, fromValue, toValue, fadeTime)
                               .setOnComplete(this.OnComplete)
                               .id;
        }
        public void Stop(bool update = true)
        {
            if (tweenId != 0)
            {
                LeanTween.cancel(tweenId);
                tweenId = 0;
            }
            if (update)
            {
                // Snaps the material to the value the tween was heading for, as if it had
                // finished.
                UpdateValue(toValue, 1);
            }

            this.OnComplete();
        }
        /// <summary>
        /// Matches LeanTween's value callback of value and ratio; only the value is used.
        /// </summary>
        private void UpdateValue(float value, float raito)
        {
            this.material.SetFloat("_AnimTime", value);
        }
    }
}
