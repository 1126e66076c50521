/*
 * Shows a fading speech balloon over a target object. Each frame it projects the target, plus
 * offset and an upward drift, through camera into Camera.main world space, lowers the alpha of the
 * text and seed image, and counts down the display counter. showBaloon resets drift and alpha,
 * shows the text and arms the counter; HideBaloon deactivates the object and clears the text.
 * Nothing happens while targetObj is null.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Brasatia.Garden
{
    public class LindenCountController : MonoBehaviour
    {
        
        public Text  messageText;          //吹き出しで表示される本文
        public Image seedImage;
        public GameObject targetObj;	//対象キャラ
        public Camera camera;           //射影するカメラ
        public float messageCounter;       //吹き出し表示を消す時間のカウンター
        Vector3 move;
        float setAlpha;
        [SerializeField]
        private Vector3 offset;   

        private const float BALOON_SHOW_TIME   = 10f;
        private const float DEFAULT_CAMERA_SIZE = 3.6f;

        private void Update() {

            if ( targetObj != null ) {

                // Drift and fade advance per frame, not per second, so alpha reaches zero after
                // 100 frames, matching the counter below.
                move += new Vector3(0f, 0.006f, 0f);

                setAlpha-= 0.01f;
                SetImageAlpha(setAlpha);
                
                updateBaloonPos();

                //自身がアクティブな時にメッセージが表示されるためのカウント消化
                if ( gameObject.activeSelf && messageCounter >= 0.1f ){
                    // Counting down by 0.1 per frame from BALOON_SHOW_TIME of 10 hides the balloon
                    // after about 100 frames, whatever the frame rate.
                    messageCounter -= 0.1f;
                    if (messageCounter <0.1f) {
                        HideBaloon();
                    }
                }
            }

        }
        // 吹き出しの位置を更新する
  private void updateBaloonPos() {

    Vector3 targetPos = camera.WorldToViewportPoint( targetObj.transform.position + offset+ move);
    targetPos               = Camera.main.ViewportToWorldPoint( targetPos );
    RectTransform rectTransform  = gameObject.GetComponent<RectTransform>();
    rectTransform.position = targetPos;
    // For example, a camera size of 7.2 gives a scale of 0.5, which keeps the balloon sized
    // relative to the zoomed view.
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
    public void showBaloon(string setText) {

        move = Vector3.zero;

        setAlpha = 1;
        SetImageAlpha(setAlpha);

        this.gameObject.SetActive(true);

        messageText.text = setText;
        messageCounter = BALOON_SHOW_TIME;
    }

    

    public void SetImageAlpha( float alpha ) {

        //テキスト
        Color col = messageText.color;
        col.a = alpha;
        messageText.color = col;

     //シードイメージ
        Color cols = seedImage.color;
        cols.a = alpha;
        seedImage.color = cols;
        
    }

    }


    
}
