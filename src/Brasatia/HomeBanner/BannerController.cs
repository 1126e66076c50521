/*
 * Rotates home-screen banners built from the News master data, showing one at a time with
 * page-indicator toggles, timed auto-advance, swipe and tap navigation, and a countdown caption.
 * Initialize must be called first: it builds toggleList from the news entries open at the current
 * time, then wires up swipes, banner clicks and the AutoRotation coroutine. Two stacked images
 * carry the transition. prevImage holds the banner on show, while nextImage fades the next one in
 * over it and is made transparent again when UpdateBanner commits the swap. currentBannerNum
 * indexes toggleList and is shared by rotation, swipes, indicator taps, clicks and the per-frame
 * caption.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Object;
using Namespace;
using Brasatia.Common.Master;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Brasatia.HomeBanner
{
    /// <summary>
    /// ホーム画面内のバナーを制御する
    /// </summary>

    public class BannerController : MonoBehaviour
    {
        /// <summary>起点の位置(左下)</summary>
        private const int START_SPACING = -326;

        /// <summary>バナー切替時間</summary>
        private const float SET_WATE_TIME = 3f;

        /// <summary>
        /// バナーのボタン
        /// </summary>
        [SerializeField]
        private Button bannerButton;

        /// <summary>
        /// スワイプ処理の受け取り
        /// </summary>
        [SerializeField]
        private SwipeInput swipeInput;

        /// <summary>
        /// バナー画像
        /// </summary>
        [SerializeField]
        [Header("BannerImage")]
        private Image nextImage;

        /// <summary>
        /// バナー画像
        /// </summary>
        [SerializeField]
        private Image prevImage;

        /// <summary>
        /// テキスト欄
        /// </summary>
        [SerializeField]
        [Header("Text Field")]
        private Text preText;

        /// <summary>
        /// テキスト欄
        /// </summary>
        [SerializeField]
        private Text nextText;

        /// <summary>
        /// バナーの間隔
        /// </summary>
        [SerializeField]
        [Header("Toggle")]
        private int space = 24;

        /// <summary>
        /// ポインターの挙動をコントロールする
        /// </summary>
        [SerializeField]
        private HorizontalLayoutGroup pointerLayout;

        /// <summary>
        /// トグルポインター
        /// </summary>
        [SerializeField]
        private BannerTogglePointer pointer;

        /// <summary>
        /// バナーの枚数
        /// </summary>
        [SerializeField]
        [Header("Length")]
        [Range(0, 13)]
        private int setBannerNum = 1;

        /// <summary>
        /// トグルのリスト
        /// </summary>
        private List<BannerTogglePointer> toggleList;

        /// <summary>
        /// 現在のバナー
        /// </summary>
        private int currentBannerNum;

        /// <summary>
        /// バナーの表示判定
        /// </summary>
        [NonSerialized] public bool isShowBanner = true;

        /// <summary>バナーの切替え時間</summary>
        private float bannerChangeTimer = SET_WATE_TIME;

        /// <summary>次のバナー切替時間</summary>
        private float firstChangeTimer = SET_WATE_TIME;

        /// <summary>手動でバナーを動かしたか</summary>
        private bool isManuallyOperated { get; set; }

        /// <summary>
        /// スワイプ操作の判定
        /// </summary>
        private bool isSwipeOperated { get; set; }

        public void Initialize()
        {
            // データが1件もない場合表示しない
            if (MasterDataManager.Data.News.Count == 0)
            {
                // Returning here leaves toggleList null, which Update checks before indexing.
                gameObject.SetActive(false);
                isShowBanner = false;
                return;
            }

            // バナー設定
            SetToggleButton();

            // もしバナーが何も存在しないならオブジェクトごと非アクティブ化する
            if (toggleList.Count <= 0)
            {
                // News can be non-empty and still yield no toggles when every entry is outside its
                // open window or past its registration limit.
                gameObject.SetActive(false);
                isShowBanner = false;
                return;
            }

            // スワイプを起こした時の処理
            swipeInput.OnSwipe.Subscribe(
                (a) =>
                {
                    SwipeAction(a);
                }
            );

            // バナーを押したときの挙動
            bannerButton.onClick.AddListener(
                () =>
                {
                    // currentBannerNum is read at click time, so the click acts on whichever
                    // banner is on show at that moment.
                    SetBannerAction(currentBannerNum);
                }
            );

            // バナー自動回転を開始
            StartCoroutine(AutoRotation());
        }

        /// <summary>AssetbundleからSpriteを読み込む</summary>
        private Sprite GetLoadSprite(int id)
        {
            // Each banner id has its own bundle, and the sprite inside it is always named
            // "banner".
            return AssetBundleManager.LoadAsset<Sprite>(
                AssetbundleID.HOME_NEWS(id), string.Format("banner"));
        }

        /// <summary>バナー差し替え</summary>
        private void SetToggleButton()
        {
            // Rebuilds the list from scratch and points currentBannerNum back at the first banner.
            toggleList = new List<BannerTogglePointer>();
            currentBannerNum = 0;
            bool flag = true;

            var currentTime = TimeSystemManager.Instance.Now;

            // Keeps only entries whose open_at is at or before now and whose close_at is at or
            // after now. Both strings go through DateTime.Parse, which throws on a value it cannot
            // parse.
            IEnumerator<NewsMaster> master =
            MasterDataManager.Data.News
            .Where(a => (DateTime.Parse(a.open_at) <= currentTime) && (DateTime.Parse(a.close_at) >= currentTime))
            .GetEnumerator();

            // i counts only banners actually added, because skipped entries continue before i++.
            // It therefore always matches the new toggle's position in toggleList.
            int i = 0;
            while (master.MoveNext())
            {
                var data = master.Current;

                // 初日からN日目のお知らせを非表示にする
                if (data.action_type == (int)BANNER_TYPE.LIMIT_REGISTED)
                {
                    // Registration-limited banners disappear limit_num days after the user's
                    // creation time. With limit_num 3, one is hidden from 72 hours after
                    // registration onward, even inside its open window.
                    var day = DateTime.Parse(SingletonObject<GameData>.Instance.responseHomeFirst.user.created_at).AddDays(data.limit_num);
                    if (currentTime >= day)
                        continue;
                }

                // Each pointer is parented to the layout and joined to its ToggleGroup, so
                // switching one on turns the others off.
                var pointerToggle = Instantiate(pointer, pointerLayout.transform);
                pointerToggle.bannerID = data.banner_id;

                // ポインター画像の初期
                pointerToggle.toggle.group = pointerLayout.GetComponent<ToggleGroup>();
                // バナー画像を代入
                pointerToggle.texture = GetLoadSprite(data.banner_id);
                // バナーのタイプ
                pointerToggle.bannerType = (BANNER_TYPE)Enum.ToObject(typeof(BANNER_TYPE), data.action_type);
                // バナーのタイプに応じたパラメータ
                pointerToggle.typeValue = data.action_value;
                // バナーの表示時の追加テキスト
                pointerToggle.otherText = GetLimitDateText(data.banner_id, data.limit_num);
                // バナーの表示期限
                pointerToggle.limitNum = data.limit_num;

                toggleList.Add(pointerToggle);

                // 先頭の第一項目のみONにする
                pointerToggle.toggle.isOn = flag;
                // Only the first pointer added starts switched on, which matches currentBannerNum
                // 0.
                flag = false;

                // Copies the loop counter so that each click handler keeps its own index instead
                // of the final value of i.
                var _num = i;

                // タッチ時の挙動を設定
                pointerToggle.button.onClick.AddListener(
                    () =>
                    {
                        currentBannerNum = _num;
                        isManuallyOperated = true;
                        // Marking the move as manual makes AutoRotation cut short any fade in
                        // progress and skip its own swap on that cycle.
                        UpdateBanner(pointerToggle.texture, pointerToggle.otherText, isManuallyOperated);
                    }
                );

                i++;
            }

            // ポインターのスペース調整
            pointerLayout.spacing = START_SPACING + space * pointerLayout.transform.childCount;
        }

        /// <summary>バナーのスワイプ処理</summary>
        /// <param name="swipeDir">スワイプの向き</param>
        private void SwipeAction(SwipeInput.SwipeDirection swipeDir)
        {
            // バナーの操作
            switch (swipeDir)
            {
                case SwipeInput.SwipeDirection.LEFT:
                case SwipeInput.SwipeDirection.RIGHT:
                    // A right swipe steps back and a left swipe steps forward, both wrapping
                    // around; any other direction is ignored.
                    currentBannerNum = (swipeDir == SwipeInput.SwipeDirection.RIGHT) ? BackIndex(currentBannerNum) : NextIndex(currentBannerNum);
                    // This flag lets SetBannerAction ignore, once, the banner click that a swipe
                    // gesture can also produce.
                    isSwipeOperated = true;
                    isManuallyOperated = true;
                    UpdateBanner(toggleList[currentBannerNum].texture, toggleList[currentBannerNum].otherText, isManuallyOperated);
                    break;
            }
        }

        /// <summary>タッチ時の処理
        /// <param name="prevSprite">切り替え後の画像</param>
        /// <param name="prevText">切り替え後のテキスト</param>
        /// <param name="isManually">手動操作か</param>
        ///</summary>
        private void UpdateBanner(Sprite prevSprite, string prevText, bool isManually = false)
        {
            // The chosen banner goes into prevImage and the overlay is made transparent again, so
            // whatever nextImage was fading in vanishes at once.
            SetPrevSprite(prevSprite);
            SetPreText(prevText);
            NextAlphaInit();
            ToggleUpdate(currentBannerNum);
            firstChangeTimer = (isManually) ? SET_WATE_TIME : 0.0f;
        }

        /// <summary>タッチしたバナーによる挙動を設定</summary>
        /// <param name="index">タッチしたバナーの順番</param>
        private void SetBannerAction(int index)
        {
            // スワイプを起こした時は挙動しない
            if (!isSwipeOperated)
            {
                Debug.LogFormat(" TODO:バナー処理 {0}", toggleList[index].bannerID);

                var bannerName = MasterDataManager.Data.News.First(n => n.banner_id == toggleList[index].bannerID);

                switch (toggleList[index].bannerType)
                {
                    // 指定したシーンに遷移
                    case BANNER_TYPE.SCENE:
                        // SCENE banners pass typeValue straight through as the scene name.
                        SceneSystemManager.ChangeScene(toggleList[index].typeValue, true);
                        break;

                    // 新規ユーザ期限付き
                    case BANNER_TYPE.LIMIT_REGISTED:
                        // typeValue may carry a gacha tab after a slash. For "X/2" the tab becomes
                        // 2 and the scene is "X"; with no slash, value[0] is the whole string.
                        var value = toggleList[index].typeValue.Split('/');

                        if (value.Count() > 1)
                        {
                            GameData.Instance.jump_gacha_tab = int.Parse(value[1]);
                        }

                        SceneSystemManager.ChangeScene(value[0]);
                        break;

                    default:
                        break;
                }
            }

            // Cleared on every click, so only the first click after a swipe is swallowed.
            isSwipeOperated = false;
        }

        /// <summary>バナーのポイント更新</summary>
        /// <param name="id">現在表示しているバナー</param>
        private void ToggleUpdate(int id)
        {
            // Through the ToggleGroup, switching this toggle on switches the previously active one
            // off.
            toggleList[id].toggle.isOn = true;
        }

        /// <summary>自動回転 先頭要素で自動回転を行うのでコルーチンのみ</summary>
        private IEnumerator AutoRotation()
        {
            // 先頭の画像を表示する
            SetPrevSprite(toggleList[currentBannerNum].texture);
            NextAlphaInit();

            // Rotation runs only with two or more banners; with a single banner the first image
            // simply stays.
            while ((toggleList.Count) > 1)
            {
                // 次のバナーを表示するまで待機
                yield return new WaitForSeconds(bannerChangeTimer);

                //一定時間後に次のバナーを表示する
                var nextNum = NextIndex(currentBannerNum);
                // The next banner is drawn on the overlay while prevImage still shows the current
                // one, and its caption is blanked for the length of the fade.
                SetNextSprite(toggleList[nextNum].texture);

                //切り替え最中はテキストを非表示にしておく
                SetNextText(string.Empty);

                // フェードイン処理
                yield return StartCoroutine(FadeIn());

                // 入れ替え
                if (!isManuallyOperated)
                {
                    // The commit copies the fully faded-in sprite into prevImage and clears the
                    // overlay, so the swap itself is invisible. After a manual move the
                    // hand-picked banner is kept instead.
                    currentBannerNum = nextNum;
                    UpdateBanner(toggleList[currentBannerNum].texture, toggleList[currentBannerNum].otherText, false);
                }

                // The manual flag suppresses only one cycle, and the next wait starts from the
                // banner chosen by hand.
                isManuallyOperated = false;

                yield return null;
            }
        }

        /// <summary>フェードインの表示</summary>
        private IEnumerator FadeIn()
        {
            // 現在のα値取得
            var setAlpha = nextImage.color.a;

            // 現在のテキスト取得
            var textColor = nextText.color;
            var preTextColor = preText.color;

            // Alpha rises by 0.01 per frame from the overlay's current alpha, so a fade from 0
            // takes about 100 frames at any frame rate. It stops early on a manual move.
            for (var alpha = setAlpha; alpha < 1f; alpha += 0.01f)
            {
                if (isManuallyOperated)
                    break;

                // The overlay color is forced to white, which replaces any tint set on nextImage.
                nextImage.color = new Color(1, 1, 1, alpha);

                //次のバナーのテキスト表示 activeでやると表示処理中の挙動に問題が出るので
                //alphaで切り替え
                nextText.color = new Color(textColor.r, textColor.g, textColor.b, alpha);

                yield return null;
            }
            yield return null;
        }

        /// <summary>画像の透明度を初期化</summary>
        private void NextAlphaInit()
        {
            // Text alpha is zeroed while its RGB is kept, so FadeIn can bring back the same color.
            nextImage.color = new Color(1, 1, 1, 0);
            var color = nextText.color;
            color.a = 0;
            nextText.color = color;
        }

        /// <summary>一個前に表示されていたバナーの文章</summary>
        /// <param name="text">入力するテキスト</param>
        private void SetPreText(string text)
        {
            preText.text = text;
        }

        /// <summary>現在表示しているバナーの文章</summary>
        /// <param name="text">入力するテキスト</param>
        private void SetNextText(string text)
        {
            nextText.text = text;
        }

        /// <summary>次のインデックス取得</summary>
        /// <param name="num">現在のインデックス</param>
        private int NextIndex(int num)
        {
            // With three banners, index 2 wraps around to 0.
            ++num;
            if (num >= toggleList.Count)
            {
                num = 0;
            }
            return num;
        }

        /// <summary>前のインデックス取得</summary>
        /// <param name="num">現在のインデックス</param>
        private int BackIndex(int num)
        {
            // With three banners, index 0 wraps around to 2.
            --num;
            if (num < 0)
            {
                num = toggleList.Count - 1;
            }
            return num;
        }

        /// <summary>次に表示するバナー画像を入力</summary>
        private void SetNextSprite(Sprite setSprite)
        {
            // 差し替え
            nextImage.sprite = setSprite;
        }

        /// <summary>一個前に表示されていたバナー画像を入力</summary>
        private void SetPrevSprite(Sprite setSprite)
        {
            // 差し替え
            prevImage.sprite = setSprite;
        }

        /// <summary>毎フレームテキストを更新</summary>
        public void Update()
        {
            // Update can run before Initialize, or after Initialize has hidden the banner, so an
            // unbuilt or empty list is skipped.
            if (toggleList == null || toggleList.Count == 0)
                return;

            var toggle = toggleList[currentBannerNum];

            // Rewrites the caption every frame to keep the countdown current. This overrides the
            // otherText set by UpdateBanner and is empty for non-limited banners.
            SetPreText(GetLimitDateText(toggle.bannerID, toggle.limitNum));
        }

        /// <summary>タイムカウントのテキストを取得</summary>
        /// <returns></returns>
        private string GetLimitDateText(int bannerId, int limitNum)
        {
            // First throws if no News entry has this banner id.
            var news = MasterDataManager.Data.News.First(a => (a.banner_id == bannerId));
            if (news.action_type != (int)BANNER_TYPE.LIMIT_REGISTED)
            {
                return string.Empty;
            }
            else
            {
                // 初日から限定　を設定
                var closeDate = ((BANNER_TYPE)news.action_type == BANNER_TYPE.LIMIT_REGISTED)
                    ? DateTime.Parse(SingletonObject<GameData>.Instance.responseHomeFirst.user.created_at).AddDays(limitNum)
                    : DateTime.Parse(news.close_at);

                // For limited banners the deadline is the user's creation time plus limitNum days,
                // not close_at; a negative remainder means the deadline has passed.
                var timer = closeDate - TimeSystemManager.Instance.Now;

                // 残り時間が無いなら表示しない
                if (timer.TotalSeconds < 0)
                {
                    return string.Empty;
                }

                // 1時間を切ったら分で表示する
                var limitStr = ((int)timer.TotalHours >= 1) ? "あと {0}時間" : "あと {0}分";
                // Hours are truncated: 90 minutes left gives "あと 1時間", 45 minutes gives "あと 45分",
                // and under a minute gives "あと 0分".
                var limitVal = ((int)timer.TotalHours >= 1) ? (int)timer.TotalHours : (int)timer.TotalMinutes;

                return string.Format(limitStr, limitVal);
            }
        }
    }
}
