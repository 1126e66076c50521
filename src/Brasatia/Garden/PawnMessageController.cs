/*
 * Keeps a speech balloon over a target object each frame by projecting the target through camera
 * into Camera.main world space and scaling by zoom. It hides the balloon once a countdown measured
 * in seconds runs out. showBaloon positions, shows and arms the balloon with an optional duration;
 * HideBaloon deactivates it and clears the text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden
{
    public class PawnMessageController : MonoBehaviour
    {
        
        public Text  messageText;          //吹き出しで表示される本文
        public GameObject targetObj;	//対象キャラ
        public Camera camera;           //射影するカメラ
        public float messageCounter;       //吹き出し表示を消す時間のカウンター

        [SerializeField]
        private Vector3 offset;   

        private const float BALOON_SHOW_TIME   = 4f;
        private const float DEFAULT_CAMERA_SIZE = 3.6f;

        private void Update() {

            if ( targetObj != null ) {
                
                updateBaloonPos();

                //自身がアクティブな時にメッセージが表示されるためのカウント消化
                if ( gameObject.activeSelf && messageCounter >= 0.1f ){
                    // The count uses seconds via deltaTime, so the default of 4 hides the balloon
                    // after about 3.9 seconds, once it drops below 0.1. A messageTime under 0.1
                    // never starts the countdown, so the balloon stays until HideBaloon is called.
                    messageCounter -= 1.0f * Time.deltaTime;
                    if (messageCounter <0.1f) {
                        HideBaloon();
                    }
                }
            }

        }

    // 吹き出しの位置を更新する
  private void updateBaloonPos() {

    Vector3 targetPos = camera.WorldToViewportPoint( targetObj.transform.position + offset );
    targetPos         = Camera.main.ViewportToWorldPoint( targetPos );

    RectTransform rectTransform  = gameObject.GetComponent<RectTransform>();
    rectTransform.position = targetPos;
    float scaleFactpr   = DEFAULT_CAMERA_SIZE / camera.orthographicSize;
    rectTransform.localScale = new Vector3( scaleFactpr, scaleFactpr, scaleFactpr );

  }

  /// <summary>
  /// 吹き出しを消す
  /// </summary>
  public void HideBaloon() {

    this.gameObject.SetActive(false);
    messageText.text = string.Empty;
  }


    /// <summary>
    /// 吹き出しメッセージ
    /// </summary>
    /// <param name="setText">表示テキスト</param>
    public void showBaloon(string setText, float messageTime = BALOON_SHOW_TIME) {

        // Positioning before activation keeps the first visible frame from showing the balloon at
        // its old place.
        updateBaloonPos();
        this.gameObject.SetActive(true);

        messageText.text = setText;
        messageCounter = messageTime;
    }


    }


}
