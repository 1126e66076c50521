/*
 * Runs a tap-paced character dialogue: it spawns the partner character's Live2D model, starts that
 * character's voice with lip sync, and shows the voice's text one "#n"-separated segment at a time
 * in the talk window. StartAdv is a coroutine and has to be started with StartCoroutine. Taps on
 * tapScreen go through SerifChange to set isNext, and the loop waits on that flag between
 * segments. GetMouthDataList separately turns a comma-separated sound-level asset into a list of
 * floats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Brasatia.HomeCharacter;
using Brasatia.Voice;
using System.Linq;
using UnityEngine.UI;
using CalbeTia;
using Live2D.Cubism.Rendering;
using CalbeTia.Object;
using UniRx.Triggers;
using Live2D.Cubism.Framework.MouthMovement;
using UniRx;
using CalbeTia.Manager;

namespace Brasatia
{
    /// <summary>
    /// 監視任務決定時に表示するAdvシリアル用スクリプトです
    /// </summary>
    public class BirthDaySerifController : MonoBehaviour
    {
        /// <summary>背景用UI</summary>
        public Image backGraund;

        /// <summary>キャラクターの親オブジェクト</summary>
        public Transform CharaRoot;

        /// <summary>ビュー表示の会話ウィンドウ</summary>
        public HomeTalkWindow talkWindow;

        /// <summary>ホームの会話とデータ管理</summary>
        public HomeSerifConfigure serifConfigure;

        /// <summary>画面タッチ用</summary>
        public Image tapScreen;

        /// <summary>認知カーソルのオブジェクト</summary>
        public GameObject IdleObj;

        /// <summary>セリフ内容を#nで切って格納する配列</summary>
        string[] serif;

        /// <summary>現在再生中の配列</summary>
        int serifNum;

        /// <summary>次のセリフに進むか判定する</summary>
        bool isNext;

        public LipSyncManager lipSyncManager;

        /// <summary>
        /// おじいちゃん曼荼羅セリフの初期化
        /// </summary>
        public IEnumerator StartAdv()
        {
            //画面タッチ時
            tapScreen.OnPointerClickAsObservable().Subscribe(_ =>
            {
                // Only raises the flag; the loop in StartAdv decides when it is read and cleared.
                SerifChange();
            });

            // Both the mouth input and the voice playback below use this instance, so a
            // LipSyncManager has to exist in the scene.
            lipSyncManager = FindObjectOfType<LipSyncManager>();

            //キャラ表示の為HomeのCharaIDを取得
            int PartnerID = SingletonObject<GameData>.Instance.responseHomeFirst.user.partner_id;

            //ホームに表示する内容の設定
            serifConfigure = new HomeSerifConfigure();
            serifConfigure.SetIds(PartnerID);

            //キャラに表示させるVoiceとデータを取得
            var talkData = serifConfigure.GetData(PartnerID, VoiceCategoryId.ID_078_MANDARA_DEFENCE);

            // 衣装差分読み込み
            string assetName = $"{PartnerID:D5}_prefab";

            // The id is zero-padded to five digits, so partner 12 loads "00012_prefab" from that
            // character's Live2D bundle.
            GameObject HotokePrefab = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.CHARACTER_LIVE2D(PartnerID), assetName);
            GameObject charaObj = Instantiate(HotokePrefab);
            charaObj.transform.SetParent(CharaRoot);
            charaObj.transform.localPosition = Vector3.zero;
            // Doubles whatever scale the prefab already has instead of setting an absolute size.
            charaObj.transform.localScale *= 2f;
            charaObj.GetComponent<CubismRenderController>().SortingOrder = 95;

            // Feeds the lip sync audio source into the model's mouth input, so the mouth follows
            // the voice started on the next line.
            charaObj.GetComponent
                <CubismAudioMouthInput>().AudioInput = lipSyncManager.source;

            lipSyncManager.Play(talkData.soundID, 0f, 1f);
            // 表情設定
            charaObj.GetComponent<Animator>().SetInteger("faceMode", talkData.faceId);

            //#nで分けた時にセリフが複数あるかチェック
            serif = serifConfigure.keyCheckTextData[talkData.voiceId].Split(new[] { "#n" }, System.StringSplitOptions.None);

            //セリフの初期化
            serifNum = 0;

            //認知
            IdleObj.SetActive(false);

            //セリフ数に応じて喋る
            while (serifNum < serif.Length)
            {
                // serifNum is advanced right after a segment is shown, so text "A#nB" gives
                // exactly two passes.
                talkWindow.Show(serif[serifNum], PartnerID, talkData.voiceId);
                StartCoroutine(talkWindow.DoInitialize());
                serifNum++;
                yield return new WaitUntil(() => talkWindow != null);
                yield return new WaitUntil(() => talkWindow.typeWriter.isFinish);
                // Cleared only after typing ends, so taps made while the text is still typing do
                // not skip the wait that follows.
                isNext = false;
                // IdleObj is visible only while waiting for the tap that moves on to the next
                // segment.
                IdleObj.SetActive(true);
                yield return new WaitUntil(() => isNext);
                IdleObj.SetActive(false);
                isNext = false;
            }

            // Stops the voice once the last segment has been tapped past, even if it is still
            // playing.
            lipSyncManager.Stop(talkData.soundID,0f);
        }


        /// <summary>次のセリフに飛ぶ</summary>
        private void SerifChange()
        {
            isNext = true;
        }

        /// <summary>
        /// リップシンク用の声の大きさを取得
        /// </summary>
        /// <param name="charaId"></param>
        /// <param name="voiceId"></param>
        /// <returns></returns>
        private List<float> GetMouthDataList(int charaId, string voiceId)
        {
            //口の大きさデータを指定されたcharaIDと同じファイルから取得し,で大きさを分ける
            string name = voiceId;
            // The voice id is the asset name inside the character's sound-level bundle. Splitting
            // on commas turns "0.1,0.5" into 0.1 and 0.5, and float.Parse throws on any entry that
            // is not a number.
            var loadSoundData = AssetBundleManager.LoadAsset<TextAsset>(AssetbundleID.CHARACTER_SOUNDLEVEL(charaId), name).text.Split(',');

            var dataList = new List<float>();
            loadSoundData.ToList().ForEach(a => dataList.Add(float.Parse(a)));

            return dataList;
        }
    }
}
