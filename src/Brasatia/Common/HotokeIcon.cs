/*
 * Fills one icon cell from one of three sources: a wrapper around an owned record, the owned
 * record itself, or a plain master row. The wrapper overload stores the wrapper and its master
 * row, passes the visuals to the record overload and adds a long-press that opens a detail popup.
 * The record overload reads type and element from the master table and shows rarity and level only
 * on request; the master overload never shows level and adds a long-press only when asked. Every
 * load ends unselected, not grayed and not marked as in the party.
 */
using CalbeTia;
using CalbeTia.Manager;
using Brasatia.Inventory;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
	public class HotokeIcon : MonoBehaviour
	{
		public Brasatia.HotokeData hotokeData { get; private set; }

		public GameObject contens;

		public HotokeIconImage hotokeImage;

		public Image rarityImage;

        public TypeSymbolImage typeImage;
        public ElementSymbolImage elementImage;

        public Image grayOut;
		public Image inPartyImage;

		public Text hotokeName;

		public Image frameImage;

		public Image selectFrameImage;

		public Image lvImage;

		public Text lvText;

		Master.HotokeMaster hotokeMaster;

		public GameObject partnerIcon;

		public GameObject effectHolder;

		public void Load(Brasatia.HotokeData data, bool useRarity = true, bool useLevel = true)
		{
			hotokeData = data;
			hotokeMaster = hotokeData.GetMasterData();
			Load(data.data, useRarity, useLevel);

			// Reuses an existing UILongPress so repeated loads only replace its handler instead of
			// adding more components.
			UILongPress lp = (this.gameObject.GetComponent<UILongPress>() != null) ? this.gameObject.GetComponent<UILongPress>() : this.gameObject.AddComponent<UILongPress>();
			lp.OnLongPress = () =>
			{
				// Each press builds a new popup from the prefab, moves it to the front UI, gives
				// it this record and shows the first entry.
				var go = Instantiate(AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.COMMON_PREFAB, "HotokeDetailPopupPref"));
				HeaderManager.SetFrontUI(go);
				HotokeDetailPopup popup = go.GetComponent<HotokeDetailPopup>();
				popup.SetHotokeData(data);
				popup.Initialize();
				popup.ViewHotokeDetail(0);
			};
		}

		public void Load(Brasatia.Common.Master.HotokeMaster master, bool longPressActive = false)
		{
			hotokeName.gameObject.SetActive(false);
			hotokeMaster = master;

            SetRarity(master.rarity);

            frameImage.enabled = true;
            rarityImage.enabled = true;

            // A master row has no level, so the level badge and text are hidden.
            lvImage.enabled = false;
			lvText.enabled = false;
            
            contens.SetActive(true);

            typeImage.typeID = master.type;
            typeImage.Load();

            elementImage.Id = master.element;
            elementImage.Load();

            hotokeImage.hotokeID = master.hotoke_id;
            hotokeImage.Load();

            SetGrayOut(false);
            SetInsideParty(false);

            Select(false);

            if (longPressActive)
            {
	            // Only the id is captured; the owned record is looked up when pressed, so the
	            // popup reflects the data current at that moment.
	            int targetHotokeId = master.hotoke_id;
                // Like the other overload, the component is reused, so repeated loads replace the
                // handler.
                UILongPress lp = (this.gameObject.GetComponent<UILongPress>() != null) ? this.gameObject.GetComponent<UILongPress>() : this.gameObject.AddComponent<UILongPress>();
                lp.OnLongPress = () =>
                {
	                var go = Instantiate(AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.COMMON_PREFAB, "HotokeDetailPopupPref"));
	                HeaderManager.SetFrontUI(go);
	                HotokeDetailPopup popup = go.GetComponent<HotokeDetailPopup>();
	                HotokeData hotokeData = new HotokeData(GameData.Instance.hotoke.Find(a=>a.hotoke_id == targetHotokeId));
	                popup.SetHotokeData(hotokeData);
	                popup.Initialize();
	                popup.ViewHotokeDetail(0);
                };
            }
        }

		public void Load(Brasatia.Protocol.DataFormat.UserData.UserHotoke data, bool useRarity = true, bool useLevel = true)
		{
			hotokeName.text = "ID:" + data.hotoke_id;
			hotokeName.gameObject.SetActive(false);

            // When useRarity is false the old sprites stay assigned, but the frame and rarity
            // images are disabled.
            if (useRarity)
			{
				SetRarity( data.rarity );
			}
			frameImage.enabled = useRarity;
			rarityImage.enabled = useRarity;

			if (useLevel)
			{
				lvText.text = data.level.ToString();
			}
			lvImage.enabled = useLevel;
			lvText.enabled = useLevel;
			
            contens.SetActive(true);

            // Type and element come from the master row with the same hotoke_id; the record itself
            // only supplies id, rarity and level here.
            var master = MasterDataManager.Data.Hotoke.Find(each => each.hotoke_id == data.hotoke_id);
            typeImage.typeID = master.type;
            typeImage.Load();

            elementImage.Id = master.element;
            elementImage.Load();

            hotokeImage.hotokeID = data.hotoke_id;
            hotokeImage.Load();

            SetSelectFrame();
            SetSelectPartnerIcon();
            SetLevelIcon();
            SetSpecialEffect();

            SetGrayOut(false);
            SetInsideParty(false);

            Select(false);
        }

        /// <summary>
        /// Any exception while loading the badge sprite is swallowed, leaving the badge as it was.
        /// </summary>
        void SetLevelIcon()
        {
			try
			{
				lvImage.SetSpriteByAsset(CalbeTia.AssetbundleID.COMMON, "lv_character", "Common", false );
				lvImage.rectTransform.sizeDelta = new Vector2( 20, 14 );
			}
            catch 
            { 
            }
        }

        /// <summary>
        /// Any exception, for example from a missing Image on partnerIcon, is swallowed and the
        /// icon keeps its previous sprite.
        /// </summary>
        void SetSelectPartnerIcon()
        {
			try
			{
				var image = partnerIcon.GetComponent<Image>();
				image.sprite = Hotoke.GetSelectPartner();
				image.SetNativeSize();
				image.rectTransform.sizeDelta = new Vector2( 39, 30 );
			}
			catch
			{ 
			}
        }

        void SetSelectFrame()
        {
	        selectFrameImage.sprite = Hotoke.GetSelectFrame();
	        selectFrameImage.SetNativeSize();
	        selectFrameImage.rectTransform.sizeDelta = new Vector2(130, 130);
        }

        void SetRarity(int rarity)
        {
            rarityImage.sprite = Hotoke.GetRarityIcon(rarity);
            rarityImage.SetNativeSize();

            frameImage.sprite = Hotoke.GetIconFrame(rarity);
            frameImage.SetNativeSize();
        }

        void SetSpecialEffect()
        {
            if (null == effectHolder)
            {
                return;
            }
            
            // The effect is fetched with the holder's transform, then its first child is resized
            // to 30 by 30.
            var effect = EventLimitedEffect.GetSpecialEffect( effectHolder.transform );
            // エフェクトを少し小さくする
            var effectRectTrans = effect.transform.GetChild( 0 ).GetComponent<RectTransform>();
            Vector2 vec = new Vector2( 30, 30 );
            effectRectTrans.sizeDelta = vec;
        }

        /// <summary>
        /// Graying out also disables a Button on this object, if present, so the cell stops taking
        /// clicks; passing false enables it again.
        /// </summary>
        public void SetGrayOut(bool value)
        {
			grayOut.gameObject.SetActive(value);

			if (null != GetComponent<Button>())
			{
				GetComponent<Button>().enabled = !value;
            }
        }

        public void SetInsideParty(bool value)
        {
			inPartyImage.gameObject.SetActive(value);
        }

		/// <summary>
		/// When value is true the level is read from hotokeData, which only the wrapper overload of
		/// Load sets.
		/// </summary>
		public void SetLevelUI( bool value )
        {
			if (value)
			{
				lvText.text = hotokeData.Level.ToString();
			}

			lvImage.enabled = value;
			lvText.enabled = value;
		}

		/// <summary>
		/// Drops the stored data and hides the contents; the sprites and texts are left as they
		/// were.
		/// </summary>
		public void Clear()
		{
			hotokeData = null;
			hotokeMaster = null;
			contens.SetActive(false);
		}

		public void Select(bool value)
		{
			if (null != selectFrameImage)
			{
				selectFrameImage.gameObject.SetActive(value);
			}
		}
		
		public void IsPartner(bool value)
		{
			if (null != partnerIcon)
			{
				partnerIcon.SetActive(value);
			}
		}

        /// <summary>
        /// Acts only on the holder's first child, if any: showing runs its animator at normal
        /// speed, hiding freezes it at speed 0.
        /// </summary>
        public void ShowSpecialEffect( bool isShow )
		{
            if( 0 < effectHolder.transform.childCount )
            {
	            var effect = effectHolder.transform.GetChild( 0 ).gameObject;
	            effect.SetActive( isShow );
	            // MEMO:アニメーターのスピードで制御する
	            var animator = effect.GetComponent<Animator>();
	            animator.speed = isShow ? 1f : 0;
			}
		}
	}
}
