/*
 * Entry point for server calls. A static table maps an integer identify to its ProtocolBehaviour.
 * Send checks that table, blocks scene input, appends the current user id to the URI and hands the
 * request to a ProtocolSender component on the singleton. After a normal response, the wrapped
 * callback updates the shared clock and the change stream, runs the caller's callback and unblocks
 * input. currentUserId is set in Initialize and must be set before Send.
 */
using System;
using System.Collections.Generic;
using CalbeTia.Manager;
using CalbeTia.Object;
using UniRx;
using UnityEngine;
using UnityEngine.Events;

namespace CalbeTia.CommunicationProtocol {
	public class ProtocolManager : SingletonMonoBehaviour<ProtocolManager> {
		static Dictionary<int, ProtocolBehaviour> protocolBehaviour = new Dictionary<int, ProtocolBehaviour>();
       
		public static Func<string>	currentUserId;
		static readonly Subject<ResponceChange> onReceiveResponceSubject = new Subject<ResponceChange>();
		public static System.IObservable<ResponceChange> OnReceiveResponce => onReceiveResponceSubject;

		/// <summary>
		/// マネージャの初期化
		/// </summary>
		protected override void Initialize() {
			base.Initialize();
			currentUserId = () => {
				var data = LoginPlayerPrefs.Load();
				return data.id;
			};
		}
		
		public static void RegistBehaviour(int identify, ProtocolBehaviour behaviour) {
			// The first behaviour registered for an identify wins; later ones are ignored without
			// error.
			if (!protocolBehaviour.ContainsKey(identify)) {
				protocolBehaviour.Add(identify, behaviour);
			}
		}
		
		public static ProtocolBehaviour GetBehaviour(int identify) {
			return protocolBehaviour.ContainsKey(identify) ? protocolBehaviour[identify] : null;
		}

		public static void Send<T1, T2>(string uri, T1 requestData, UnityAction<ResponseCommon<T2>> callback, bool isEncrypt = true, int identify = 0) {
			SceneSystemManager.SetInputBlocking(true);
			Debug.LogFormat("{0}.Send<{1}, {2}>: req={3}", nameof(ProtocolManager), typeof(T1), typeof(T2), JsonUtility.ToJson(requestData));
			if (!protocolBehaviour.ContainsKey(identify)) {
				throw new UnityException($"Not regist ProtocolBehaviour[{identify}]");
			}
			
			if (isEncrypt) {
				// Encrypted sends need setKeyConfig or updateKeyEssence to have run on the
				// wrapper, since only those create cryptor.
				if (protocolBehaviour[identify].cryptWrapper == null || protocolBehaviour[identify].cryptWrapper.cryptor == null) {
					throw new UnityException($"Not regist cryptor ProtocolBehaviour[{identify}]　uri={uri}");
				}
			}

			var sender = Instance.gameObject.GetComponent<ProtocolSender>();
			if (sender == null) {
				sender = Instance.gameObject.AddComponent<ProtocolSender>();
			}

			// ProtocolSender runs this wrapper only after a 200 response whose status has no
			// registered handler, so input is unblocked only on that path.
			var newCallback = new UnityAction<ResponseCommon<T2>>(receive => {
				Instance.ReceiveResponseCommon(receive);
				callback(receive);   
				SceneSystemManager.SetInputBlocking(false);
			});

			// ユーザIDを追加
			var requestUri = $"{uri}?x={currentUserId()}";

			sender.StartSendServerRequest(identify, requestUri, requestData, newCallback, isEncrypt);
		}

		protected virtual void ReceiveResponseCommon<T>(ResponseCommon<T> response) {
			// 更新された情報を保存する
			TimeSystemManager.Instance.Now = Date.FromUnixTime(response.time);
			// Publishes the response's change data to every OnReceiveResponce subscriber before
			// the caller's callback runs.
			onReceiveResponceSubject.OnNext(response.data.change);
			Debug.LogFormat("{0}:ReceiveResponseCommon<{1}>:\ncommon:\n{2}\ndata:\n{3}", nameof(ProtocolManager), typeof(T), JsonUtility.ToJson(response), JsonUtility.ToJson(response.data));
        }
    }
}
