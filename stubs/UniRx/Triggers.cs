// Stand-in for UniRx (Reactive Extensions for Unity): MainThreadDispatcher, component triggers and UI/UnityEvent sources, written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx.Triggers;

namespace UniRx
{
    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        static MainThreadDispatcher instance;
        Subject<Unit> update, lateUpdate, quit;
        Subject<bool> pause, focus;

        public static MainThreadDispatcher Instance
        {
            get
            {
                if (!Alive(instance))
                {
                    var go = new GameObject("MainThreadDispatcher");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<MainThreadDispatcher>();
                }
                return instance;
            }
        }
        public static void Initialize() { var _ = Instance; }
        public static bool IsInitialized => Alive(instance);
        /// <summary>
        /// Always true in this stub, unlike UniRx, which compares the calling thread with the main
        /// thread, so calls from other threads are not detected here.
        /// </summary>
        public static bool IsInMainThread => true;
        public static string InstanceName => Instance.name;

        public static Coroutine StartCoroutine(IEnumerator routine) => routine == null ? null : Instance.StartCoroutineOnDispatcher(routine);
        Coroutine StartCoroutineOnDispatcher(IEnumerator routine) => base.StartCoroutine(routine);
        public static void StopCoroutine(Coroutine c) { if (c != null && IsInitialized) ((MonoBehaviour)instance).StopCoroutine(c); }
        /// <summary>
        /// These three micro-coroutine starters run the routine as an ordinary Unity coroutine on
        /// the dispatcher in this stub, unlike UniRx, which steps micro-coroutines in its own
        /// lightweight runner on the update, fixed-update or end-of-frame loop.
        /// </summary>
        public static Coroutine StartUpdateMicroCoroutine(IEnumerator routine) => StartCoroutine(routine);
        public static Coroutine StartFixedUpdateMicroCoroutine(IEnumerator routine) => StartCoroutine(routine);
        public static Coroutine StartEndOfFrameMicroCoroutine(IEnumerator routine) => StartCoroutine(routine);
        public static Coroutine SendStartCoroutine(IEnumerator routine) => StartCoroutine(routine);
        public static void Post(Action<object> action, object state) { var d = Instance; EngineLoop.AddTicker(() => { action(state); return false; }); }
        /// <summary>
        /// Runs the action at once on the caller's thread in every case, while UniRx does so only
        /// on the main thread and otherwise queues it for the dispatcher.
        /// </summary>
        public static void Send(Action<object> action, object state) => action(state);
        public static void UnsafeSend(Action action) => action();
        public static void UnsafeSend<T>(Action<T> action, T state) => action(state);
        /// <summary>
        /// The callback is ignored in this stub, unlike UniRx, which hands exceptions thrown by
        /// dispatched work to the registered callback.
        /// </summary>
        public static void RegisterUnhandledExceptionCallback(Action<Exception> exceptionCallback) { }

        void Update() { update?.OnNext(Unit.Default); }
        void LateUpdate() { lateUpdate?.OnNext(Unit.Default); }
        void OnApplicationPause(bool p) { pause?.OnNext(p); }
        void OnApplicationFocus(bool f) { focus?.OnNext(f); }
        void OnApplicationQuit() { quit?.OnNext(Unit.Default); }
        void OnDestroy() { if (instance == this) instance = null; update?.OnCompleted(); lateUpdate?.OnCompleted(); }

