/*
 * Presents one user's friend detail: profile texts, title banners, a character portrait and an
 * equipment image. It also has close, change and garden buttons plus four request-state buttons.
 * Initialize attaches sound effects and click handlers to every button, and each click passes the
 * stored data object to listeners registered through the AddListener methods. The two close
 * buttons also hide the view after notifying their listeners. SetEquipImage looks up the equipment
 * master, downloads its asset bundle in a coroutine and sizes the icon, adding a frame and
 * background when a hotoke is attached.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;
using CalbeTia.MVC;
using Brasatia.Common.Master;
using Brasatia.Helper;

namespace Brasatia.Friend
{
	/// <summary>
	/// フレンド詳細
	/// </summary>
	public class FriendDetailView : ViewBase
    {
		public static float SPACING_BTN_TWO = 40.0f;
		public static float SPACING_BTN_THREE = 20.0f;

		// 共通データ...1枚で済ましたい
        private object _data;

        #region Variable (Inspector)
		[SerializeField]
		private Image _charaImage;
		[SerializeField]
		private Image _equipmentImage;
		[SerializeField]
        private Image _iconImage;
        [SerializeField]
        private Image _frameImage;
		[SerializeField]
		private Image _equipBackGroundImage;
		[SerializeField]
        private Text _nameText;
		[SerializeField]
		private Text _levelText;
		[SerializeField]
		private Text _lastLoginText;
		[SerializeField]
		private Text _commentText;
		[SerializeField]
		private FriendTitlebunner _mainBunner;
		[SerializeField]
		private FriendTitlebunner _subBunner;
		
		// (切り替え、承認、却下、庭園、申請、申請中)
		[SerializeField]
		private Button _commonCloseButton;
		[SerializeField]
		private Button _changeButton;
		[SerializeField]
		private Button _gardenButton;
		[SerializeField]
        private HorizontalLayoutGroup _buttonGroup;
		[SerializeField]
		private Button _detailCloseButton;
		[SerializeField]
		private Button _rejectButton;
		[SerializeField]
		private Button _approvalButton;
		[SerializeField]
		private Button _requestCancelButton;
		[SerializeField]
		private Button _requestButton;
		#endregion
		
		#region Event (全画面共通) 承認、申請などは呼び出し側に任せる
		/// <summary>
		/// Delegates start as no-op lambdas so the click handlers can invoke them without a null
		/// check.
		/// </summary>
		private Action<object>        _onClickCommonClose = _ => { };
        #endregion
        
        #region Event (この画面独自)
        private Action<object>			_onClickChange = _ => { };
        private Action<object>			_onClickGarden = _ => { };
		private Action<object>			_onClickDetailClose = _ => { };
		private Action<object>			_onClickReject = _ => { };
		private Action<object>			_onClickApproval = _ => { };
		private Action<object>			_onClickRequestCancel = _ => { };
		private Action<object>			_onClickRequest = _ => { };

		#endregion
        
		public object data { set { this._data = value; } }

		/// <summary>
		/// Through a FriendDetailView reference, this write-only property sets the name label, not
		/// the GameObject name.
		/// </summary>
		public string name { set { this._nameText.text = value; } }

        public string level { set { this._levelText.text = value; } }

		public string lastLogin { set { this._lastLoginText.text = value; } }

        public string comment { set { this._commentText.text = value; } }

        public float buttonSpace {
            set { _buttonGroup.spacing = value; }
        }
		
		/// <summary>
		/// Only toggles the icon's visibility: zero or a negative id hides it, and any positive id
		/// shows it. The sprite itself comes from SetEquipImage.
		/// </summary>
		public int equipmentId
		{
			set
			{
			
				if(value <= 0)
				{
					this._iconImage.gameObject.SetActive(false);
				}
				else
				{
					this._iconImage.gameObject.SetActive(true);
				}
			}
		}
		
		public GameObject characterImage { get{ return this._charaImage.gameObject;} }

		/// <summary>
		/// 庭園用他ユーザーの武士画像参照用
		/// </summary>
		/// <value>The portrait image.</value>
		public Image portraitImage { get{ return this._charaImage;} }
		
		public GameObject equipmentImage { get{ return this._equipmentImage.gameObject;} }

		//詳細を閉じる(どちらとも閉じる処理)
        public GameObject detailCloseBtnObj { get{ return this._detailCloseButton.gameObject;} }

		//却下
		public GameObject rejectBtnObj { get{ return this._rejectButton.gameObject;} }
		
		//承認
		public GameObject approvalBtnObj { get{ return this._approvalButton.gameObject;} }

		//申請中止
		public GameObject requestCancelBtnObj { get{ return this._requestCancelButton.gameObject;} }
		
		//申請
		public GameObject requestBtnObj { get{ return this._requestButton.gameObject;} }
		
		public FriendTitlebunner mainBunner { get{ return this._mainBunner;} }

		public FriendTitlebunner subBunner { get{ return this._subBunner;} }
		//MVC
        #region Method (Public / Event)
        public void AddListenerCommonClose(Action<object> action) { this._onClickCommonClose += action; }
        public void AddListenerChange     (Action<object> action) { this._onClickChange += action; }
        public void AddListenerGarden     (Action<object> action) { this._onClickGarden += action; }
		public void AddListenerDetailClose(Action<object> action) { this._onClickDetailClose += action; }
		public void AddListenerReject	  (Action<object> action) { this._onClickReject += action; }
		public void AddListenerApproval	  (Action<object> action) { this._onClickApproval += action; }
		public void AddListenerRequestCancel(Action<object> action) { this._onClickRequestCancel += action; }
        public void AddListenerRequest    (Action<object> action) { this._onClickRequest += action; }

        public void RemoveListenerCommonClose(Action<object> action) { this._onClickCommonClose -= action; }
        public void RemoveListenerChange     (Action<object> action) { this._onClickChange -= action; }
        public void RemoveListenerGarden     (Action<object> action) { this._onClickGarden -= action; }
		public void RemoveListenerDetailClose(Action<object> action) { this._onClickDetailClose -= action; }
		public void RemoveListenerReject	(Action<object> action) { this._onClickReject -= action; }
		public void RemoveListenerApproval	(Action<object> action) { this._onClickApproval -= action; }
		public void RemoveListenerRequestCancel(Action<object> action) { this._onClickRequestCancel -= action; }
        public void RemoveListenerRequest    (Action<object> action) { this._onClickRequest -= action; }

        /// <summary>
        /// Listeners run before the view hides, so they still see it active.
        /// </summary>
        private void OnClickCommonClose()
        {
            this._onClickCommonClose(this._data);

            this.gameObject.SetActive(false);
        }

		private void OnClickDetailClose()
		{
            this._onClickDetailClose(this._data);

            this.gameObject.SetActive(false);
        }
        private void OnClickChange()
		{
            this._onClickChange(this._data);
        }
        private void OnClickGarden()
		{
            this._onClickGarden(this._data);
        }
		private void OnClickReject()
		{
			this._onClickReject(this._data);
		}
		private void OnClickApproval()
		{
			this._onClickApproval(this._data);
		}
		private void OnClickRequestCancel()
		{
			this._onClickRequestCancel(this._data);
		}
		private void OnClickRequest()
		{
			this._onClickRequest(this._data);
		}
        #endregion
		
		protected override IEnumerator Initialize()
		{
			//閉じるボタン
			this._commonCloseButton.SetPlaySE(SeId.ID_00002_CANCEL);
			this._changeButton.SetPlaySE(SeId.ID_00003_SELECT);
			this._gardenButton.SetPlaySE(SeId.ID_00001_CONFIRM);
			this._detailCloseButton.SetPlaySE(SeId.ID_00002_CANCEL);
			this._rejectButton.SetPlaySE(SeId.ID_00001_CONFIRM);
			this._approvalButton.SetPlaySE(SeId.ID_00001_CONFIRM);
			this._requestCancelButton.SetPlaySE(SeId.ID_00001_CONFIRM);
			this._requestButton.SetPlaySE(SeId.ID_00001_CONFIRM);
			
			this._commonCloseButton.onClick.AddListener(this.OnClickCommonClose);
			this._changeButton.onClick.AddListener(this.OnClickChange);
			this._gardenButton.onClick.AddListener(this.OnClickGarden);
			this._detailCloseButton.onClick.AddListener(this.OnClickDetailClose);
			this._rejectButton.onClick.AddListener(this.OnClickReject);
			this._approvalButton.onClick.AddListener(this.OnClickApproval);
			this._requestCancelButton.onClick.AddListener(this.OnClickRequestCancel);
			this._requestButton.onClick.AddListener(this.OnClickRequest);
			
			yield return null;
		}

		protected override IEnumerator InitializeLocalizingUI()
		{
			yield return null;
		}
		
		public void Load()
		{
			// The cast throws if data holds any other type, and a null data fails when hotokeId is
			// read.
			FriendColumnData _data_ = (FriendColumnData)_data;
			
			this._charaImage.sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.CHARACTER_COMMON(_data_.hotokeId), "portrait_large");

		}
		
        protected override void Release()
        {
            // Reset to no-ops rather than null, so a later click still finds a callable delegate.
            this._onClickCommonClose = _ => { };
            this._onClickChange = _ => { };
            this._onClickDetailClose = _ => { };
            this._onClickReject = _ => { };
            this._onClickApproval = _ => { };
            this._onClickRequestCancel = _ => { };
            this._onClickRequest = _ => { };
        }
        
        //Adjust scaling when image is attached (377px => delta(128, 128) => scale(0.34, 0.34))
		private Vector2 GetSizeDelta(int hotoke_id, float width, float height)
		{
			// Scale stays 1 when no hotoke is attached, and the int cast truncates. For example, a
			// 200 x 150 sprite with a hotoke gives 68 x 51.
			float scale = 1.0f;
			
			//武者が付与されている場合、侍士画像のサイズ調整
			if(hotoke_id > 0)
			{
				scale = 0.34f;
			}
			return new Vector2((int)(width * scale), (int)(height * scale));
		}
        
        /// <summary>
		/// 侍士画像は武者が付与されていたらサイズを少し小さく表示する
		/// </summary>
		/// <param name="equip_id">Equipment.</param>
		public void SetEquipImage(int equip_id)
        {
            // Frame and background are hidden up front, so decorations from previously shown
            // equipment never remain. This also holds when equip_id is zero or negative and no
            // coroutine starts.
            _equipBackGroundImage.gameObject.SetActive(false);
            _frameImage.gameObject.SetActive(false);

            if (equip_id > 0)
            {
                // Runs as a coroutine on this view, so the image appears only after the download
                // finishes, and it stops if the GameObject is deactivated.
                StartCoroutine(SetImage(equip_id));
            }
        }

        public IEnumerator SetImage(int equip_id)
        {
            int id = equip_id;
            // Ids above 10000 are reduced by 10000 only for the master lookup, so 10025 finds row
            // 25. The asset calls still receive the original equip_id.
            if (id > 10000)
            {
                id -= 10000;
            }

            EquipMaster master = MasterDataManager.Data.Equip.Find(a => a.equip_id == id);

            //Download the assetbundle
            yield return AssetBundleManager.DownloadAssetBundles(new string[] { Brasatia.Helper.Jintsu.GetStillAssetBundleID(master.hotoke_id, equip_id, (EquipRarity)master.rarity) }, false);

            // With a hotoke attached, the still-or-icon sprite is used with a frame, plus a
            // background only for rarity 3 or lower. Otherwise the large equipment icon is used.
            if (master.hotoke_id > 0)
            {
                _iconImage.sprite = Brasatia.Helper.Jintsu.GetJintsuStillOrIconOrigin(master.hotoke_id, equip_id, (EquipRarity)master.rarity);

                if (master.hotoke_id > 0)
                {
                    if(master.rarity <= 3)
                    {
                        _equipBackGroundImage.gameObject.SetActive(true);
                    }
                    _frameImage.gameObject.SetActive(true);
                }
            }
            else
            {
                _iconImage.sprite = Brasatia.Helper.Jintsu.GetIconSprite(equip_id, Brasatia.Helper.Icon.IconSize.L);
            }
            // Sizing uses the chosen sprite's rect, so it must follow the sprite assignment.
            this._iconImage.rectTransform.sizeDelta = this.GetSizeDelta(master.hotoke_id, _iconImage.sprite.rect.width, _iconImage.sprite.rect.height);
        }
    }
}
