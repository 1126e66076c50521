/*
 * An element showing one party member's title on the result screen. SetData stores the data, loads
 * a small portrait, takes the name from the Hotoke master and picks a score sprite by title_id.
 * For title_id 1 it adds a suffix to the score. SetStamp uses the stored data with the same
 * 1-based index into the stamp sprites, so it depends on SetData having run. Clear does nothing.
 */
using Brasatia.Common;
using Brasatia.Protocol.DataFormat.QuestData;
using Brasatia.Common.Master;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Battle
{
    /// <summary>
    /// リザルト画面の表示責任を担当するクラスです。
    /// </summary>
    public class TitleHotokeElement : Element<FinishCommonPartyTitles>
    {
        //==============================
        // public
        //==============================
        public HotokePortraitImage portraitImage;
        public Image             titleImage;
        public Text titleText;
        public List<Sprite> titleSprites;
        public Image scoreImage;
        public List<Sprite> scoreSprites;
        public Text score;
        // stampアニメーションのアニメーターと
        // Stampに使用されるSpriteを表示
        public Animator stampAnimator;
        public List<Sprite> stampSprites;
        // v2 フィールド
        private FinishCommonPartyTitles data;


        //==============================
        // Public Method v2rc11
        //==============================
        public override void Clear()
        {

        }

        public override void SetData(FinishCommonPartyTitles data)
        {
            // v2
            this.data = data;
            
            // 立ち絵
            portraitImage.size = AssetBundleLoadImage.Size.small;
            // Id is set before Load, which loads the portrait for that hotoke.
            portraitImage.Id = data.hotoke_id;
            portraitImage.Load();

            // Uses the name of the first Hotoke master row whose id matches.
            titleText.text = MasterDataManager.Data.Hotoke.Find(a => { return a.hotoke_id == data.hotoke_id; }).name;
            // title_id is 1-based: id 1 uses scoreSprites[0]. A value of 0 or above the sprite
            // count throws ArgumentOutOfRangeException from the List indexer.
            scoreImage.sprite = scoreSprites[data.title_id - 1];
            scoreImage.SetNativeSize();
            score.text = data.score.ToString();
            // Only title 1 gets the suffix, e.g. score 3 becomes "3回".
            if (data.title_id == 1)
            {
                score.text += "回";
            }
        }

        // スタンプ関連
        private void SetStamp()
        {
            // StampのSpriteをtitle_idに応じて反映する
            stampAnimator.gameObject.SetActive(true);
            // Same 1-based index as the score sprite, read from the data stored by SetData.
            stampAnimator.GetComponent<Image>()
                                   .sprite = stampSprites[data.title_id - 1];
        }
    }

}