        public static IObservable<Unit> UpdateAsObservable() => Instance.update ??= new Subject<Unit>();
        public static IObservable<Unit> LateUpdateAsObservable() => Instance.lateUpdate ??= new Subject<Unit>();
        public static IObservable<bool> OnApplicationPauseAsObservable() => Instance.pause ??= new Subject<bool>();
        public static IObservable<bool> OnApplicationFocusAsObservable() => Instance.focus ??= new Subject<bool>();
        public static IObservable<Unit> OnApplicationQuitAsObservable() => Instance.quit ??= new Subject<Unit>();
    }

    public static class UnityEventExtensions
    {
        public static IObservable<Unit> AsObservable(this UnityEvent unityEvent) => Observable.Create<Unit>(o =>
        {
            UnityAction h = () => o.OnNext(Unit.Default);
            unityEvent.AddListener(h);
            return Disposable.Create(() => unityEvent.RemoveListener(h));
        });
        public static IObservable<T> AsObservable<T>(this UnityEvent<T> unityEvent) => Observable.Create<T>(o =>
        {
            UnityAction<T> h = o.OnNext;
            unityEvent.AddListener(h);
            return Disposable.Create(() => unityEvent.RemoveListener(h));
        });
        public static IObservable<Tuple<T0, T1>> AsObservable<T0, T1>(this UnityEvent<T0, T1> unityEvent) => Observable.Create<Tuple<T0, T1>>(o =>
        {
            UnityAction<T0, T1> h = (a, b) => o.OnNext(Tuple.Create(a, b));
            unityEvent.AddListener(h);
            return Disposable.Create(() => unityEvent.RemoveListener(h));
        });
        public static IObservable<Tuple<T0, T1, T2>> AsObservable<T0, T1, T2>(this UnityEvent<T0, T1, T2> unityEvent) => Observable.Create<Tuple<T0, T1, T2>>(o =>
        {
            UnityAction<T0, T1, T2> h = (a, b, c) => o.OnNext(Tuple.Create(a, b, c));
            unityEvent.AddListener(h);
            return Disposable.Create(() => unityEvent.RemoveListener(h));
        });
    }

    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button) => button.onClick.AsObservable();
        public static IObservable<bool> OnValueChangedAsObservable(this Toggle toggle) => Observable.Create<bool>(o => { o.OnNext(toggle.isOn); return toggle.onValueChanged.AsObservable().Subscribe(o); });
        public static IObservable<float> OnValueChangedAsObservable(this Scrollbar scrollbar) => Observable.Create<float>(o => { o.OnNext(scrollbar.value); return scrollbar.onValueChanged.AsObservable().Subscribe(o); });
        public static IObservable<Vector2> OnValueChangedAsObservable(this ScrollRect scrollRect) => Observable.Create<Vector2>(o => { o.OnNext(scrollRect.normalizedPosition); return scrollRect.onValueChanged.AsObservable().Subscribe(o); });
        public static IObservable<float> OnValueChangedAsObservable(this Slider slider) => Observable.Create<float>(o => { o.OnNext(slider.value); return slider.onValueChanged.AsObservable().Subscribe(o); });
        public static IObservable<string> OnValueChangedAsObservable(this InputField inputField) => Observable.Create<string>(o => { o.OnNext(inputField.text); return inputField.onValueChanged.AsObservable().Subscribe(o); });
        public static IObservable<int> OnValueChangedAsObservable(this Dropdown dropdown) => Observable.Create<int>(o => { o.OnNext(dropdown.value); return dropdown.onValueChanged.AsObservable().Subscribe(o); });
        public static IObservable<string> OnEndEditAsObservable(this InputField inputField) => inputField.onEndEdit.AsObservable();
        public static IDisposable SubscribeToText(this IObservable<string> source, Text text) => source.Subscribe(x => text.text = x);
        public static IDisposable SubscribeToText<T>(this IObservable<T> source, Text text) => source.Subscribe(x => text.text = x?.ToString());
        public static IDisposable SubscribeToText<T>(this IObservable<T> source, Text text, Func<T, string> selector) => source.Subscribe(x => text.text = selector(x));
        public static IDisposable SubscribeToInteractable(this IObservable<bool> source, Selectable selectable) => source.Subscribe(x => selectable.interactable = x);
        public static IDisposable BindToButtonOnClick(this IObservable<bool> canExecute, Button button, Action<Unit> onClick) =>
            new CompositeDisposable(canExecute.SubscribeToInteractable(button), button.OnClickAsObservable().Subscribe(onClick));
    }
}

