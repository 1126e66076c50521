/*
 * Base for views whose DoInitialize coroutine runs the subclass Initialize, fires OnInitialized,
 * then runs InitializeLocalizingUI and fires OnInitializedLocalizingUI. Both streams are created
 * inside DoInitialize, so they are null before the coroutine's first step and are replaced on
 * every call. Release is called from OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Live2D.Cubism.Core;
using UnityEngine;
using Live2D.Cubism.Framework.UserData;
using Live2D.Cubism.Rendering;
using UniRx;
using UnityEngine.EventSystems;
using Debug = UnityEngine.Debug;

namespace CalbeTia.MVC
{
    /// <summary>
    /// Viewの基底クラス
    /// Viewの初期化処理まで内包しているので継承して利用する。
    /// </summary>
    public abstract class ViewBase : UIBehaviour
    {
        // 初期化完了
        public IObservable<Unit> OnInitialized;
        private Subject<Unit> _onInitialized;
        public IObservable<Unit> OnInitializedLocalizingUI;
        private Subject<Unit> _onInitializedLocalizingUI;

        protected abstract IEnumerator Initialize();

        protected abstract IEnumerator InitializeLocalizingUI();

        protected abstract void Release();

        /// <summary>
        /// Lifecycle hooks that views override; empty here.
        /// </summary>
        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Release();
        }

        /// <summary>
        /// 初期化。
        /// テンプレートメソッド化をしたかった派生クラスに処理を委譲する。
        /// 初期化が終わったあとに初期化完了通知を飛ばし、コルーチン終了とする
        /// </summary>
        /// <returns></returns>
        public IEnumerator DoInitialize()
        {
            // Created on the coroutine's first step; anyone subscribing must do so after
            // DoInitialize has started running.
            _onInitialized = new Subject<Unit>();
            OnInitialized = _onInitialized.AsObservable();
            _onInitializedLocalizingUI = new Subject<Unit>();
            OnInitializedLocalizingUI = _onInitializedLocalizingUI.AsObservable();

            // Yielding the wrapped Initialize makes this coroutine wait until the subclass's
            // initialization finishes.
            yield return DebugUtil.MeasureActionElapsedTime(Initialize(), $"ViewBase.DoInitialize:Initialize完了:name={name}");

            _onInitialized.OnNext(Unit.Default);
            // OnInitialized completes after its one value; the localizing UI runs only after that.
            _onInitialized.OnCompleted();

            // ローカライズUIは初期化後に処理する
            yield return DoInitializeLocalizingUI();
        }

        /// <summary>
        /// ローカライズUI初期化処理。
        /// </summary>
        /// <returns></returns>
        private IEnumerator DoInitializeLocalizingUI()
        {
            yield return DebugUtil.MeasureActionElapsedTime(InitializeLocalizingUI(), $"ViewBase.DoInitializeLocalizingUI:InitializeView完了:name={name}");

            // This stream receives a value but is never completed.
            _onInitializedLocalizingUI.OnNext(Unit.Default);
        }
    }
}
