/*
 * Drives the persistent header bar. On each scene load that SceneSystemManager reports, it uses
 * _visibleTbl to show or hide the header and picks a layout. It then refreshes level, name,
 * currencies and experience from GameData and master data, and swaps the scene title. Each wired
 * button plays a sound, passes the shared data object to its public callback and may change scene
 * or open the menu. Two externally set protocol flags block the receive button while a mailbox
 * fetch or home-info exchange runs. Initialize must run once after instantiation, because it
 * clears those flags and wires every listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using UniRx;
using Brasatia.Common;
using CalbeTia.Object;
using CalbeTia.Manager;
using CalbeTia;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;

namespace Brasatia.Common {
	/// <summary>
	/// Header の View 依存
	/// </summary>
	public class HeaderController : MonoBehaviour {
		/// <summary>
		/// Names the scene whose title object is currently shown. It stays null until the first
		/// visible scene, so the first title swap has nothing to hide.
		/// </summary>
		private string _prevSceneId;
		public HeaderView headerView;
		/// <summary>
		/// Handed unchanged to every button callback; nothing else in this class reads it.
		/// </summary>
		private object _data;

		/// <summary>
		/// Callbacks start as empty delegates so they can be invoked without a null check; other
		/// code assigns them to react to clicks.
		/// </summary>
		public Action<object> onFlowerButton = delegate {
			
		};
		public Action<object> onChargeButton = delegate {
			
		};
		public Action<object> onLetterButton = delegate {
			
		};
		public Action<object> onBookButton = delegate {
			
		};
		public Action<object> onReceiveButton = delegate {
			
		};
		public Action<object> onMenuButton = delegate {
			
		};
		public Action<object> onPartnerButton = delegate {
			
		};

		private bool isDuringProtocol_MailboxFetchSend;    //  プロトコル :  Mailbox/Fetch 送受信中かどうかのフラグ "
		public bool IsDuringProtocol_MailboxFetchSend { get { return isDuringProtocol_MailboxFetchSend; } }
		private bool isDuringProtocol_HomeInfoSend;    //  プロトコル :  HomeInfo → HomeRecieve 送受信中かどうかのフラグ
		public bool IsDuringProtocol_HomeInfoSend { get { return isDuringProtocol_HomeInfoSend; } }

		/// <summary>
		/// Header visibility per scene id. A scene not listed here keeps whatever visibility the
		/// header already had.
		/// </summary>
		private Dictionary<string, bool> _visibleTbl = new Dictionary<string, bool>
		{
			{ SceneID.ADV, true },
			{ SceneID.ALBUM, true },
			{ SceneID.BATTLE, false },
			{ SceneID.BOOT, false },
			{ SceneID.DOWNLOAD, true },
			{ SceneID.FORMATION, true },
			{ SceneID.FRIEND, true },
			{ SceneID.GACHATOP, true },
			{ SceneID.GACHA_EFFECT, false },
			{ SceneID.GARDEN, true },
			{ SceneID.HOME, true },
			{ SceneID.ITEMINVENTORY, true },
			{ SceneID.MISSION, true },
			{ SceneID.PARTNER, true },
			{ SceneID.PROFILE, true },
			{ SceneID.QUEST, true },
			{ SceneID.SCENERY, true },
			{ SceneID.SHOP, true },
			{ SceneID.TITLE, true },
			{ SceneID.CHARACTERJOIN, false },
			{ SceneID.CHARACTERSELECT, false },
			{ SceneID.TUTORIAL, true },
			{ SceneID.UPGRADE, true },
		};

		public void SetIsDuringProtocol_MailboxFetchSend(bool flag)
		{
			isDuringProtocol_MailboxFetchSend = flag;
		}

		public void SetIsDuringProtocol_HomeInfoSend(bool flag)
		{
			isDuringProtocol_HomeInfoSend = flag;
		}


		public object data {
			get {
				return _data;
			}
			set {
				_data = value;
			}
		}

		/// <summary>
		/// Calling this twice would register every button listener and the scene subscription a
		/// second time.
		/// </summary>
		public void Initialize()
		{
			this.SetIsDuringProtocol_HomeInfoSend( false );    //  プロトコル :  HomeInfo Send 管理フラグ　”
			this.SetIsDuringProtocol_MailboxFetchSend( false );

			AddHeaderListener();
		}
		/// <summary>
		/// Toggles this GameObject itself, so hiding it also hides every header button and badge.
		/// </summary>
		public bool headerVisible
		{
			get { return gameObject.activeSelf; }
			set { gameObject.SetActive(value); }
		}

		/// <summary>
		/// Furniture-coin text and background are reset to the NORMAL state first, so only the
		/// GARDEN case shows them. Unlisted types fall through to the NOMAL layout.
		/// </summary>
		public void SetVisibleType(HeaderViewType type)
		{
			headerView.textFunitureCoin.gameObject.SetActive( false );
			headerView.headerBGImage.sprite = headerView.headerBGSprites[(int)HeaderViewBGType.NORMAL];
			switch ( type ) {
				case HeaderViewType.HOME:
					headerView.mainGroup.SetActive(true);
					headerView.homeButtonGroup.SetActive(true);
					break;
				case HeaderViewType.MENUE_ONLY:
					headerView.mainGroup.SetActive(false);
					headerView.homeButtonGroup.SetActive(false);
					break;
				case HeaderViewType.GARDEN:
					 headerView.textFunitureCoin.gameObject.SetActive( true );
					headerView.headerBGImage.sprite = headerView.headerBGSprites[( int )HeaderViewBGType.GARDEN];
					headerView.mainGroup.SetActive( true );
					headerView.homeButtonGroup.SetActive( false );
					break;
				case HeaderViewType.NOMAL:
				default:
					headerView.mainGroup.SetActive(true);
					headerView.homeButtonGroup.SetActive(false);
					break;
			}
		}
		
		/// <summary>
		/// Hides the title for _prevSceneId and shows the one for nextSceneId. A missing entry is
		/// only logged. _prevSceneId itself is updated by the caller.
		/// </summary>
		public void SetHeaderTitle(string nextSceneId)
		{
			GameObject title;
			title = headerView.title(_prevSceneId);
			if (title != null)
			{
				title.SetActive(false);
			}
			else
			{
				Debug.Log("シーン定義が無い : " + _prevSceneId);
			}
		
			title = headerView.title(nextSceneId);
			if (title != null)
			{
				title.SetActive(true);
			}
			else
			{
				Debug.Log("シーン定義が無い : " + nextSceneId);
			}
		}

		private void AddHeaderListener()
		{
			// AddTo(this) disposes the subscription when this component is destroyed.
			SingletonMonoBehaviour<SceneSystemManager>.Instance.OnLoadScene.Subscribe(
				(scene) => OnActiveSceneChanged(scene)).AddTo(this);

			headerView.flowerButton.onClick.AddListener(OnClickFlowerButton);
			headerView.chargeButton.onClick.AddListener(OnClickChargeButton);
			headerView.letterButton.onClick.AddListener(OnClickLetterButton);
			headerView.receiveButton.onClick.AddListener(OnClickReceiveButton);
			headerView.menuButton.onClick.AddListener(OnClickMenuButton);
		}

		/// <summary>
		/// Example: loading BATTLE hides the header and returns before the layout, data or title
		/// change, so _prevSceneId still names the earlier scene. A following GARDEN load then
		/// shows the garden layout and swaps titles from that earlier scene.
		/// </summary>
		private void OnActiveSceneChanged(string nextScene)
		{
			var name = nextScene;
			Debug.Log("Scene name is = " + name);
			if (_visibleTbl.ContainsKey(name))
			{
				headerVisible = _visibleTbl[name];
			}
			if (!headerVisible) return;

			if (name == SceneID.HOME)
			{
				SetVisibleType(HeaderViewType.HOME);
			}else if (name == SceneID.GARDEN)
			{
				SetVisibleType(HeaderViewType.GARDEN);
			}
			else
			{
				SetVisibleType(HeaderViewType.NOMAL);
			}
			UpdateHeader();
			// Reloading the same scene skips the title swap and leaves its title shown.
			if (name != _prevSceneId)
			{
				SetHeaderTitle(name);
				_prevSceneId = name;
			}
		}

		private void OnClickFlowerButton()
        {
			// The callback fires even when already in HOME; only the sound and the scene change
			// are skipped there.
			onFlowerButton(_data);
			var name = SceneManager.GetActiveScene().name;
			Debug.Log("Get active scene name => " + name);

			if (name == SceneID.HOME)
				return;

			SoundConfigure.Play(SeId.ID_00002_CANCEL);
			SceneSystemManager.ChangeScene(SceneID.HOME);
		}

		private void OnClickChargeButton()
        {
			SoundConfigure.Play(SeId.ID_00001_CONFIRM);
			onChargeButton(_data);
			SceneSystemManager.ChangeScene(SceneID.SHOP);
		}

		private void OnClickLetterButton()
		{
			SoundConfigure.Play(SeId.ID_00001_CONFIRM);
			onLetterButton(_data);
		}
		
		private void OnClickReceiveButton()
		{
			// While either exchange is in progress a click does nothing: no sound and no callback.
			if (IsDuringProtocol_MailboxFetchSend ||
				IsDuringProtocol_HomeInfoSend)
				return;
			SoundConfigure.Play(SeId.ID_00001_CONFIRM);
			onReceiveButton(_data);
		}
		
		private void OnClickMenuButton()
		{
			SoundConfigure.Play(SeId.ID_00001_CONFIRM);
			onMenuButton(_data);
			// Goes through HeaderManager's static accessor, so HeaderManager.Setup must already
			// have built the menu.
			HeaderManager.menuController.menuVisible = true;
		}
		private void SetHomeHeader()
		{

		}

// Header関連共通情報更新
		public void UpdateHeader()
        {
			int tmpUserLevel = 0;
			string tmpUserName = string.Empty;
			int tmpMoneyPaid = 0;
			int tmpMoneyFree = 0;
			int tmpUserExp = 0;
			int tmpUserExpNext = 0;

            // With no home response, level, name and experience stay 0, empty and 0.
            if (GameData.Instance.responseHomeFirst != null)
            {
                var user = GameData.Instance.responseHomeFirst.user;
                tmpUserLevel = user.level;
                tmpUserName = user.name;
                // Example: at level 5, with master exp 100 for level 5 and 250 for level 6 and a
                // user exp of 160, the slider gets value 60 of maximum 150.
                var each = MasterDataManager.Data.PlayerLevel.FirstOrDefault((eachPlayer) =>
                {
                    return eachPlayer.level == tmpUserLevel;
                });


                if (each != null)
                {
                    // At level 99 both values are 1, so the slider shows full.
                    if (tmpUserLevel == 99)
                    {
                        tmpUserExp = 1;
                        tmpUserExpNext = 1;
                    }
                    else
                    {
                        tmpUserExp = user.exp - each.exp;
                        tmpUserExpNext = MasterDataManager.Data.PlayerLevel.Find(playerLevel => playerLevel.level == tmpUserLevel + 1).exp - each.exp;
                    }
                }
                else
                {
                    // A level missing from master data shows an empty bar out of 100.
                    tmpUserExp = 0;
                    tmpUserExpNext = 100;
                }
            }

            if (GameData.Instance.currency != null)
            {
                var paid = GameData.Instance.currency.Find(cur => cur.currency_id == 1);
                var free = GameData.Instance.currency.Find(cur => cur.currency_id == 2);
                var paidCount = paid != null ? paid.quantity : 0;
                var freeCount = free != null ? free.quantity : 0;
                // The diamond text shows the sum of the currency_id 1 and 2 quantities, for
                // example 30 and 20 display as 50. A missing entry counts as 0.
                tmpMoneyPaid = paidCount + freeCount;
            }

            UserBill userBillCoin = null;
            {
                // Coin text uses the bill_id 1 quantity and furniture-coin text uses bill_id 4,
                // each 0 when absent.
                userBillCoin = GameData.Instance.bill.Find(each => each.bill_id == 1);
            }
            tmpMoneyFree = ( userBillCoin == null ? 0 : userBillCoin.quantity );

            UserBill userBillFurnitureCoin = null;
            {
                userBillFurnitureCoin = GameData.Instance.bill.Find( each => each.bill_id == 4 );
            }

            SetData(tmpUserLevel, tmpUserName, tmpMoneyPaid, tmpMoneyFree, (userBillFurnitureCoin == null ? 0 : userBillFurnitureCoin.quantity), tmpUserExp, tmpUserExpNext);
		}

		/// <summary>
		/// N0 formats with group separators and no decimals, for example 12345 becomes 12,345 in an
		/// English culture. maxValue is set before value so the new value is clamped against the
		/// new range, not the old one.
		/// </summary>
		public void SetData(int userLevel, string userName, int diamondCount, int coinCount, int furnitureCoinCount, int currentExp, int maxExp)
		{
			headerView.textUserLevel.text = userLevel.ToString();
			headerView.textUserName.text = userName;
			headerView.textDiamond.text = diamondCount.ToString("N0");
			headerView.textCoin.text = coinCount.ToString("N0");
			headerView.textFunitureCoin.text = furnitureCoinCount.ToString( "N0" );
			headerView.expSlider.maxValue = maxExp;
			headerView.expSlider.value = currentExp;
		}

		/// <summary>
		/// The badge shows for any nonzero count, negative ones included.
		/// </summary>
		public void DisplayLetter(int value)
		{
			headerView._letterBadge.gameObject.SetActive(!(value == 0));
		}
		public void DisplayReceive(int value)
		{
			headerView._receiveBadge.gameObject.SetActive(!(value == 0));
		}
		public void DisplayBook(bool value)
		{
			headerView._bookBadge.gameObject.SetActive(value);
		}
	}
}