namespace UniRx.Triggers
{
    // Engine-side hook: a trigger learns of its object's destruction even if it never woke up.
    internal interface IAlwaysDestroyNotified { }

    public abstract class ObservableTriggerBase : MonoBehaviour, IAlwaysDestroyNotified
    {
        bool calledAwake, calledStart, calledDestroy;
        Subject<Unit> awake, start, destroy;
        void Awake() { calledAwake = true; awake?.OnNext(Unit.Default); awake?.OnCompleted(); }
        void Start() { calledStart = true; start?.OnNext(Unit.Default); start?.OnCompleted(); }
        void OnDestroy()
        {
            if (calledDestroy) return;
            calledDestroy = true;
            destroy?.OnNext(Unit.Default); destroy?.OnCompleted();
            RaiseOnCompletedOnDestroy();
        }
        public IObservable<Unit> AwakeAsObservable() => calledAwake ? Observable.Return(Unit.Default) : awake ??= new Subject<Unit>();
        public IObservable<Unit> StartAsObservable() => calledStart ? Observable.Return(Unit.Default) : start ??= new Subject<Unit>();
        public IObservable<Unit> OnDestroyAsObservable() => calledDestroy || !this ? Observable.Return(Unit.Default) : destroy ??= new Subject<Unit>();
        protected abstract void RaiseOnCompletedOnDestroy();
    }

