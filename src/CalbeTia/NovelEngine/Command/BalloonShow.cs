/*
 * Shows one speech balloon in a scrolling list. Validate parses nine tab-separated fields and
 * resolves the list's content parent. CommandExecute hides the previous balloon's idle marker,
 * builds a left or right balloon prefab with face icon, name, balloon sprite and text, registers
 * it with BalloonListManager under its index together with the joined parameters, plays an
 * optional voice and starts the list's layout coroutine. Those stored parameters are what
 * CreateRewindCommand later replays, and skipping forward runs the same steps.
 */
using CalbeTia.Sound;
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia.NovelEngine.Command
{
    public class BalloonShow : AbstractCommand
    {
        // parameters
        private int index;
        private int charId;
        private int faceId;
        private string charName;
        private string direction;
        private string voiceId;
        private int balloonId;
        private string text;
        private RectTransform parent;

        public BalloonShow() : base()
        {
        }

        public override void Validate()
        {
            // エラーチェック
            if (parameters.Length != 9)
            {
                throw new UnityException("invalid parameters : " + string.Join("\t", parameters));
            }

            // Field layout is fixed: [1] index, [2] character id, [3] face id, [4] direction, [5]
            // voice id, [6] balloon id, [7] name, [8] text; a non-numeric value in [1], [2], [3]
            // or [6] makes int.Parse throw.
            index = int.Parse(parameters[1]);
            charId = int.Parse(parameters[2]);
            faceId = int.Parse(parameters[3]);
            direction = parameters[4];
            voiceId = parameters[5];
            balloonId = int.Parse(parameters[6]);
            charName = parameters[7];
            text = parameters[8];

            parent = BalloonListManager.GetViewContent();
        }

        public override void CommandExecute()
        {

            var balloon = BalloonListManager.GetLast();
            //会話中を表示中なら消す
            if (balloon != null)
            {
                balloon.transform.Find("DialogIdle").gameObject.SetActive(false);
            }

            // For example charId 12 and faceId 3 give "icon_00012_3": the character number is
            // zero-padded to five digits, the face number is not.
            var fileName = string.Format("icon_{0:D5}_{1}", charId, faceId);
           
            Debug.Log("fileName:" + fileName);
            
            //吹き出し生成
            var baseObj = AssetBundleManager.LoadAsset<GameObject>(NovelEngineConfigure.ADV_BUNDLE_ID_ADV, direction == "r"?"BattleTextRight":"BattleTextLeft");
            var newObj = Instantiate<GameObject>(baseObj);
            isPause = true;

            //キャラクターフェース
            newObj.transform.Find("CharacterFace").GetComponent<Image>().sprite =
                AssetBundleManager.LoadAsset<Sprite>(NovelEngineConfigure.ADV_BUNDLE_ID_CHARACTER_BATTLE(charId), fileName);
            newObj.transform.Find("CharacterFace").GetComponent<Image>().SetNativeSize();
            //名前
            newObj.transform.Find("NameText").GetComponent<UnityEngine.UI.Text>().text = charName;
            //吹き出し
            newObj.transform.Find("balloonBase").GetComponent<Image>().sprite =
                AssetBundleManager.LoadAsset<Sprite>(NovelEngineConfigure.ADV_BUNDLE_ID_ADV, string.Format("balloon_{0:D3}", balloonId));
            //右の場合は左右反転
            if (direction == "r")
            {
                var p = newObj.transform.Find("balloonBase").transform.localPosition;
                // Only the balloon base's local x is negated for "r"; the sprite is not flipped,
                // and the face, name and text keep the prefab's own positions.
                p.x *= -1f;
                newObj.transform.Find("balloonBase").transform.localPosition = p;
            }
            //テキスト
            var textComponent = newObj.transform.Find("balloonText").GetComponent<UnityEngine.UI.Text>();
            textComponent.text = text;
            //適用
            newObj.transform.SetParent(parent);
            // Scale is reset after SetParent because reparenting keeps the world scale by default,
            // which can leave a different local scale under the list content.
            newObj.transform.localScale = Vector3.one;

            //ボイス再生
            BalloonListManager.Set(index, string.Join("\t", parameters), newObj);
            if (voiceId != string.Empty)
            {
                // '_'以前を削除
                var voiceNo = voiceId.Substring(voiceId.IndexOf('_') + 1);
                // Everything up to and including the first '_' is dropped: "v_0042" gives "0042"
                // and voice number 42; with no '_', IndexOf returns -1, so the whole string is
                // parsed.
                SoundID soundId = NovelEngineConfigure.ADV_VOICE_ID(charId, int.Parse(voiceNo));
                SoundManager.Play(soundId);
            }

            // The layout coroutine is started only after the new balloon is parented, so the list
            // rect is recomputed with it included.
            StartCoroutine(BalloonListManager.ChangeRect());
        }

        public override string[] CreateRewindCommand()
        {
            // With no data stored under this index, the rewind hides the balloon at that index
            // with 1 as the hide command's second argument; otherwise the stored tab-joined
            // parameters are split back into a command that redraws the earlier balloon.
            var data = BalloonListManager.GetData(index);
            return data == string.Empty ? new string[] { "吹き出し非表示", index.ToString(), 1.ToString() } : data.Split('\t');
        }

        public override void CommandForward(bool screenUpdate)
        {
            // screenUpdate is ignored: skipping builds the balloon exactly as playback does, voice
            // included.
            CommandExecute();
        }
    }
}
