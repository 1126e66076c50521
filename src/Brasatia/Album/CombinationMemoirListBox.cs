/*
 * Renders one combination memoir box from a SceneMaster row: its title, cast names, quest and
 * district names, and an album image. The names come from master data lookups, and the NO_AREA
 * text is the fallback when a lookup or split finds nothing. statusView decides whether the box is
 * unlocked: true shows the title and enables the button, false hides the title and shows
 * emptyMask.
 */
using CalbeTia;
using Brasatia.Common.Master;
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public class CombinationMemoirListBox : MonoBehaviour
    {
        public Image image;
        public Text titleText;
        public Text hotokeText;
        public Text districtText;
        public Text areaText;
        public GameObject emptyMask;

        public SceneMaster data;

        private readonly string NO_AREA = "指定なし";

        public void Load(SceneMaster data, bool statusView)
        {
            this.data = data;

            gameObject.SetActive(true);

            titleText.text = data.name;
            titleText.gameObject.SetActive(statusView);
            hotokeText.text = GetPartyHotokeName(data.party_hotoke);

            // エリア名取得
            var questMaster = MasterDataManager.Data.Quest.Find(each => each.area_id == data.area_id && each.quest_id == data.quest_id);
            // The quest must match both area_id and quest_id; if none matches, the box shows
            // NO_AREA.
            if (questMaster != null)
            {
                areaText.text = questMaster.name;
            }
            else
            {
                areaText.text = NO_AREA;
            }

            // マップ名取得
            var areaMaster = MasterDataManager.Data.QuestArea.Find(a => a.area_id == data.area_id);
            if (areaMaster != null)
            {
                // 「|朱い月10日目」
                var arr = areaMaster.name.Split(new[] { " " }, System.StringSplitOptions.RemoveEmptyEntries);
                // The district is the second space-separated token of the area name, so "A B C"
                // gives "B"; a name with only one token shows NO_AREA.
                if (arr.Length >= 2)
                {
                    districtText.text = arr[1];
                }
                else
                {
                    districtText.text = NO_AREA;
                }
            }
            else
            {
                districtText.text = NO_AREA;
            }

            // 画像
            Sprite sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.ALBUM, "CombinationStory_" + data.scene_id);
            image.sprite = sprite;
            // The image rect is resized to the sprite's texture size in pixels, so a 512x256
            // texture gives a 512x256 rect.
            image.rectTransform.sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height);

            emptyMask.SetActive(!statusView);
            GetComponent<Button>().interactable = statusView;
        }

        public void Clear()
        {
            gameObject.SetActive(false);
        }

        // 仏の名前を文字列で返す
        private string GetPartyHotokeName(string partyHotoke)
        {
            // 数字以外を削除する正規表現
            var regex = new Regex("[^0-9]");
            // partyHotokeの例[1,2,45,67,78]
            string result = regex.Replace(partyHotoke, " ");
            // 仏のidの配列を作る
            // 例　{"1", "2","45","67","78"}
            string[] lines = result.Split(new[] { " " }, System.StringSplitOptions.RemoveEmptyEntries);
            // Each id is looked up in the Hotoke master and its name is appended with a trailing
            // space, so "[3,7]" yields both names, each followed by a space.
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var id in lines)
            {
                stringBuilder.Append(MasterDataManager.Data.Hotoke.Find(a => a.hotoke_id == int.Parse(id)).name + " ");
            }

            return stringBuilder.ToString();
        }
    }
}
