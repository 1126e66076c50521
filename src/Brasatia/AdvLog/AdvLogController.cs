/*
 * Builds the scrollable adventure log from NovelManager.Context.history. Initialize waits for the
 * view, wires the close button, clears leftover nodes and then fills the list. InitializeData
 * walks the history in the reverse of ToArray's order and keeps only the text, second-text,
 * voice-text and balloon-hide commands. It clones view.historyNode for each new first field and
 * fills in a name and a message. Rows with a voice id get a working speaker button, and a
 * coroutine then scrolls the list to its bottom.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Brasatia.ItemInventory;
using UniRx;
using CalbeTia;
using Brasatia.Common;
using CalbeTia.Sound;
using UnityEngine.Events;
using CalbeTia.NovelEngine;
using Brasatia.Mission;

namespace Brasatia.AdvLog
{
    public class AdvLogController : MonoBehaviour
    {
        public AdvLogView view;

        private const int IDX_LINE = 0;
        private const int IDX_COMMAND = 1;

        public IEnumerator Initialize()
        {
            // Viewの準備が完了したら
            yield return view.DoInitialize();

            // 各コマンド検出時の処理設定
            view.OnPushCloseButton.Subscribe(_ =>
            {
                SoundManager.Stop(SoundType.VOICE);
                Object.Destroy(gameObject);
            });

            // Object.Destroy is deferred to the end of the frame, so childCount stays fixed and
            // GetChild(i) stays valid while the loop runs.
            for (int i = 0; i < view.contentList.childCount; i++)
            {
                var deleteObj = view.contentList.GetChild(i).gameObject;
                Destroy(deleteObj);
            }

            InitializeData();

        }
        public void InitializeData()
        {
            var baseNode = view.historyNode;

            var array = NovelManager.Context.history.ToArray();
            System.Array.Reverse(array);
            // Holds the first field of the last row shown; an entry whose first field equals it is
            // skipped, so consecutive entries sharing a first field give one node.
            var nameObj = "0";

            foreach (var element in array)
            {
                Debug.Log(element[1]);
                if (!(element[1] == "テキスト" || element[1] == "テキスト2" || element[1] == "吹き出し非表示" || element[1] == "ボイステキスト"))
                {
                    continue;
                }

                var data = element;
                // A balloon-hide entry carries only an index in element[2]; the tab-split balloon
                // record is shifted one slot right so data[0] keeps the entry's first field.
                if (element[1] == "吹き出し非表示")
                {
                    var newData = BalloonListManager.GetData(int.Parse(element[2])).Split('\t');
                    data = new string[newData.Length + 1];
                    data[0] = element[0];

                    System.Array.Copy(newData, 0, data, 1, newData.Length);
                }

                if (data[0] == nameObj)
                {
                    Debug.Log("caseb");
                    continue;
                }

                nameObj = data[0];
                var node = Instantiate(baseNode);
                var nodeRect = node.GetComponent<RectTransform>();
                // SetParent keeps world scale by default, so local scale is reset to one after
                // parenting.
                nodeRect.SetParent(view.contentList);
                nodeRect.localScale = Vector3.one;
                node.name = "HistoryNode-" + data[0];

                var newIndex = "1";
                var newMessage = "2";
                // Text rows read name and message from fields 2 and 3, voice-text rows from 5 and
                // 6; any other row, including rebuilt balloon rows, reads 8 and 9.
                if (data[1] == "テキスト" || data[1] == "テキスト2")
                {
                    newIndex = data[2];
                    newMessage = data[3];
                }
                else if (data[1] == "ボイステキスト")
                {
                    newIndex = data[5];
                    newMessage = data[6];
                }
                else
                {
                    newIndex = data[8];
                    newMessage = data[9];
                }

                var NameText = node.transform.Find("NameText").GetComponent<Text>();

                NameText.text = newIndex;

                var MessageArea = node.transform.Find("MessageArea");
                var innerMessage = MessageArea.transform.Find("Message");
                var text = innerMessage.GetComponent<Text>();
                var messageRect = innerMessage.GetComponent<RectTransform>();
                var size = messageRect.sizeDelta;
                text.text = newMessage;

                if (data[1] == "ボイステキスト" || data[1] == "吹き出し表示")
                {
                    string voiceID = (data[1] == "ボイステキスト") ? data[4] : data[6];
                    Debug.LogError($"voiceID:{voiceID}");

                    // Without a voice id the button keeps its place in the layout but is disabled
                    // and fully transparent, whereas non-voice rows deactivate it.
                    if (voiceID == string.Empty)
                    {
                        MessageArea.transform.Find("SpeakerButton").GetComponent<Button>().enabled = false;
                        var speakerImageButtonColor = MessageArea.transform.Find("SpeakerButton").GetComponent<Image>().color;
                        speakerImageButtonColor.a = 0;
                        MessageArea.transform.Find("SpeakerButton").GetComponent<Image>().color = speakerImageButtonColor;
                    }
                    else
                    {
                        // voiceID is declared inside the loop body, so each listener captures its
                        // own row's id; a click while a voice plays is ignored.
                        MessageArea.transform.Find("SpeakerButton").GetComponent<Button>().onClick.AddListener(() =>
                        {
                            if (SoundManager.IsPlaying(SoundType.VOICE))
                            {
                                return;
                            }

                            // The id is two numbers joined by an underscore, e.g. "12_7401" gives
                            // characterId 12 and VoiceId 7401.
                            var sendr = voiceID.Split('_');
                            int characterId = int.Parse(sendr[0]);
                            VoiceId vorceId = (VoiceId)int.Parse(sendr[1]);
                            var voiceSoundId = SoundConfigure.GetCommonVoiceId(characterId, vorceId);
                            SoundManager.Play(voiceSoundId);
                        });
                    }
                }
                else
                {
                    MessageArea.transform.Find("SpeakerButton").gameObject.SetActive(false);
                }
            }
            StartCoroutine(setViewContentPosition());

            Debug.Log("finish data");
        }

        IEnumerator setViewContentPosition()
        {
            // Waiting for the end of the frame lets layout include the new nodes; a normalized
            // position of 0 is the bottom, the last entry.
            yield return new WaitForEndOfFrame();
            var rect = view.scenarioLogList.GetComponent<ScrollRect>();
            rect.verticalNormalizedPosition = 0;
        }
    }

}
