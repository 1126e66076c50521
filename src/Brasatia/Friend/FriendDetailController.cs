/*
 * Drives the friend detail panel. SetData supplies the FriendColumnData and SetConfirm supplies
 * the shared confirmation dialog, and both must be set before UpdateView or any action button is
 * used. Initialize waits for the view's own initialization, then subscribes handlers to its
 * buttons. UpdateView copies the profile fields into the view and shows only the action buttons
 * that match the friend's list state. Each action button sets up the dialog with the friend and a
 * ConfirmType; a yes answer is forwarded to onConfirmYes and the panel hides.
 */
using System;
using System.Collections;
using CalbeTia.MVC;
using CalbeTia;
using Brasatia.Helper;
using Brasatia.Common.Master;
using UnityEngine;

namespace Brasatia.Friend
{
	/// <summary>
	/// フレンド詳細
	/// </summary>
	public class FriendDetailController : ControllerBase
	{
		//MVC
		[SerializeField]
        private FriendDetailView _view;
		private FriendConfirmView _confirm;
		private FriendColumnData _data;
		/// <summary>
		/// These callbacks receive the confirm type and the dialog's data, and either one may stay
		/// null.
		/// </summary>
		public Action<ConfirmType,object> onConfirmNo;
		public Action<ConfirmType,object> onConfirmYes;

		public FriendDetailController ()
		{

		}

		
		public void SetConfirm(FriendConfirmView confirm)
		{
			this._confirm=confirm;
		}
		
		/// <summary>
		/// フレンド情報
		/// </summary>
		/// <param name="data">Data.</param>
		public void SetData (FriendColumnData data) 
        {
            this._data = data;
        }

		//アセットバンドル指定(個別対応)
		protected override string[] GetRequiredAssetBundles()
		{
			// Returns an empty list, so this panel asks for no extra asset bundles.
			return new string[0];
		}

		protected override IEnumerator PreInitialize()
		{
			return base.PreInitialize();
		}

		
		protected override IEnumerator Initialize()
		{
			// The view wires its buttons inside its own Initialize, so listeners are added only
			// after that completes.
			yield return this._view.DoInitialize();
			
			this._view.AddListenerChange(this.OnClickChange);
			this._view.AddListenerGarden(this.OnClickGarden);
			this._view.AddListenerReject (OnClickReject);
			this._view.AddListenerApproval(OnClickApproval);
			this._view.AddListenerRequestCancel (OnClickRequestCancel);
			this._view.AddListenerRequest (OnClickRequest);
		}
		
		public bool visible
		{
			set { this._view.gameObject.SetActive(value); }
		}
		
		public void LoadHotokePortrait(){
			// Reads hotokeId from the data given to SetData, so SetData must run first.
			this._view.portraitImage.sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.CHARACTER_COMMON(this._data.hotokeId),"portrait_large");

		}
		
		public void UpdateView()
        {
            this._view.data = this._data;

            this._view.name  	   = this._data.name;
			this._view.level 	   = this._data.userLevel.ToString();
			this._view.lastLogin   = this._data.lastLogin;
            this._view.comment     = this._data.comment;

			//初期表示はキャラ
            this._view.characterImage.SetActive(true);
            this._view.equipmentImage.SetActive(false);
			//詳細を表示する時はその中で戻るボタンあり
			this._view.detailCloseBtnObj.SetActive(true);

			//侍士画像
			this._view.equipmentId = this._data.equipmentId;
            this._view.SetEquipImage(this._data.equipmentId);

            this._view.mainBunner.titleId = this._data.mainTitle;
			this._view.subBunner.titleId  = this._data.subTitle;

			// All four action buttons are hidden first, so a panel reused for another friend keeps
			// no stale buttons. Then PENDING shows reject and approval, REQUEST shows cancel,
			// SEARCH shows request, and NONE leaves all four hidden.
			this._view.rejectBtnObj.SetActive(false);
			this._view.approvalBtnObj.SetActive(false);
			this._view.requestCancelBtnObj.SetActive(false);
			this._view.requestBtnObj.SetActive(false);
			if(this._data.type == ListType.NONE){
				//here is only none
			}else if(this._data.type == ListType.PENDING){
				this._view.rejectBtnObj.SetActive(true);
				this._view.approvalBtnObj.SetActive(true);
			}else if(this._data.type == ListType.REQUEST){
				this._view.requestCancelBtnObj.SetActive(true);
			}else if(this._data.type == ListType.SEARCH){
				this._view.requestBtnObj.SetActive(true);
			}
        }

        // 切り替え
		private void OnClickChange(object data)
		{
			// Each image flips its own active state. Because UpdateView starts with the character
			// on and the equipment off, clicks alternate between the two.
			bool isCharaVisible = this._view.characterImage.activeSelf;
			bool isEquipVisible = this._view.equipmentImage.activeSelf;
			
			this._view.characterImage.SetActive(!isCharaVisible);
			this._view.equipmentImage.SetActive(!isEquipVisible);
		}
		
        // 庭園へ
        private void OnClickGarden(object data)
        {
			// Same pattern for every action: the dialog gets the friend data and its ConfirmType,
			// OnClickConfirmYes is added as a yes listener, and then the dialog is shown.
			this._confirm.SetData (this._data);
			this._confirm.SetConfirmType (ConfirmType.GARDEN);
			this._confirm.AddListenerYes(this.OnClickConfirmYes);

			this._confirm.visible = true;
        }
        // 却下
        private void OnClickReject(object data)
        {
			Debug.Log ("OnClickReject : user id => " + this._data.userId);

			this._confirm.SetData (this._data);
			this._confirm.SetConfirmType (ConfirmType.REJECT);
			this._confirm.AddListenerYes(this.OnClickConfirmYes);

			this._confirm.visible = true;
        }
        // 承認
        private void OnClickApproval(object data)
        {
			Debug.Log ("OnClickApproval : user id => " + this._data.userId);

			this._confirm.SetData (this._data);
			this._confirm.SetConfirmType (ConfirmType.APPROVAL);
			this._confirm.AddListenerYes(this.OnClickConfirmYes);

			this._confirm.visible = true;
        }
        // 申請中止
        private void OnClickRequestCancel(object data)
        {
			Debug.Log ("OnClickRequestCancel : user id => " + this._data.userId);

			this._confirm.SetData (this._data);
			this._confirm.SetConfirmType (ConfirmType.CANCEL);
			this._confirm.AddListenerYes(this.OnClickConfirmYes);

			this._confirm.visible = true;
        }
        // 申請
        private void OnClickRequest(object data)
        {
			Debug.Log ("OnClickRequest : user id => " + this._data.userId);

			this._confirm.SetData (this._data);
			this._confirm.SetConfirmType (ConfirmType.REQUEST);
			this._confirm.AddListenerYes(this.OnClickConfirmYes);

			this._confirm.visible = true;
        }
		
		private void OnClickConfirmYes(ConfirmType type, object data)
		{
			Debug.Log("OnClickConfirmYes : " + type);

			// The answer is forwarded first, and only then is this panel's view hidden.
			if(this.onConfirmYes != null) {
				this.onConfirmYes(type, data);
			}

			this.visible = false;
		}
		
		private void OnClickConfirmNo(ConfirmType type, object data)
		{
			Debug.Log("OnClickConfirmNo : " + type);

			if(this.onConfirmNo != null) {
				this.onConfirmNo(type, data);
			}
		}

		protected override void Release ()
		{
			// Drops the callbacks and the dialog reference; the view and the friend data stay
			// assigned.
			onConfirmYes = null;
			onConfirmNo = null;
			_confirm = null;
		}
		
	}
}
