/*
 * Creates a persistent particle effect once, and on each primary mouse press moves it under the
 * pointer and replays it. If the prefab is missing from Resources, the component disables itself
 * so Update never runs.
 */
using CalbeTia.Object;
using UnityEngine;

namespace CalbeTia.Manager
{
    /// <summary>
    /// タップエフェクトを出すやつ
    /// </summary>
    public class TapEffectSystemManager : SingletonMonoBehaviour<TapEffectSystemManager>
    {
        private ParticleSystem tapParticle;

        protected override void Initialize()
        {
            //Prefab読み込み
            if (Resources.Load("TapEffect/TapParticle") == null) {
                Debug.LogWarning("タップエフェクト用Prefab「TapEffect/TapParticle」が見つかりませんでした。");
                this.enabled = false;
                return;
            }

            var tapParticleObj = Instantiate(Resources.Load("TapEffect/TapParticle") as GameObject);

            //シーン遷移しても削除しないようにする
            DontDestroyOnLoad(tapParticleObj);

            tapParticle = tapParticleObj.GetComponent<ParticleSystem>();
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0)) {
                // Camearaから出たRayをそのまま伸ばした位置にポジションを設定
                var mousePos = SingletonMonoBehaviour<CameraSystemManager>.Instance.mainCamera.ScreenToWorldPoint(Input.mousePosition + SingletonMonoBehaviour
                                   <CameraSystemManager>.Instance.mainCamera.transform.forward * 10f);
                // Before conversion, the camera's forward vector times 10 is added to the screen
                // position. For a camera facing +z this sets depth 10, placing the effect 10 units
                // in front.
                tapParticle.transform.position = mousePos;
                    
                //エフェクト再生
                tapParticle.Play();
            }
        }
    }
    
}
