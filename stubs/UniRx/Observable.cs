// Stand-in for UniRx (Reactive Extensions for Unity): Observable factories and operators, frame-driven on the engine loop, written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using UniRx.Triggers;

namespace UniRx
{
    internal sealed class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;
        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer)
        {
            // An observer that stops after the first terminal message and forgets its upstream when done.
            var safe = new SafeObserver<T>(observer);
            safe.upstream = subscribe(safe) ?? Disposable.Empty;
            if (safe.stopped) { safe.upstream.Dispose(); }
            return safe;
        }
    }

    internal sealed class SafeObserver<T> : IObserver<T>, IDisposable
    {
        readonly IObserver<T> downstream;
        internal IDisposable upstream;
        internal bool stopped;
        public SafeObserver(IObserver<T> d) { downstream = d; }
        public void OnNext(T value) { if (!stopped) downstream.OnNext(value); }
        public void OnError(Exception error) { if (stopped) return; stopped = true; try { downstream.OnError(error); } finally { upstream?.Dispose(); } }
        public void OnCompleted() { if (stopped) return; stopped = true; try { downstream.OnCompleted(); } finally { upstream?.Dispose(); } }
        public void Dispose() { stopped = true; upstream?.Dispose(); }
    }

    internal sealed class ConnectableObservable<T> : IConnectableObservable<T>
    {
        readonly IObservable<T> source;
        readonly ISubject<T> subject;
        IDisposable connection;
        public ConnectableObservable(IObservable<T> source, ISubject<T> subject) { this.source = source; this.subject = subject; }
        public IDisposable Connect()
        {
            if (connection == null)
            {
                var inner = source.Subscribe(subject);
                connection = Disposable.Create(() => { inner.Dispose(); connection = null; });
            }
            return connection;
        }
        public IDisposable Subscribe(IObserver<T> observer) => subject.Subscribe(observer);
    }

    public static partial class Observable
    {
        static IObservable<T> Make<T>(Func<IObserver<T>, IDisposable> subscribe) => new AnonymousObservable<T>(subscribe);

        // ---- frame hooks ----
        // Runs tick each frame (after Update) until it returns false or the returned handle is disposed.
        internal static IDisposable EveryFrame(Func<bool> tick)
        {
            var d = new BooleanDisposable();
            EngineLoop.AddTicker(() => !d.IsDisposed && tick(), d);
            return d;
        }

        // ---- creation ----
        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => Make(subscribe);
        public static IObservable<T> Return<T>(T value) => Make<T>(o => { o.OnNext(value); o.OnCompleted(); return Disposable.Empty; });
        public static IObservable<Unit> ReturnUnit() => Return(Unit.Default);
        public static IObservable<T> Empty<T>() => Make<T>(o => { o.OnCompleted(); return Disposable.Empty; });
        public static IObservable<T> Never<T>() => Make<T>(o => Disposable.Empty);
        public static IObservable<T> Throw<T>(Exception error) => Make<T>(o => { o.OnError(error); return Disposable.Empty; });
        public static IObservable<int> Range(int start, int count) => Make<int>(o => { for (int i = 0; i < count; i++) o.OnNext(start + i); o.OnCompleted(); return Disposable.Empty; });
        public static IObservable<T> Defer<T>(Func<IObservable<T>> factory) => Make<T>(o => factory().Subscribe(o));
        /// <summary>
        /// Here the function runs synchronously inside Subscribe, and its value is pushed before
        /// Subscribe returns. UniRx's Observable.Start runs it on its asynchronous conversion
        /// scheduler, which is usually the thread pool.
        /// </summary>
        public static IObservable<T> Start<T>(Func<T> function) => Make<T>(o => { T v; try { v = function(); } catch (Exception e) { o.OnError(e); return Disposable.Empty; } o.OnNext(v); o.OnCompleted(); return Disposable.Empty; });
        public static IObservable<Unit> Start(Action action) => Start(() => { action(); return Unit.Default; });
        public static IObservable<T> ToObservable<T>(this IEnumerable<T> source) => Make<T>(o => { foreach (var v in source) o.OnNext(v); o.OnCompleted(); return Disposable.Empty; });
        /// <summary>
        /// The scheduler argument is ignored in this stub, so the whole sequence is pushed
        /// synchronously during Subscribe. UniRx schedules each item on the given scheduler.
        /// </summary>
        public static IObservable<T> ToObservable<T>(this IEnumerable<T> source, IScheduler scheduler) => source.ToObservable();

        // ---- time (game time of the engine loop) ----
        static float Now(IScheduler s) => s is Scheduler.FrameScheduler f ? f.Time : Time.time;
        public static IObservable<long> Timer(TimeSpan dueTime) => Timer(dueTime, Scheduler.MainThread);
        public static IObservable<long> Timer(TimeSpan dueTime, IScheduler scheduler) => Make<long>(o =>
        {
            float due = Now(scheduler) + (float)dueTime.TotalSeconds;
            return EveryFrame(() => { if (Now(scheduler) < due) return true; o.OnNext(0); o.OnCompleted(); return false; });
        });
        public static IObservable<long> Timer(TimeSpan dueTime, TimeSpan period) => Timer(dueTime, period, Scheduler.MainThread);
        public static IObservable<long> Timer(TimeSpan dueTime, TimeSpan period, IScheduler scheduler) => Make<long>(o =>
        {
            float next = Now(scheduler) + (float)dueTime.TotalSeconds;
            float p = Math.Max((float)period.TotalSeconds, 0f);
            long count = 0;
            return EveryFrame(() =>
            {
                int guard = 0;
                while (Now(scheduler) >= next && guard++ < 1000) { o.OnNext(count++); next += p; if (p <= 0) break; }
                if (p <= 0 && count > 0) next = Now(scheduler) + 1e-6f;
                return true;
            });
        });
        public static IObservable<long> Timer(DateTimeOffset dueTime) => Timer(dueTime - DateTimeOffset.UtcNow);
        public static IObservable<long> Interval(TimeSpan period) => Timer(period, period);
        public static IObservable<long> Interval(TimeSpan period, IScheduler scheduler) => Timer(period, period, scheduler);
        /// <summary>
        /// frameCountType is ignored here and in the other frame-count operators of this stub;
        /// every count advances once per engine-loop tick. UniRx counts Update, FixedUpdate or
        /// EndOfFrame according to this argument.
        /// </summary>
        public static IObservable<long> TimerFrame(int dueTimeFrameCount, FrameCountType frameCountType = FrameCountType.Update) => Make<long>(o =>
        {
            int n = 0;
            return EveryFrame(() => { if (++n < Math.Max(1, dueTimeFrameCount)) return true; o.OnNext(0); o.OnCompleted(); return false; });
        });
        public static IObservable<long> IntervalFrame(int intervalFrameCount, FrameCountType frameCountType = FrameCountType.Update) => Make<long>(o =>
        {
            int n = 0; long count = 0;
            return EveryFrame(() => { if (++n >= Math.Max(1, intervalFrameCount)) { n = 0; o.OnNext(count++); } return true; });
        });
        public static IObservable<long> EveryUpdate() => Make<long>(o => { long c = 0; return EveryFrame(() => { o.OnNext(c++); return true; }); });
        /// <summary>
        /// In this stub EveryLateUpdate, EveryEndOfFrame, EveryFixedUpdate and
        /// EveryGameObjectUpdate all reuse the per-frame ticker of EveryUpdate, so they fire once
        /// per frame after Update. UniRx runs each of them on its own loop: LateUpdate, the end of
        /// the frame, or FixedUpdate, which can tick zero or several times in a frame.
        /// </summary>
        public static IObservable<long> EveryLateUpdate() => EveryUpdate();
        public static IObservable<long> EveryEndOfFrame() => EveryUpdate();
        public static IObservable<long> EveryFixedUpdate() => EveryUpdate();
        public static IObservable<long> EveryGameObjectUpdate() => EveryUpdate();
        public static IObservable<Unit> NextFrame(FrameCountType frameCountType = FrameCountType.Update) => TimerFrame(1).AsUnitObservable();
        /// <summary>
        /// In this stub the pause notifications are mapped to Unit, so subscribers cannot tell
        /// pausing from resuming. UniRx's EveryApplicationPause yields the bool pause flag.
        /// </summary>
        public static IObservable<Unit> EveryApplicationPause() => MainThreadDispatcher.OnApplicationPauseAsObservable().AsUnitObservable();

        // ---- coroutines ----
        static IObservable<Unit> CoroutineSource(Func<CancellationToken, IEnumerator> coroutine, bool publishEveryYield) => Make<Unit>(o =>
        {
            var cts = new CancellationTokenSource();
            var handle = MainThreadDispatcher.StartCoroutine(RunCoroutine(coroutine(cts.Token), o, cts.Token, publishEveryYield));
            return Disposable.Create(() => { cts.Cancel(); MainThreadDispatcher.StopCoroutine(handle); });
        });
        static IEnumerator RunCoroutine(IEnumerator inner, IObserver<Unit> o, CancellationToken ct, bool everyYield)
        {
            while (true)
            {
                bool moved;
                try { moved = inner != null && inner.MoveNext(); }
                catch (Exception e) { o.OnError(e); yield break; }
                if (ct.IsCancellationRequested) yield break;
                if (!moved) break;
                if (everyYield) o.OnNext(Unit.Default);
                yield return inner.Current;
                if (ct.IsCancellationRequested) yield break;
            }
            if (!everyYield) o.OnNext(Unit.Default);
            o.OnCompleted();
        }
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine, bool publishEveryYield = false) => CoroutineSource(_ => coroutine(), publishEveryYield);
        public static IObservable<Unit> FromCoroutine(Func<CancellationToken, IEnumerator> coroutine, bool publishEveryYield = false) => CoroutineSource(coroutine, publishEveryYield);
        public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, IEnumerator> coroutine) => FromCoroutine<T>((o, ct) => coroutine(o));
        public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine) => Make<T>(o =>
        {
            var cts = new CancellationTokenSource();
            var handle = MainThreadDispatcher.StartCoroutine(Guard(coroutine(o, cts.Token), o, cts.Token));
            return Disposable.Create(() => { cts.Cancel(); MainThreadDispatcher.StopCoroutine(handle); });
        });
        static IEnumerator Guard<T>(IEnumerator inner, IObserver<T> o, CancellationToken ct)
        {
            while (!ct.IsCancellationRequested)
            {
                bool moved;
                try { moved = inner.MoveNext(); } catch (Exception e) { o.OnError(e); yield break; }
                if (!moved) yield break;
                yield return inner.Current;
            }
        }
        public static IObservable<T> FromCoroutineValue<T>(Func<IEnumerator> coroutine, bool nullAsNextUpdate = true) => Make<T>(o =>
        {
            var cts = new CancellationTokenSource();
            IEnumerator Run()
            {
                var e = coroutine();
                while (!cts.IsCancellationRequested)
                {
                    bool moved;
                    try { moved = e.MoveNext(); } catch (Exception ex) { o.OnError(ex); yield break; }
                    if (!moved) break;
                    if (e.Current is T v) o.OnNext(v);
                    else if (e.Current == null && nullAsNextUpdate) { yield return null; continue; }
                    yield return null;
                }
                o.OnCompleted();
            }
            var handle = MainThreadDispatcher.StartCoroutine(Run());
            return Disposable.Create(() => { cts.Cancel(); MainThreadDispatcher.StopCoroutine(handle); });
        });
        /// <summary>
        /// In this stub these micro-coroutine overloads start an ordinary coroutine through
        /// MainThreadDispatcher.StartCoroutine, and they ignore frameCountType. UniRx drives micro
        /// coroutines on its own lightweight runner, on the chosen frame loop.
        /// </summary>
        public static IObservable<Unit> FromMicroCoroutine(Func<IEnumerator> coroutine, bool publishEveryYield = false, FrameCountType frameCountType = FrameCountType.Update) => FromCoroutine(coroutine, publishEveryYield);
        public static IObservable<Unit> FromMicroCoroutine(Func<CancellationToken, IEnumerator> coroutine, bool publishEveryYield = false, FrameCountType frameCountType = FrameCountType.Update) => FromCoroutine(coroutine, publishEveryYield);
        public static IObservable<T> FromMicroCoroutine<T>(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine, FrameCountType frameCountType = FrameCountType.Update) => FromCoroutine(coroutine);
        public static IObservable<Unit> ToObservable(this IEnumerator coroutine, bool publishEveryYield = false) => FromCoroutine(() => coroutine, publishEveryYield);
        public static IObservable<Unit> AsUnitObservable(this IEnumerator coroutine) => FromCoroutine(() => coroutine);

        public static ObservableYieldInstruction<T> ToYieldInstruction<T>(this IObservable<T> source) => new ObservableYieldInstruction<T>(source, true, CancellationToken.None);
        public static ObservableYieldInstruction<T> ToYieldInstruction<T>(this IObservable<T> source, bool throwOnError) => new ObservableYieldInstruction<T>(source, throwOnError, CancellationToken.None);
        public static ObservableYieldInstruction<T> ToYieldInstruction<T>(this IObservable<T> source, CancellationToken cancel) => new ObservableYieldInstruction<T>(source, true, cancel);
        public static ObservableYieldInstruction<T> ToYieldInstruction<T>(this IObservable<T> source, bool throwOnError, CancellationToken cancel) => new ObservableYieldInstruction<T>(source, throwOnError, cancel);
        public static IEnumerator ToAwaitableEnumerator<T>(this IObservable<T> source, CancellationToken cancel = default) => source.ToYieldInstruction(false, cancel);
        /// <summary>
        /// Here the error-swallowing form of ToYieldInstruction is used, so an error ends the
        /// coroutine quietly. UniRx's StartAsCoroutine rethrows the error by default.
        /// </summary>
        public static Coroutine StartAsCoroutine<T>(this IObservable<T> source, CancellationToken cancel = default) => MainThreadDispatcher.StartCoroutine(source.ToYieldInstruction(false, cancel));
        /// <summary>
        /// Here onResult is attached with Do, so it runs once for every value. UniRx's
        /// StartAsCoroutine calls onResult once, after completion, with the last value.
        /// </summary>
        public static Coroutine StartAsCoroutine<T>(this IObservable<T> source, Action<T> onResult, CancellationToken cancel = default) => MainThreadDispatcher.StartCoroutine(source.Do(onResult).ToYieldInstruction(false, cancel));

        // ---- combining ----
        public static IObservable<T[]> WhenAll<T>(params IObservable<T>[] sources) => WhenAllCore(sources);
        public static IObservable<T[]> WhenAll<T>(this IEnumerable<IObservable<T>> sources) => WhenAllCore(sources.ToArray());
        public static IObservable<Unit> WhenAll(params IObservable<Unit>[] sources) => WhenAllCore(sources).AsUnitObservable();
        public static IObservable<Unit> WhenAll(this IEnumerable<IObservable<Unit>> sources) => WhenAllCore(sources.ToArray()).AsUnitObservable();
        static IObservable<T[]> WhenAllCore<T>(IObservable<T>[] sources) => Make<T[]>(o =>
        {
            if (sources.Length == 0) { o.OnNext(new T[0]); o.OnCompleted(); return Disposable.Empty; }
            var values = new T[sources.Length];
            int remaining = sources.Length;
            bool failed = false;
            var group = new CompositeDisposable();
            for (int i = 0; i < sources.Length; i++)
            {
                int index = i;
                group.Add(sources[i].Subscribe(new AnonymousObserver<T>(v => values[index] = v,
                    e => { if (!failed) { failed = true; o.OnError(e); } },
                    () => { if (failed) return; if (--remaining == 0) { o.OnNext(values); o.OnCompleted(); } })));
            }
            return group;
        });

        public static IObservable<T> Merge<T>(params IObservable<T>[] sources) => sources.Merge();
        public static IObservable<T> Merge<T>(this IObservable<T> first, params IObservable<T>[] others) => new[] { first }.Concat(others).Merge();
        public static IObservable<T> Merge<T>(this IEnumerable<IObservable<T>> sources) => Make<T>(o =>
        {
            var list = sources.ToArray();
            int remaining = list.Length;
            if (remaining == 0) { o.OnCompleted(); return Disposable.Empty; }
            var group = new CompositeDisposable();
            foreach (var s in list) group.Add(s.Subscribe(new AnonymousObserver<T>(o.OnNext, o.OnError, () => { if (--remaining == 0) o.OnCompleted(); })));
            return group;
        });
        public static IObservable<T> Concat<T>(params IObservable<T>[] sources) => ConcatCore(sources);
        public static IObservable<T> Concat<T>(this IObservable<T> first, params IObservable<T>[] others) => ConcatCore(new[] { first }.Concat(others).ToArray());
        public static IObservable<T> Concat<T>(this IEnumerable<IObservable<T>> sources) => ConcatCore(sources.ToArray());
        static IObservable<T> ConcatCore<T>(IObservable<T>[] sources) => Make<T>(o =>
        {
            var serial = new SerialDisposable();
            int index = 0;
            void Next()
            {
                if (index >= sources.Length) { o.OnCompleted(); return; }
                serial.Disposable = sources[index++].Subscribe(new AnonymousObserver<T>(o.OnNext, o.OnError, Next));
            }
            Next();
            return serial;
        });
        public static IObservable<TR> Zip<TL, TRt, TR>(this IObservable<TL> left, IObservable<TRt> right, Func<TL, TRt, TR> selector) => Make<TR>(o =>
        {
            var ql = new Queue<TL>(); var qr = new Queue<TRt>();
            void Drain() { while (ql.Count > 0 && qr.Count > 0) o.OnNext(selector(ql.Dequeue(), qr.Dequeue())); }
            return new CompositeDisposable(
                left.Subscribe(new AnonymousObserver<TL>(v => { ql.Enqueue(v); Drain(); }, o.OnError, o.OnCompleted)),
                right.Subscribe(new AnonymousObserver<TRt>(v => { qr.Enqueue(v); Drain(); }, o.OnError, o.OnCompleted)));
        });
        public static IObservable<TR> CombineLatest<TL, TRt, TR>(this IObservable<TL> left, IObservable<TRt> right, Func<TL, TRt, TR> selector) => Make<TR>(o =>
        {
            TL l = default; TRt r = default; bool hl = false, hr = false; int done = 0;
            return new CompositeDisposable(
                left.Subscribe(new AnonymousObserver<TL>(v => { l = v; hl = true; if (hr) o.OnNext(selector(l, r)); }, o.OnError, () => { if (++done == 2) o.OnCompleted(); })),
                right.Subscribe(new AnonymousObserver<TRt>(v => { r = v; hr = true; if (hl) o.OnNext(selector(l, r)); }, o.OnError, () => { if (++done == 2) o.OnCompleted(); })));
        });
        /// <summary>
        /// Here the first value from either source is emitted and the sequence then completes.
        /// UniRx's Amb instead mirrors the whole sequence of whichever source reacts first, with
        /// all its values and its terminal message.
        /// </summary>
        public static IObservable<T> Amb<T>(this IObservable<T> first, IObservable<T> second) => Merge(first, second).Take(1);

        // ---- subscribing ----
        public static IDisposable Subscribe<T>(this IObservable<T> source) => source.Subscribe(new AnonymousObserver<T>(null, null, null));
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new AnonymousObserver<T>(onNext, null, null));
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) => source.Subscribe(new AnonymousObserver<T>(onNext, onError, null));
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted) => source.Subscribe(new AnonymousObserver<T>(onNext, null, onCompleted));
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted) => source.Subscribe(new AnonymousObserver<T>(onNext, onError, onCompleted));
        public static IDisposable SubscribeWithState<T, TState>(this IObservable<T> source, TState state, Action<T, TState> onNext) => source.Subscribe(new AnonymousObserver<T>(v => onNext(v, state), null, null));
        public static IDisposable SubscribeWithState<T, TState>(this IObservable<T> source, TState state, Action<T, TState> onNext, Action<Exception, TState> onError) => source.Subscribe(new AnonymousObserver<T>(v => onNext(v, state), e => onError(e, state), null));
        public static IDisposable SubscribeWithState<T, TState>(this IObservable<T> source, TState state, Action<T, TState> onNext, Action<Exception, TState> onError, Action<TState> onCompleted) => source.Subscribe(new AnonymousObserver<T>(v => onNext(v, state), e => onError(e, state), () => onCompleted(state)));
        public static IDisposable SubscribeWithState2<T, TState1, TState2>(this IObservable<T> source, TState1 s1, TState2 s2, Action<T, TState1, TState2> onNext) => source.Subscribe(new AnonymousObserver<T>(v => onNext(v, s1, s2), null, null));

        // ---- operators ----
        static IObservable<TR> Lift<T, TR>(this IObservable<T> source, Func<IObserver<TR>, IObserver<T>> map) => Make<TR>(o => source.Subscribe(map(o)));

        public static IObservable<T> AsObservable<T>(this IObservable<T> source) => Lift<T, T>(source, o => new AnonymousObserver<T>(o.OnNext, o.OnError, o.OnCompleted));
        public static IObservable<Unit> AsUnitObservable<T>(this IObservable<T> source) => source.Select(_ => Unit.Default);
        public static IObservable<Unit> AsSingleUnitObservable<T>(this IObservable<T> source) => Make<Unit>(o => source.Subscribe(new AnonymousObserver<T>(_ => { }, o.OnError, () => { o.OnNext(Unit.Default); o.OnCompleted(); })));
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Lift<T, T>(source, o => new AnonymousObserver<T>(v => { bool ok; try { ok = predicate(v); } catch (Exception e) { o.OnError(e); return; } if (ok) o.OnNext(v); }, o.OnError, o.OnCompleted));
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, int, bool> predicate) { return Make<T>(o => { int i = 0; return source.Subscribe(new AnonymousObserver<T>(v => { if (predicate(v, i++)) o.OnNext(v); }, o.OnError, o.OnCompleted)); }); }
        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, TR> selector) => Lift<T, TR>(source, o => new AnonymousObserver<T>(v => { TR r; try { r = selector(v); } catch (Exception e) { o.OnError(e); return; } o.OnNext(r); }, o.OnError, o.OnCompleted));
        public static IObservable<TR> Select<T, TR>(this IObservable<T> source, Func<T, int, TR> selector) => Make<TR>(o => { int i = 0; return source.Subscribe(new AnonymousObserver<T>(v => o.OnNext(selector(v, i++)), o.OnError, o.OnCompleted)); });
        public static IObservable<TR> Cast<T, TR>(this IObservable<T> source) => source.Select(v => (TR)(object)v);
        public static IObservable<TR> OfType<T, TR>(this IObservable<T> source) => source.Where(v => v is TR).Select(v => (TR)(object)v);
        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) => source.Do(onNext, null, null);
        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError) => source.Do(onNext, onError, null);
        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted) => source.Do(onNext, null, onCompleted);
        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError, Action onCompleted) =>
            Lift<T, T>(source, o => new AnonymousObserver<T>(v => { onNext?.Invoke(v); o.OnNext(v); }, e => { onError?.Invoke(e); o.OnError(e); }, () => { onCompleted?.Invoke(); o.OnCompleted(); }));
        public static IObservable<T> DoOnError<T>(this IObservable<T> source, Action<Exception> onError) => source.Do(null, onError, null);
        public static IObservable<T> DoOnCompleted<T>(this IObservable<T> source, Action onCompleted) => source.Do(null, null, onCompleted);
        public static IObservable<T> DoOnTerminate<T>(this IObservable<T> source, Action onTerminate) => source.Do(null, _ => onTerminate(), onTerminate);
        public static IObservable<T> DoOnSubscribe<T>(this IObservable<T> source, Action onSubscribe) => Make<T>(o => { onSubscribe(); return source.Subscribe(o); });
        public static IObservable<T> DoOnCancel<T>(this IObservable<T> source, Action onCancel) => Make<T>(o =>
        {
            bool done = false;
            var d = source.Subscribe(new AnonymousObserver<T>(o.OnNext, e => { done = true; o.OnError(e); }, () => { done = true; o.OnCompleted(); }));
            return Disposable.Create(() => { if (!done) onCancel(); d.Dispose(); });
        });
        public static IObservable<T> Finally<T>(this IObservable<T> source, Action finallyAction) => Make<T>(o =>
        {
            bool ran = false;
            void Run() { if (!ran) { ran = true; finallyAction(); } }
            var d = source.Subscribe(new AnonymousObserver<T>(o.OnNext, e => { try { o.OnError(e); } finally { Run(); } }, () => { try { o.OnCompleted(); } finally { Run(); } }));
            return Disposable.Create(() => { d.Dispose(); Run(); });
        });

        public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Make<T>(o =>
        {
            if (count <= 0) { o.OnCompleted(); return Disposable.Empty; }
            int left = count;
            return source.Subscribe(new AnonymousObserver<T>(v => { if (left <= 0) return; left--; o.OnNext(v); if (left == 0) o.OnCompleted(); }, o.OnError, o.OnCompleted));
        });
        public static IObservable<T> Take<T>(this IObservable<T> source, TimeSpan duration) => source.TakeUntil(Timer(duration));
        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) => Make<T>(o =>
            source.Subscribe(new AnonymousObserver<T>(v => { if (predicate(v)) o.OnNext(v); else o.OnCompleted(); }, o.OnError, o.OnCompleted)));
        public static IObservable<T> TakeLast<T>(this IObservable<T> source, int count) => Make<T>(o =>
        {
            var q = new Queue<T>();
            return source.Subscribe(new AnonymousObserver<T>(v => { q.Enqueue(v); if (q.Count > count) q.Dequeue(); }, o.OnError, () => { foreach (var v in q) o.OnNext(v); o.OnCompleted(); }));
        });
        public static IObservable<T> Skip<T>(this IObservable<T> source, int count) => Make<T>(o =>
        {
            int left = count;
            return source.Subscribe(new AnonymousObserver<T>(v => { if (left > 0) { left--; return; } o.OnNext(v); }, o.OnError, o.OnCompleted));
        });
        public static IObservable<T> Skip<T>(this IObservable<T> source, TimeSpan duration) => source.SkipUntil(Timer(duration));
        public static IObservable<T> SkipWhile<T>(this IObservable<T> source, Func<T, bool> predicate) => Make<T>(o =>
        {
            bool open = false;
            return source.Subscribe(new AnonymousObserver<T>(v => { if (!open && predicate(v)) return; open = true; o.OnNext(v); }, o.OnError, o.OnCompleted));
        });
        public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other) => Make<T>(o =>
        {
            var group = new CompositeDisposable();
            group.Add(other.Subscribe(new AnonymousObserver<TOther>(_ => o.OnCompleted(), o.OnError, () => { })));
            group.Add(source.Subscribe(new AnonymousObserver<T>(o.OnNext, o.OnError, o.OnCompleted)));
            return group;
        });
        public static IObservable<T> SkipUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other) => Make<T>(o =>
        {
            bool open = false;
            var group = new CompositeDisposable();
            var otherSub = new SingleAssignmentDisposable();
            group.Add(otherSub);
            otherSub.Disposable = other.Subscribe(new AnonymousObserver<TOther>(_ => { open = true; otherSub.Dispose(); }, o.OnError, () => { }));
            group.Add(source.Subscribe(new AnonymousObserver<T>(v => { if (open) o.OnNext(v); }, o.OnError, o.OnCompleted)));
            return group;
        });
        public static IObservable<T> TakeUntilDestroy<T>(this IObservable<T> source, Component target) => target == null ? Empty<T>() : source.TakeUntilDestroy(target.gameObject);
        public static IObservable<T> TakeUntilDestroy<T>(this IObservable<T> source, GameObject target) => target == null ? Empty<T>() : source.TakeUntil(target.OnDestroyAsObservable());
        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, Component target) => target == null ? Empty<T>() : source.TakeUntil(target.OnDisableAsObservable());
        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, GameObject target) => target == null ? Empty<T>() : source.TakeUntil(target.OnDisableAsObservable());

        public static IObservable<T> First<T>(this IObservable<T> source) => source.FirstCore(null, false);
        public static IObservable<T> First<T>(this IObservable<T> source, Func<T, bool> predicate) => source.FirstCore(predicate, false);
        public static IObservable<T> FirstOrDefault<T>(this IObservable<T> source) => source.FirstCore(null, true);
        public static IObservable<T> FirstOrDefault<T>(this IObservable<T> source, Func<T, bool> predicate) => source.FirstCore(predicate, true);
        static IObservable<T> FirstCore<T>(this IObservable<T> source, Func<T, bool> predicate, bool orDefault) => Make<T>(o =>
        {
            bool done = false;
            return source.Subscribe(new AnonymousObserver<T>(v =>
            {
                if (done || predicate != null && !predicate(v)) return;
                done = true; o.OnNext(v); o.OnCompleted();
            }, o.OnError, () =>
            {
                if (done) return;
                if (orDefault) { o.OnNext(default); o.OnCompleted(); }
                else o.OnError(new InvalidOperationException("sequence is empty"));
            }));
        });
        public static IObservable<T> Last<T>(this IObservable<T> source) => Make<T>(o =>
        {
            T last = default; bool has = false;
            return source.Subscribe(new AnonymousObserver<T>(v => { last = v; has = true; }, o.OnError, () => { if (has) { o.OnNext(last); o.OnCompleted(); } else o.OnError(new InvalidOperationException("sequence is empty")); }));
        });
        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source) => source.DistinctUntilChanged(v => v);
        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source, IEqualityComparer<T> comparer) => source.DistinctUntilChanged(v => v, comparer);
        public static IObservable<T> DistinctUntilChanged<T, TKey>(this IObservable<T> source, Func<T, TKey> keySelector) => source.DistinctUntilChanged(keySelector, EqualityComparer<TKey>.Default);
        public static IObservable<T> DistinctUntilChanged<T, TKey>(this IObservable<T> source, Func<T, TKey> keySelector, IEqualityComparer<TKey> comparer) => Make<T>(o =>
        {
            bool has = false; TKey prev = default;
            return source.Subscribe(new AnonymousObserver<T>(v =>
            {
                var k = keySelector(v);
                if (has && comparer.Equals(prev, k)) return;
                has = true; prev = k; o.OnNext(v);
            }, o.OnError, o.OnCompleted));
        });
        public static IObservable<T> Distinct<T>(this IObservable<T> source) => Make<T>(o =>
        {
            var seen = new HashSet<T>();
            return source.Subscribe(new AnonymousObserver<T>(v => { if (seen.Add(v)) o.OnNext(v); }, o.OnError, o.OnCompleted));
        });
        public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, int count) => source.Buffer(count, count);
        public static IObservable<IList<T>> Buffer<T>(this IObservable<T> source, int count, int skip) => Make<IList<T>>(o =>
        {
            var buffers = new List<List<T>>();
            int index = 0;
            return source.Subscribe(new AnonymousObserver<T>(v =>
            {
                if (index++ % skip == 0) buffers.Add(new List<T>());
                foreach (var b in buffers) b.Add(v);
                while (buffers.Count > 0 && buffers[0].Count >= count) { var full = buffers[0]; buffers.RemoveAt(0); o.OnNext(full); }
            }, o.OnError, () => { foreach (var b in buffers) if (b.Count > 0) o.OnNext(b); o.OnCompleted(); }));
        });
        public static IObservable<Pair<T>> Pairwise<T>(this IObservable<T> source) => source.Pairwise((a, b) => new Pair<T>(a, b));
        public static IObservable<TR> Pairwise<T, TR>(this IObservable<T> source, Func<T, T, TR> selector) => Make<TR>(o =>
        {
            bool has = false; T prev = default;
            return source.Subscribe(new AnonymousObserver<T>(v => { if (has) o.OnNext(selector(prev, v)); prev = v; has = true; }, o.OnError, o.OnCompleted));
        });
        public static IObservable<TR> Scan<T, TR>(this IObservable<T> source, TR seed, Func<TR, T, TR> accumulator) => Make<TR>(o =>
        {
            var acc = seed;
            return source.Subscribe(new AnonymousObserver<T>(v => { acc = accumulator(acc, v); o.OnNext(acc); }, o.OnError, o.OnCompleted));
        });
        public static IObservable<T> Scan<T>(this IObservable<T> source, Func<T, T, T> accumulator) => Make<T>(o =>
        {
            bool has = false; T acc = default;
            return source.Subscribe(new AnonymousObserver<T>(v => { acc = has ? accumulator(acc, v) : v; has = true; o.OnNext(acc); }, o.OnError, o.OnCompleted));
        });
        public static IObservable<T[]> ToArray<T>(this IObservable<T> source) => Make<T[]>(o =>
        {
            var list = new List<T>();
            return source.Subscribe(new AnonymousObserver<T>(list.Add, o.OnError, () => { o.OnNext(list.ToArray()); o.OnCompleted(); }));
        });
        public static IObservable<IList<T>> ToList<T>(this IObservable<T> source) => source.ToArray().Select(a => (IList<T>)a.ToList());
        public static IObservable<T> StartWith<T>(this IObservable<T> source, T value) => Make<T>(o => { o.OnNext(value); return source.Subscribe(o); });
        public static IObservable<T> StartWith<T>(this IObservable<T> source, Func<T> valueFactory) => Make<T>(o => { o.OnNext(valueFactory()); return source.Subscribe(o); });
        public static IObservable<T> DefaultIfEmpty<T>(this IObservable<T> source, T defaultValue = default) => Make<T>(o =>
        {
            bool any = false;
            return source.Subscribe(new AnonymousObserver<T>(v => { any = true; o.OnNext(v); }, o.OnError, () => { if (!any) o.OnNext(defaultValue); o.OnCompleted(); }));
        });

        public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, Func<T, IObservable<TR>> selector) => Make<TR>(o =>
        {
            var group = new CompositeDisposable();
            int active = 1;
            void Done() { if (--active == 0) o.OnCompleted(); }
            group.Add(source.Subscribe(new AnonymousObserver<T>(v =>
            {
                IObservable<TR> inner;
                try { inner = selector(v); } catch (Exception e) { o.OnError(e); return; }
                active++;
                var d = new SingleAssignmentDisposable();
                group.Add(d);
                d.Disposable = inner.Subscribe(new AnonymousObserver<TR>(o.OnNext, o.OnError, () => { group.Remove(d); Done(); }));
            }, o.OnError, Done)));
            return group;
        });
        public static IObservable<TR> SelectMany<T, TR>(this IObservable<T> source, IObservable<TR> other) => source.SelectMany(_ => other);
        public static IObservable<TR> SelectMany<T, TC, TR>(this IObservable<T> source, Func<T, IObservable<TC>> collectionSelector, Func<T, TC, TR> resultSelector) =>
            source.SelectMany(v => collectionSelector(v).Select(c => resultSelector(v, c)));
        public static IObservable<Unit> SelectMany<T>(this IObservable<T> source, Func<IEnumerator> coroutine, bool publishEveryYield = false) => source.SelectMany(_ => FromCoroutine(coroutine, publishEveryYield));
        public static IObservable<Unit> SelectMany<T>(this IObservable<T> source, Func<T, IEnumerator> selector) => source.SelectMany(v => FromCoroutine(() => selector(v)));
        public static IObservable<Unit> SelectMany<T>(this IObservable<T> source, IEnumerator coroutine, bool publishEveryYield = false) => source.SelectMany(_ => FromCoroutine(() => coroutine, publishEveryYield));
        public static IObservable<T> Switch<T>(this IObservable<IObservable<T>> sources) => Make<T>(o =>
        {
            var serial = new SerialDisposable();
            bool outerDone = false, innerActive = false;
            var outer = sources.Subscribe(new AnonymousObserver<IObservable<T>>(inner =>
            {
                innerActive = true;
                serial.Disposable = inner.Subscribe(new AnonymousObserver<T>(o.OnNext, o.OnError, () => { innerActive = false; if (outerDone) o.OnCompleted(); }));
            }, o.OnError, () => { outerDone = true; if (!innerActive) o.OnCompleted(); }));
            return new CompositeDisposable(outer, serial);
        });
        public static IObservable<TR> ContinueWith<T, TR>(this IObservable<T> source, Func<T, IObservable<TR>> selector) => source.Last().SelectMany(selector);
        public static IObservable<TR> ContinueWith<T, TR>(this IObservable<T> source, IObservable<TR> other) => source.ContinueWith(_ => other);

        public static IObservable<T> Repeat<T>(this IObservable<T> source) => RepeatCore(source, () => true);
        /// <summary>
        /// Here RepeatSafe is the same as Repeat: a source that completes at once is resubscribed
        /// on the next frame. UniRx's RepeatSafe stops when OnCompleted arrives twice in a row with
        /// no value in between.
        /// </summary>
        public static IObservable<T> RepeatSafe<T>(this IObservable<T> source) => RepeatCore(source, () => true);
        public static IObservable<T> RepeatUntilDestroy<T>(this IObservable<T> source, GameObject target) => RepeatCore(source, () => target != null).TakeUntilDestroy(target);
        public static IObservable<T> RepeatUntilDestroy<T>(this IObservable<T> source, Component target) => target == null ? Empty<T>() : source.RepeatUntilDestroy(target.gameObject);
        public static IObservable<T> RepeatUntilDisable<T>(this IObservable<T> source, GameObject target) => RepeatCore(source, () => target != null && target.activeInHierarchy).TakeUntilDisable(target);
        public static IObservable<T> RepeatUntilDisable<T>(this IObservable<T> source, Component target) => target == null ? Empty<T>() : source.RepeatUntilDisable(target.gameObject);
        // A source that completes at once is resubscribed on the next frame, so Repeat never spins in one frame.
        static IObservable<T> RepeatCore<T>(IObservable<T> source, Func<bool> keepGoing) => Make<T>(o =>
        {
            var serial = new SerialDisposable();
            bool stopped = false;
            IDisposable pending = null;
            void Go()
            {
                if (stopped || !keepGoing()) { o.OnCompleted(); return; }
                bool completedSync = false, inSubscribe = true;
                serial.Disposable = source.Subscribe(new AnonymousObserver<T>(o.OnNext, o.OnError, () =>
                {
                    if (inSubscribe) { completedSync = true; return; }
                    Go();
                }));
                inSubscribe = false;
                if (completedSync) pending = EveryFrame(() => { Go(); return false; });
            }
            Go();
            return Disposable.Create(() => { stopped = true; pending?.Dispose(); serial.Dispose(); });
        });
        public static IObservable<T> Retry<T>(this IObservable<T> source) => source.Retry(int.MaxValue);
        public static IObservable<T> Retry<T>(this IObservable<T> source, int retryCount) => Make<T>(o =>
        {
            var serial = new SerialDisposable();
            int tries = 0;
            void Go() { serial.Disposable = source.Subscribe(new AnonymousObserver<T>(o.OnNext, e => { if (++tries < retryCount) Go(); else o.OnError(e); }, o.OnCompleted)); }
            Go();
            return serial;
        });
        public static IObservable<T> Catch<T, TException>(this IObservable<T> source, Func<TException, IObservable<T>> errorHandler) where TException : Exception => Make<T>(o =>
        {
            var serial = new SerialDisposable();
            serial.Disposable = source.Subscribe(new AnonymousObserver<T>(o.OnNext, e =>
            {
                if (e is TException te) serial.Disposable = errorHandler(te).Subscribe(o);
                else o.OnError(e);
            }, o.OnCompleted));
            return serial;
        });
        public static IObservable<T> CatchIgnore<T>(this IObservable<T> source) => source.Catch<T, Exception>(_ => Empty<T>());
        public static IObservable<T> CatchIgnore<T, TException>(this IObservable<T> source, Action<TException> errorAction) where TException : Exception => source.Catch<T, TException>(e => { errorAction(e); return Empty<T>(); });
        public static IObservable<T> OnErrorRetry<T>(this IObservable<T> source) => source.Retry();

        public static IConnectableObservable<T> Publish<T>(this IObservable<T> source) => new ConnectableObservable<T>(source, new Subject<T>());
        public static IConnectableObservable<T> Publish<T>(this IObservable<T> source, T initialValue) => new ConnectableObservable<T>(source, new BehaviorSubject<T>(initialValue));
        public static IConnectableObservable<T> PublishLast<T>(this IObservable<T> source) => new ConnectableObservable<T>(source, new AsyncSubject<T>());
        public static IConnectableObservable<T> Replay<T>(this IObservable<T> source) => new ConnectableObservable<T>(source, new ReplaySubject<T>());
        public static IConnectableObservable<T> Multicast<T>(this IObservable<T> source, ISubject<T> subject) => new ConnectableObservable<T>(source, subject);
        public static IObservable<T> RefCount<T>(this IConnectableObservable<T> source)
        {
            int count = 0;
            IDisposable connection = null;
            return Make<T>(o =>
            {
                var sub = source.Subscribe(o);
                if (++count == 1) connection = source.Connect();
                return Disposable.Create(() =>
                {
                    sub.Dispose();
                    if (--count == 0) { connection?.Dispose(); connection = null; }
                });
            });
        }
        public static IObservable<T> Share<T>(this IObservable<T> source) => source.Publish().RefCount();

        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) => source.Delay(dueTime, Scheduler.MainThread);
        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime, IScheduler scheduler) => Make<T>(o =>
        {
            var queue = new Queue<(float at, Action a)>();
            float d = (float)dueTime.TotalSeconds;
            var ticker = EveryFrame(() => { while (queue.Count > 0 && Now(scheduler) >= queue.Peek().at) queue.Dequeue().a(); return true; });
            var sub = source.Subscribe(new AnonymousObserver<T>(v => queue.Enqueue((Now(scheduler) + d, () => o.OnNext(v))), o.OnError, () => queue.Enqueue((Now(scheduler) + d, o.OnCompleted))));
            return new CompositeDisposable(sub, ticker);
        });
        public static IObservable<T> DelayFrame<T>(this IObservable<T> source, int frameCount, FrameCountType frameCountType = FrameCountType.Update) => Make<T>(o =>
        {
            var queue = new Queue<(int at, Action a)>();
            var ticker = EveryFrame(() => { while (queue.Count > 0 && Time.frameCount >= queue.Peek().at) queue.Dequeue().a(); return true; });
            var sub = source.Subscribe(new AnonymousObserver<T>(v => queue.Enqueue((Time.frameCount + Math.Max(1, frameCount), () => o.OnNext(v))), o.OnError, () => queue.Enqueue((Time.frameCount + Math.Max(1, frameCount), o.OnCompleted))));
            return new CompositeDisposable(sub, ticker);
        });
        public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime) => Make<T>(o =>
        {
            bool has = false; T last = default; float at = 0;
            var ticker = EveryFrame(() => { if (has && Time.time >= at) { has = false; o.OnNext(last); } return true; });
            var sub = source.Subscribe(new AnonymousObserver<T>(v => { last = v; has = true; at = Time.time + (float)dueTime.TotalSeconds; }, o.OnError, () => { if (has) o.OnNext(last); o.OnCompleted(); }));
            return new CompositeDisposable(sub, ticker);
        });
        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime) => Make<T>(o =>
        {
            float openAt = float.MinValue;
            return source.Subscribe(new AnonymousObserver<T>(v => { if (Time.time < openAt) return; openAt = Time.time + (float)dueTime.TotalSeconds; o.OnNext(v); }, o.OnError, o.OnCompleted));
        });
        public static IObservable<T> ThrottleFrame<T>(this IObservable<T> source, int frameCount, FrameCountType frameCountType = FrameCountType.Update) => Make<T>(o =>
        {
            bool has = false; T last = default; int at = 0;
            var ticker = EveryFrame(() => { if (has && Time.frameCount >= at) { has = false; o.OnNext(last); } return true; });
            var sub = source.Subscribe(new AnonymousObserver<T>(v => { last = v; has = true; at = Time.frameCount + frameCount; }, o.OnError, o.OnCompleted));
            return new CompositeDisposable(sub, ticker);
        });
        public static IObservable<T> ThrottleFirstFrame<T>(this IObservable<T> source, int frameCount, FrameCountType frameCountType = FrameCountType.Update) => Make<T>(o =>
        {
            int openAt = int.MinValue;
            return source.Subscribe(new AnonymousObserver<T>(v => { if (Time.frameCount < openAt) return; openAt = Time.frameCount + frameCount; o.OnNext(v); }, o.OnError, o.OnCompleted));
        });
        public static IObservable<T> Sample<T>(this IObservable<T> source, TimeSpan interval) => Make<T>(o =>
        {
            bool has = false; T last = default;
            var tick = Interval(interval).Subscribe(_ => { if (has) { has = false; o.OnNext(last); } });
            var sub = source.Subscribe(new AnonymousObserver<T>(v => { last = v; has = true; }, o.OnError, o.OnCompleted));
            return new CompositeDisposable(sub, tick);
        });
        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime) => Make<T>(o =>
        {
            float limit = Time.time + (float)dueTime.TotalSeconds;
            bool done = false;
            var ticker = EveryFrame(() => { if (done) return false; if (Time.time < limit) return true; done = true; o.OnError(new TimeoutException()); return false; });
            var sub = source.Subscribe(new AnonymousObserver<T>(v => { limit = Time.time + (float)dueTime.TotalSeconds; o.OnNext(v); }, e => { done = true; o.OnError(e); }, () => { done = true; o.OnCompleted(); }));
            return new CompositeDisposable(sub, ticker);
        });
        /// <summary>
        /// In this stub these observe and subscribe operators return the source unchanged, so
        /// notifications arrive on whatever thread and at whatever time the source sends them.
        /// UniRx moves them onto the main thread or the given scheduler, which can delay them.
        /// </summary>
        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source) => source;
        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source, MainThreadDispatchType dispatchType) => source;
        public static IObservable<T> SubscribeOnMainThread<T>(this IObservable<T> source) => source;
        public static IObservable<T> ObserveOn<T>(this IObservable<T> source, IScheduler scheduler) => source;
        public static IObservable<T> SubscribeOn<T>(this IObservable<T> source, IScheduler scheduler) => source;
        /// <summary>
        /// UniRx's parameterless BatchFrame uses FrameCountType.EndOfFrame. Here Update is passed,
        /// and the overload below ignores the type anyway: a batch is flushed on an engine-loop
        /// tick once the frame count has passed the frame of its first item plus frameCount.
        /// </summary>
        public static IObservable<IList<T>> BatchFrame<T>(this IObservable<T> source) => source.BatchFrame(0, FrameCountType.Update);
        public static IObservable<IList<T>> BatchFrame<T>(this IObservable<T> source, int frameCount, FrameCountType frameCountType) => Make<IList<T>>(o =>
        {
            var list = new List<T>();
            int at = 0;
            var ticker = EveryFrame(() => { if (list.Count > 0 && Time.frameCount >= at) { var copy = list.ToList(); list.Clear(); o.OnNext(copy); } return true; });
            var sub = source.Subscribe(new AnonymousObserver<T>(v => { if (list.Count == 0) at = Time.frameCount + frameCount; list.Add(v); }, o.OnError, o.OnCompleted));
            return new CompositeDisposable(sub, ticker);
        });

        public static IReadOnlyReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source) => new ReactiveProperty<T>(source);
        public static IReadOnlyReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source, T initialValue) => new ReactiveProperty<T>(source, initialValue);
        public static ReadOnlyReactiveProperty<T> ToReadOnlyReactiveProperty<T>(this IObservable<T> source) => new ReadOnlyReactiveProperty<T>(source);
        public static ReadOnlyReactiveProperty<T> ToReadOnlyReactiveProperty<T>(this IObservable<T> source, T initialValue) => new ReadOnlyReactiveProperty<T>(source, initialValue);

        // Each frame compares the property; emits the first value at once and then each change; completes when the target is destroyed.
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector, FrameCountType frameCountType = FrameCountType.Update, bool fastDestroyCheck = false)
            where TSource : class => source.ObserveEveryValueChanged(propertySelector, frameCountType, EqualityComparer<TProperty>.Default);
        /// <summary>
        /// In this stub, frameCountType and the fastDestroyCheck flag of the overload above are
        /// ignored. Destruction is noticed only when the per-frame check finds the target gone,
        /// whereas UniRx can also hook the target's destroy event when fastDestroyCheck is set.
        /// </summary>
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector, FrameCountType frameCountType, IEqualityComparer<TProperty> comparer)
            where TSource : class => Make<TProperty>(o =>
        {
            if (source == null || source is UnityEngine.Object uo && !uo) { o.OnCompleted(); return Disposable.Empty; }
            var weak = new WeakReference<TSource>(source);
            TProperty last;
            try { last = propertySelector(source); } catch (Exception e) { o.OnError(e); return Disposable.Empty; }
            o.OnNext(last);
            return EveryFrame(() =>
            {
                if (!weak.TryGetTarget(out var s) || s is UnityEngine.Object u && !u) { o.OnCompleted(); return false; }
                TProperty now;
                try { now = propertySelector(s); } catch (Exception e) { o.OnError(e); return false; }
                if (!comparer.Equals(last, now)) { last = now; o.OnNext(now); }
                return true;
            });
        });

        /// <summary>
        /// UniRx's Wait blocks the calling thread until the sequence ends, and it throws
        /// InvalidOperationException if no value came. This stub pumps EngineLoop.RunFrame for at
        /// most 100000 frames instead. It returns default for an empty sequence, or when that frame
        /// limit runs out first.
        /// </summary>
        public static T Wait<T>(this IObservable<T> source)
        {
            T last = default; bool done = false; Exception err = null;
            using (source.Subscribe(new AnonymousObserver<T>(v => last = v, e => { err = e; done = true; }, () => done = true)))
            {
                int guard = 0;
                while (!done && guard++ < 100000) EngineLoop.RunFrame();
            }
            if (err != null) throw err;
            return last;
        }
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            if (disposable == null) throw new ArgumentNullException(nameof(disposable));
            container.Add(disposable);
            return disposable;
        }
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (disposable == null) throw new ArgumentNullException(nameof(disposable));
            if (gameObject == null) { disposable.Dispose(); return disposable; }
            var trigger = gameObject.GetComponent<ObservableDestroyTrigger>() ?? gameObject.AddComponent<ObservableDestroyTrigger>();
            trigger.AddDisposableOnDestroy(disposable);
            return disposable;
        }
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null) { disposable?.Dispose(); return disposable; }
            return disposable.AddTo(component.gameObject);
        }
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container, GameObject gameObject) where T : IDisposable => disposable.AddTo(container).AddTo(gameObject);
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container, Component component) where T : IDisposable => disposable.AddTo(container).AddTo(component);
    }

    // What a coroutine yields to wait for an observable: done when it completes (or errs); Result is its last value.
    public class ObservableYieldInstruction<T> : IEnumerator, IDisposable
    {
        readonly IDisposable subscription;
        readonly bool reThrow;
        bool done, moveNextHandled;
        public T Result { get; private set; }
        public Exception Error { get; private set; }
        public bool HasResult { get; private set; }
        public bool HasError => Error != null;
        public bool IsDone => done;
        public bool IsCanceled { get; private set; }
        internal ObservableYieldInstruction(IObservable<T> source, bool reThrowOnError, CancellationToken cancel)
        {
            reThrow = reThrowOnError;
            subscription = source.Subscribe(new AnonymousObserver<T>(v => { Result = v; HasResult = true; }, e => { Error = e; done = true; }, () => done = true));
            if (cancel.CanBeCanceled) cancel.Register(() => { IsCanceled = true; done = true; subscription.Dispose(); });
        }
        public object Current => null;
        public bool MoveNext()
        {
            if (!done) return true;
            if (reThrow && HasError && !moveNextHandled) { moveNextHandled = true; throw Error; }
            return false;
        }
        public void Reset() { }
        public void Dispose() { IsCanceled = !done; done = true; subscription.Dispose(); }
    }
}
