// Stand-in for UniRx (Reactive Extensions for Unity): core types, written for this project. Uses System.IObservable<T>/IObserver<T>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UniRx
{
    [Serializable]
    public struct Unit : IEquatable<Unit>
    {
        public static Unit Default => default;
        public bool Equals(Unit other) => true;
        public override bool Equals(object obj) => obj is Unit;
        public override int GetHashCode() => 0;
        public override string ToString() => "()";
        public static bool operator ==(Unit a, Unit b) => true;
        public static bool operator !=(Unit a, Unit b) => false;
    }

    [Serializable]
    public struct Pair<T> : IEquatable<Pair<T>>
    {
        readonly T previous, current;
        public Pair(T previous, T current) { this.previous = previous; this.current = current; }
        public T Previous => previous;
        public T Current => current;
        public bool Equals(Pair<T> other) { var c = EqualityComparer<T>.Default; return c.Equals(previous, other.previous) && c.Equals(current, other.current); }
        public override bool Equals(object obj) => obj is Pair<T> p && Equals(p);
        public override int GetHashCode() { var c = EqualityComparer<T>.Default; return (previous == null ? 0 : c.GetHashCode(previous)) * 397 ^ (current == null ? 0 : c.GetHashCode(current)); }
        public override string ToString() => $"({previous}, {current})";
        public static bool operator ==(Pair<T> a, Pair<T> b) => a.Equals(b);
        public static bool operator !=(Pair<T> a, Pair<T> b) => !a.Equals(b);
    }

    public static class Tuple
    {
        public static Tuple<T1, T2> Create<T1, T2>(T1 item1, T2 item2) => new Tuple<T1, T2>(item1, item2);
        public static Tuple<T1, T2, T3> Create<T1, T2, T3>(T1 item1, T2 item2, T3 item3) => new Tuple<T1, T2, T3>(item1, item2, item3);
        public static Tuple<T1, T2, T3, T4> Create<T1, T2, T3, T4>(T1 item1, T2 item2, T3 item3, T4 item4) => new Tuple<T1, T2, T3, T4>(item1, item2, item3, item4);
    }
    [Serializable]
    public struct Tuple<T1, T2> : IEquatable<Tuple<T1, T2>>
    {
        public Tuple(T1 item1, T2 item2) { Item1 = item1; Item2 = item2; }
        public T1 Item1 { get; }
        public T2 Item2 { get; }
        public bool Equals(Tuple<T1, T2> o) => EqualityComparer<T1>.Default.Equals(Item1, o.Item1) && EqualityComparer<T2>.Default.Equals(Item2, o.Item2);
        public override bool Equals(object obj) => obj is Tuple<T1, T2> t && Equals(t);
        public override int GetHashCode() => HashCode.Combine(Item1, Item2);
        public override string ToString() => $"({Item1}, {Item2})";
    }
    [Serializable]
    public struct Tuple<T1, T2, T3> : IEquatable<Tuple<T1, T2, T3>>
    {
        public Tuple(T1 item1, T2 item2, T3 item3) { Item1 = item1; Item2 = item2; Item3 = item3; }
        public T1 Item1 { get; }
        public T2 Item2 { get; }
        public T3 Item3 { get; }
        public bool Equals(Tuple<T1, T2, T3> o) => Equals(Item1, o.Item1) && Equals(Item2, o.Item2) && Equals(Item3, o.Item3);
        public override bool Equals(object obj) => obj is Tuple<T1, T2, T3> t && Equals(t);
        public override int GetHashCode() => HashCode.Combine(Item1, Item2, Item3);
        public override string ToString() => $"({Item1}, {Item2}, {Item3})";
    }
    [Serializable]
    public struct Tuple<T1, T2, T3, T4> : IEquatable<Tuple<T1, T2, T3, T4>>
    {
        public Tuple(T1 item1, T2 item2, T3 item3, T4 item4) { Item1 = item1; Item2 = item2; Item3 = item3; Item4 = item4; }
        public T1 Item1 { get; }
        public T2 Item2 { get; }
        public T3 Item3 { get; }
        public T4 Item4 { get; }
        public bool Equals(Tuple<T1, T2, T3, T4> o) => Equals(Item1, o.Item1) && Equals(Item2, o.Item2) && Equals(Item3, o.Item3) && Equals(Item4, o.Item4);
        public override bool Equals(object obj) => obj is Tuple<T1, T2, T3, T4> t && Equals(t);
        public override int GetHashCode() => HashCode.Combine(Item1, Item2, Item3, Item4);
    }

    public interface ICancelable : IDisposable { bool IsDisposed { get; } }

    public static class Disposable
    {
        public static readonly IDisposable Empty = new EmptyDisposable();
        public static IDisposable Create(Action disposeAction) => new ActionDisposable(disposeAction);
        sealed class EmptyDisposable : IDisposable { public void Dispose() { } }
        sealed class ActionDisposable : ICancelable
        {
            Action action;
            public ActionDisposable(Action a) { action = a; }
            public bool IsDisposed => action == null;
            public void Dispose() { var a = action; action = null; a?.Invoke(); }
        }
    }

    public sealed class BooleanDisposable : ICancelable
    {
        public bool IsDisposed { get; private set; }
        public void Dispose() => IsDisposed = true;
    }

    public sealed class SingleAssignmentDisposable : ICancelable
    {
        IDisposable current;
        public bool IsDisposed { get; private set; }
        public IDisposable Disposable
        {
            get => current;
            // UniRx throws InvalidOperationException when a disposable is already set, but this
            // stub replaces it without disposing the old one.
            set { if (IsDisposed) { value?.Dispose(); return; } current = value; }
        }
        public void Dispose() { if (IsDisposed) return; IsDisposed = true; var c = current; current = null; c?.Dispose(); }
    }

    public sealed class SerialDisposable : ICancelable
    {
        IDisposable current;
        public bool IsDisposed { get; private set; }
        public IDisposable Disposable
        {
            get => current;
            set { if (IsDisposed) { value?.Dispose(); return; } var old = current; current = value; old?.Dispose(); }
        }
        public void Dispose() { if (IsDisposed) return; IsDisposed = true; var c = current; current = null; c?.Dispose(); }
    }

    public sealed class CompositeDisposable : ICollection<IDisposable>, ICancelable
    {
        readonly List<IDisposable> items = new List<IDisposable>();
        public CompositeDisposable() { }
        public CompositeDisposable(params IDisposable[] disposables) { items.AddRange(disposables.Where(d => d != null)); }
        public CompositeDisposable(IEnumerable<IDisposable> disposables) { items.AddRange(disposables.Where(d => d != null)); }
        public bool IsDisposed { get; private set; }
        public int Count => items.Count;
        public bool IsReadOnly => false;
        public void Add(IDisposable item)
        {
            // A null item is ignored here, while UniRx throws ArgumentNullException.
            if (item == null) return;
            if (IsDisposed) { item.Dispose(); return; }
            items.Add(item);
        }
        public bool Remove(IDisposable item) { if (item == null || !items.Remove(item)) return false; item.Dispose(); return true; }
        public void Clear() { var copy = items.ToArray(); items.Clear(); foreach (var d in copy) d.Dispose(); }
        public void Dispose() { if (IsDisposed) return; IsDisposed = true; Clear(); }
        public bool Contains(IDisposable item) => items.Contains(item);
        public void CopyTo(IDisposable[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);
        public IEnumerator<IDisposable> GetEnumerator() => items.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class Observer
    {
        public static IObserver<T> Create<T>(Action<T> onNext, Action<Exception> onError, Action onCompleted) => new AnonymousObserver<T>(onNext, onError, onCompleted);
    }

    internal sealed class AnonymousObserver<T> : IObserver<T>
    {
        readonly Action<T> onNext; readonly Action<Exception> onError; readonly Action onCompleted;
        bool stopped;
        public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted) { this.onNext = onNext; this.onError = onError; this.onCompleted = onCompleted; }
        public void OnNext(T value) { if (!stopped) onNext?.Invoke(value); }
        public void OnError(Exception error)
        {
            if (stopped) return;
            stopped = true;
            if (onError != null) onError(error);
            else System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }
        public void OnCompleted() { if (stopped) return; stopped = true; onCompleted?.Invoke(); }
    }

    public interface ISubject<TSource, TResult> : IObserver<TSource>, IObservable<TResult> { }
    public interface ISubject<T> : ISubject<T, T> { }

    public sealed class Subject<T> : ISubject<T>, IDisposable
    {
        /// <summary>
        /// Unlike UniRx, no lock guards this list or the stopped and disposed flags.
        /// </summary>
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        bool stopped, disposed;
        Exception error;
        public bool HasObservers => observers.Count > 0 && !stopped && !disposed;
        public void OnNext(T value) { if (stopped || disposed) return; foreach (var o in observers.ToArray()) o.OnNext(value); }
        public void OnError(Exception e)
        {
            if (stopped || disposed) return;
            // A null error is stored too, so later subscribers then get OnCompleted, while UniRx
            // throws ArgumentNullException for a null error.
            stopped = true; error = e;
            var copy = observers.ToArray(); observers.Clear();
            foreach (var o in copy) o.OnError(e);
        }
        public void OnCompleted()
        {
            if (stopped || disposed) return;
            stopped = true;
            var copy = observers.ToArray(); observers.Clear();
            foreach (var o in copy) o.OnCompleted();
        }
        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (observer == null) throw new ArgumentNullException(nameof(observer));
            if (disposed) throw new ObjectDisposedException("Subject");
            if (stopped) { if (error != null) observer.OnError(error); else observer.OnCompleted(); return Disposable.Empty; }
            observers.Add(observer);
            return Disposable.Create(() => observers.Remove(observer));
        }
        public void Dispose() { disposed = true; observers.Clear(); }
    }

    public sealed class BehaviorSubject<T> : ISubject<T>, IDisposable
    {
        readonly Subject<T> inner = new Subject<T>();
        T last;
        public BehaviorSubject(T defaultValue) { last = defaultValue; }
        public T Value => last;
        public bool HasObservers => inner.HasObservers;
        /// <summary>
        /// The value is stored even after completion or disposal, while UniRx ignores OnNext once
        /// stopped, so its Value stays unchanged.
        /// </summary>
        public void OnNext(T value) { last = value; inner.OnNext(value); }
        public void OnError(Exception e) => inner.OnError(e);
        public void OnCompleted() => inner.OnCompleted();
        /// <summary>
        /// The last value goes out before subscribing, even after completion or error, so a late
        /// observer sees that value and then the end, while UniRx sends only OnCompleted or OnError
        /// then.
        /// </summary>
        public IDisposable Subscribe(IObserver<T> observer) { observer.OnNext(last); return inner.Subscribe(observer); }
        public void Dispose() => inner.Dispose();
    }

    public sealed class AsyncSubject<T> : ISubject<T>, IDisposable
    {
        readonly Subject<T> inner = new Subject<T>();
        T last; bool hasValue, done; Exception err;
        /// <summary>
        /// This returns the latest value at any time, while UniRx throws until the subject has
        /// completed and rethrows a stored error.
        /// </summary>
        public T Value => last;
        public bool HasValue => hasValue;
        public bool IsCompleted => done;
        public void OnNext(T value) { if (done) return; last = value; hasValue = true; }
        public void OnError(Exception e) { if (done) return; done = true; err = e; inner.OnError(e); }
        public void OnCompleted() { if (done) return; done = true; if (hasValue) inner.OnNext(last); inner.OnCompleted(); }
        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (done) { if (err != null) observer.OnError(err); else { if (hasValue) observer.OnNext(last); observer.OnCompleted(); } return Disposable.Empty; }
            return inner.Subscribe(observer);
        }
        public void Dispose() => inner.Dispose();
    }

    public sealed class ReplaySubject<T> : ISubject<T>, IDisposable
    {
        readonly Subject<T> inner = new Subject<T>();
        readonly List<T> buffer = new List<T>();
        readonly int size;
        bool done; Exception err;
        public ReplaySubject() : this(int.MaxValue) { }
        public ReplaySubject(int bufferSize) { size = bufferSize; }
        public void OnNext(T value) { if (done) return; buffer.Add(value); if (buffer.Count > size) buffer.RemoveAt(0); inner.OnNext(value); }
        public void OnError(Exception e) { if (done) return; done = true; err = e; inner.OnError(e); }
        public void OnCompleted() { if (done) return; done = true; inner.OnCompleted(); }
        public IDisposable Subscribe(IObserver<T> observer)
        {
            foreach (var v in buffer.ToArray()) observer.OnNext(v);
            if (done) { if (err != null) observer.OnError(err); else observer.OnCompleted(); return Disposable.Empty; }
            return inner.Subscribe(observer);
        }
        public void Dispose() => inner.Dispose();
    }

    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
        bool HasValue { get; }
    }
    public interface IReactiveProperty<T> : IReadOnlyReactiveProperty<T>
    {
        new T Value { get; set; }
    }

    [Serializable]
    public class ReactiveProperty<T> : IReactiveProperty<T>, IDisposable
    {
        [SerializeField] T value;
        [NonSerialized] Subject<T> subject;
        [NonSerialized] IDisposable sourceConnection;
        protected virtual IEqualityComparer<T> EqualityComparer => EqualityComparer<T>.Default;
        public ReactiveProperty() : this(default(T)) { }
        public ReactiveProperty(T initialValue) { value = initialValue; }
        public ReactiveProperty(IObservable<T> source) { sourceConnection = source.Subscribe(new AnonymousObserver<T>(v => Value = v, e => Subject.OnError(e), () => Subject.OnCompleted())); }
        public ReactiveProperty(IObservable<T> source, T initialValue) : this(initialValue) { sourceConnection = source.Subscribe(new AnonymousObserver<T>(v => Value = v, e => Subject.OnError(e), () => Subject.OnCompleted())); }
        Subject<T> Subject => subject ??= new Subject<T>();
        /// <summary>
        /// This is always true here, while a UniRx property built from a source reports false, and
        /// sends no value on subscribe, until that source has given one.
        /// </summary>
        public bool HasValue => true;
        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer.Equals(this.value, value)) return;
                SetValue(value);
                subject?.OnNext(value);
            }
        }
        protected virtual void SetValue(T v) => value = v;
        public void SetValueAndForceNotify(T v) { SetValue(v); subject?.OnNext(v); }
        public IDisposable Subscribe(IObserver<T> observer)
        {
            var d = Subject.Subscribe(observer);
            observer.OnNext(value);
            return d;
        }
        public void Dispose() { sourceConnection?.Dispose(); subject?.OnCompleted(); subject = null; }
        public override string ToString() => value == null ? "(null)" : value.ToString();
    }

    public class ReadOnlyReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
    {
        readonly ReactiveProperty<T> inner;
        public ReadOnlyReactiveProperty(IObservable<T> source) { inner = new ReactiveProperty<T>(source); }
        public ReadOnlyReactiveProperty(IObservable<T> source, T initialValue) { inner = new ReactiveProperty<T>(source, initialValue); }
        public T Value => inner.Value;
        public bool HasValue => true;
        public IDisposable Subscribe(IObserver<T> observer) => inner.Subscribe(observer);
        public void Dispose() => inner.Dispose();
        public override string ToString() => inner.ToString();
    }

    [Serializable] public class IntReactiveProperty : ReactiveProperty<int> { public IntReactiveProperty() { } public IntReactiveProperty(int v) : base(v) { } }
    [Serializable] public class LongReactiveProperty : ReactiveProperty<long> { public LongReactiveProperty() { } public LongReactiveProperty(long v) : base(v) { } }
    [Serializable] public class FloatReactiveProperty : ReactiveProperty<float> { public FloatReactiveProperty() { } public FloatReactiveProperty(float v) : base(v) { } }
    [Serializable] public class DoubleReactiveProperty : ReactiveProperty<double> { public DoubleReactiveProperty() { } public DoubleReactiveProperty(double v) : base(v) { } }
    [Serializable] public class BoolReactiveProperty : ReactiveProperty<bool> { public BoolReactiveProperty() { } public BoolReactiveProperty(bool v) : base(v) { } }
    [Serializable] public class StringReactiveProperty : ReactiveProperty<string> { public StringReactiveProperty() { } public StringReactiveProperty(string v) : base(v) { } }
    [Serializable] public class Vector2ReactiveProperty : ReactiveProperty<Vector2> { public Vector2ReactiveProperty() { } public Vector2ReactiveProperty(Vector2 v) : base(v) { } }
    [Serializable] public class Vector3ReactiveProperty : ReactiveProperty<Vector3> { public Vector3ReactiveProperty() { } public Vector3ReactiveProperty(Vector3 v) : base(v) { } }
    [Serializable] public class ColorReactiveProperty : ReactiveProperty<Color> { public ColorReactiveProperty() { } public ColorReactiveProperty(Color v) : base(v) { } }

    public interface IConnectableObservable<T> : IObservable<T> { IDisposable Connect(); }

    public enum FrameCountType { Update, FixedUpdate, EndOfFrame }
    public enum MainThreadDispatchType { Update, FixedUpdate, EndOfFrame, AfterUpdate, LateUpdate }

    /// <summary>
    /// This interface has only Now, while UniRx schedulers also schedule work, which nothing here
    /// can do.
    /// </summary>
    public interface IScheduler { DateTimeOffset Now { get; } }
    public static class Scheduler
    {
        internal sealed class FrameScheduler : IScheduler
        {
            internal readonly bool unscaled;
            internal FrameScheduler(bool unscaled) { this.unscaled = unscaled; }
            public DateTimeOffset Now => DateTimeOffset.UtcNow;
            internal float Time => unscaled ? UnityEngine.Time.unscaledTime : UnityEngine.Time.time;
        }
        public static readonly IScheduler MainThread = new FrameScheduler(false);
        public static readonly IScheduler MainThreadIgnoreTimeScale = new FrameScheduler(true);
        /// <summary>
        /// UniRx gives each of these its own scheduler (fixed update, end of frame, immediate,
        /// current-thread trampoline, thread pool), but here every one is the MainThread object.
        /// </summary>
        public static readonly IScheduler MainThreadFixedUpdate = MainThread;
        public static readonly IScheduler MainThreadEndOfFrame = MainThread;
        public static readonly IScheduler Immediate = MainThread;
        public static readonly IScheduler CurrentThread = MainThread;
        public static readonly IScheduler ThreadPool = MainThread;
        public static DateTimeOffset Now => DateTimeOffset.UtcNow;
        public static class DefaultSchedulers
        {
            public static IScheduler TimeBasedOperations { get; set; } = MainThread;
            public static IScheduler ConstantTimeOperations { get; set; } = MainThread;
            public static IScheduler TailRecursion { get; set; } = MainThread;
            public static IScheduler Iteration { get; set; } = MainThread;
            public static IScheduler AsyncConversions { get; set; } = MainThread;
            /// <summary>
            /// This is empty, while in UniRx it switches the defaults to the immediate,
            /// current-thread and thread-pool schedulers; here they all stay MainThread.
            /// </summary>
            public static void SetDotNetCompatible() { }
        }
    }
}

namespace UniRx.Async { internal static class AsyncNamespaceMarker { } }
namespace UniRx.Diagnostics { internal static class DiagnosticsNamespaceMarker { } }
