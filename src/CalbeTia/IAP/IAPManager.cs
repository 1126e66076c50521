using System;
using System.Collections.Generic;
using CalbeTia.Object;
using UnityEngine;

namespace CalbeTia.IAP
{
	/// <summary>
	/// 課金管理
	/// The store is Unity IAP through IAPForDefault: a purchase succeeds only when the store
	/// reports it and its receipt validates.
	/// </summary>
	public class IAPManager : SingletonMonoBehaviour<IAPManager>
	{
		/// <summary>
		/// Product id prefix of the current environment (set by FrameworkConfigure).
		/// </summary>
		public string itemIdPrefix;

		private IAPBase store;

		private IAPBase Store
		{
			get
			{
				if (store == null)
				{
					store = new IAPForDefault();
				}
				return store;
			}
		}

		/// <summary>
		/// ストアに商品を登録する。A store that cannot start is logged; purchases then fail.
		/// </summary>
		public static void SetupStoreData(List<IAPItemInfo> storeData)
		{
			try
			{
				Instance.Store.SetupStoreData(storeData);
			}
			catch (UnityException e)
			{
				Debug.LogError("IAPManager.SetupStoreData failed: " + e.Message);
			}
		}

		/// <summary>
		/// 購入
		/// </summary>
		public static void Purchase(string itemId, Action<PurchaseResult> onSuccess, Action onCancelled, Action onFailed)
		{
			Instance.Store.Payment(itemId, onSuccess, onCancelled, onFailed);
		}
	}
}