    public class ObservableDestroyTrigger : MonoBehaviour, IAlwaysDestroyNotified
    {
        bool calledDestroy;
        Subject<Unit> onDestroy;
        CompositeDisposable disposables;
        public bool IsActivated { get; private set; }
        public bool IsCalledOnDestroy => calledDestroy;
        void Awake() { IsActivated = true; }
        void OnDestroy()
        {
            if (calledDestroy) return;
            calledDestroy = true;
            disposables?.Dispose();
            onDestroy?.OnNext(Unit.Default); onDestroy?.OnCompleted();
        }
        public IObservable<Unit> OnDestroyAsObservable() => calledDestroy || !this ? Observable.Return(Unit.Default) : onDestroy ??= new Subject<Unit>();
        public void ForceRaiseOnDestroy() => OnDestroy();
        public void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (calledDestroy || !this) { disposable.Dispose(); return; }
            (disposables ??= new CompositeDisposable()).Add(disposable);
        }
    }

    public class ObservableUpdateTrigger : ObservableTriggerBase
    {
        Subject<Unit> update;
        void Update() => update?.OnNext(Unit.Default);
        public IObservable<Unit> UpdateAsObservable() => update ??= new Subject<Unit>();
        protected override void RaiseOnCompletedOnDestroy() => update?.OnCompleted();
    }
    public class ObservableLateUpdateTrigger : ObservableTriggerBase
    {
        Subject<Unit> late;
        void LateUpdate() => late?.OnNext(Unit.Default);
        public IObservable<Unit> LateUpdateAsObservable() => late ??= new Subject<Unit>();
        protected override void RaiseOnCompletedOnDestroy() => late?.OnCompleted();
    }
    public class ObservableFixedUpdateTrigger : ObservableTriggerBase
    {
        Subject<Unit> fixedUpdate;
        void FixedUpdate() => fixedUpdate?.OnNext(Unit.Default);
        public IObservable<Unit> FixedUpdateAsObservable() => fixedUpdate ??= new Subject<Unit>();
        protected override void RaiseOnCompletedOnDestroy() => fixedUpdate?.OnCompleted();
    }
    public class ObservableEnableTrigger : ObservableTriggerBase
    {
        Subject<Unit> onEnable, onDisable;
        void OnEnable() => onEnable?.OnNext(Unit.Default);
        void OnDisable() => onDisable?.OnNext(Unit.Default);
        public IObservable<Unit> OnEnableAsObservable() => onEnable ??= new Subject<Unit>();
        public IObservable<Unit> OnDisableAsObservable() => onDisable ??= new Subject<Unit>();
        protected override void RaiseOnCompletedOnDestroy() { onEnable?.OnCompleted(); onDisable?.OnCompleted(); }
    }
    public class ObservablePointerClickTrigger : ObservableTriggerBase, IPointerClickHandler
    {
        Subject<PointerEventData> s;
        void IPointerClickHandler.OnPointerClick(PointerEventData e) => s?.OnNext(e);
        public IObservable<PointerEventData> OnPointerClickAsObservable() => s ??= new Subject<PointerEventData>();
        protected override void RaiseOnCompletedOnDestroy() => s?.OnCompleted();
    }
    public class ObservablePointerDownTrigger : ObservableTriggerBase, IPointerDownHandler
    {
        Subject<PointerEventData> s;
        void IPointerDownHandler.OnPointerDown(PointerEventData e) => s?.OnNext(e);
        public IObservable<PointerEventData> OnPointerDownAsObservable() => s ??= new Subject<PointerEventData>();
        protected override void RaiseOnCompletedOnDestroy() => s?.OnCompleted();
    }
    public class ObservablePointerUpTrigger : ObservableTriggerBase, IPointerUpHandler
    {
        Subject<PointerEventData> s;
        void IPointerUpHandler.OnPointerUp(PointerEventData e) => s?.OnNext(e);
        public IObservable<PointerEventData> OnPointerUpAsObservable() => s ??= new Subject<PointerEventData>();
        protected override void RaiseOnCompletedOnDestroy() => s?.OnCompleted();
    }
    public class ObservablePointerEnterTrigger : ObservableTriggerBase, IPointerEnterHandler
    {
        Subject<PointerEventData> s;
        void IPointerEnterHandler.OnPointerEnter(PointerEventData e) => s?.OnNext(e);
        public IObservable<PointerEventData> OnPointerEnterAsObservable() => s ??= new Subject<PointerEventData>();
        protected override void RaiseOnCompletedOnDestroy() => s?.OnCompleted();
    }
    public class ObservablePointerExitTrigger : ObservableTriggerBase, IPointerExitHandler
    {
        Subject<PointerEventData> s;
        void IPointerExitHandler.OnPointerExit(PointerEventData e) => s?.OnNext(e);
        public IObservable<PointerEventData> OnPointerExitAsObservable() => s ??= new Subject<PointerEventData>();
        protected override void RaiseOnCompletedOnDestroy() => s?.OnCompleted();
    }
    public class ObservableBeginDragTrigger : ObservableTriggerBase, IBeginDragHandler
    {
        Subject<PointerEventData> s;
        void IBeginDragHandler.OnBeginDrag(PointerEventData e) => s?.OnNext(e);
        public IObservable<PointerEventData> OnBeginDragAsObservable() => s ??= new Subject<PointerEventData>();
        protected override void RaiseOnCompletedOnDestroy() => s?.OnCompleted();
    }
    public class ObservableDragTrigger : ObservableTriggerBase, IDragHandler
    {
        Subject<PointerEventData> s;
        void IDragHandler.OnDrag(PointerEventData e) => s?.OnNext(e);
        public IObservable<PointerEventData> OnDragAsObservable() => s ??= new Subject<PointerEventData>();
        protected override void RaiseOnCompletedOnDestroy() => s?.OnCompleted();
    }
    public class ObservableEndDragTrigger : ObservableTriggerBase, IEndDragHandler
    {
        Subject<PointerEventData> s;
        void IEndDragHandler.OnEndDrag(PointerEventData e) => s?.OnNext(e);
        public IObservable<PointerEventData> OnEndDragAsObservable() => s ??= new Subject<PointerEventData>();
        protected override void RaiseOnCompletedOnDestroy() => s?.OnCompleted();
    }

    public static class ObservableTriggerExtensions
    {
        static T Get<T>(GameObject g) where T : Component => g.GetComponent<T>() ?? g.AddComponent<T>();
        static bool Dead(Component c) => c == null || c.gameObject == null;

        public static IObservable<Unit> UpdateAsObservable(this Component component) => Dead(component) ? Observable.Empty<Unit>() : Get<ObservableUpdateTrigger>(component.gameObject).UpdateAsObservable();
        public static IObservable<Unit> UpdateAsObservable(this GameObject gameObject) => gameObject == null ? Observable.Empty<Unit>() : Get<ObservableUpdateTrigger>(gameObject).UpdateAsObservable();
        public static IObservable<Unit> LateUpdateAsObservable(this Component component) => Dead(component) ? Observable.Empty<Unit>() : Get<ObservableLateUpdateTrigger>(component.gameObject).LateUpdateAsObservable();
        public static IObservable<Unit> FixedUpdateAsObservable(this Component component) => Dead(component) ? Observable.Empty<Unit>() : Get<ObservableFixedUpdateTrigger>(component.gameObject).FixedUpdateAsObservable();
        public static IObservable<Unit> OnDestroyAsObservable(this Component component) => Dead(component) ? Observable.Return(Unit.Default) : Get<ObservableDestroyTrigger>(component.gameObject).OnDestroyAsObservable();
        public static IObservable<Unit> OnDestroyAsObservable(this GameObject gameObject) => gameObject == null ? Observable.Return(Unit.Default) : Get<ObservableDestroyTrigger>(gameObject).OnDestroyAsObservable();
        public static IObservable<Unit> OnEnableAsObservable(this Component component) => Dead(component) ? Observable.Empty<Unit>() : Get<ObservableEnableTrigger>(component.gameObject).OnEnableAsObservable();
        public static IObservable<Unit> OnDisableAsObservable(this Component component) => Dead(component) ? Observable.Empty<Unit>() : Get<ObservableEnableTrigger>(component.gameObject).OnDisableAsObservable();
        public static IObservable<Unit> OnDisableAsObservable(this GameObject gameObject) => gameObject == null ? Observable.Empty<Unit>() : Get<ObservableEnableTrigger>(gameObject).OnDisableAsObservable();
        public static IObservable<PointerEventData> OnPointerClickAsObservable(this Component component) => Dead(component) ? Observable.Empty<PointerEventData>() : Get<ObservablePointerClickTrigger>(component.gameObject).OnPointerClickAsObservable();
        public static IObservable<PointerEventData> OnPointerDownAsObservable(this Component component) => Dead(component) ? Observable.Empty<PointerEventData>() : Get<ObservablePointerDownTrigger>(component.gameObject).OnPointerDownAsObservable();
        public static IObservable<PointerEventData> OnPointerUpAsObservable(this Component component) => Dead(component) ? Observable.Empty<PointerEventData>() : Get<ObservablePointerUpTrigger>(component.gameObject).OnPointerUpAsObservable();
        public static IObservable<PointerEventData> OnPointerEnterAsObservable(this Component component) => Dead(component) ? Observable.Empty<PointerEventData>() : Get<ObservablePointerEnterTrigger>(component.gameObject).OnPointerEnterAsObservable();
        public static IObservable<PointerEventData> OnPointerExitAsObservable(this Component component) => Dead(component) ? Observable.Empty<PointerEventData>() : Get<ObservablePointerExitTrigger>(component.gameObject).OnPointerExitAsObservable();
        public static IObservable<PointerEventData> OnBeginDragAsObservable(this Component component) => Dead(component) ? Observable.Empty<PointerEventData>() : Get<ObservableBeginDragTrigger>(component.gameObject).OnBeginDragAsObservable();
        public static IObservable<PointerEventData> OnDragAsObservable(this Component component) => Dead(component) ? Observable.Empty<PointerEventData>() : Get<ObservableDragTrigger>(component.gameObject).OnDragAsObservable();
        public static IObservable<PointerEventData> OnEndDragAsObservable(this Component component) => Dead(component) ? Observable.Empty<PointerEventData>() : Get<ObservableEndDragTrigger>(component.gameObject).OnEndDragAsObservable();
    }
}
