// Stand-in for Unity's engine API: the frame loop, Time, coroutines and yield instructions, written for this project.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    // The host's side: the player program and tests drive the engine through this class.
    public static class EngineLoop
    {
        /// <summary>
        /// Every frame moves the clocks on by exactly this step, however much wall-clock time has
        /// passed; Unity measures each frame's real duration instead.
        /// </summary>
        public const float FrameSeconds = 1f / 60f;
        // When true, each frame first waits (up to NetworkWaitLimit) for the web requests in flight, so runs repeat.
        public static bool WaitForNetwork = true;
        public static TimeSpan NetworkWaitLimit = TimeSpan.FromSeconds(30);
        public static bool QuitRequested { get; internal set; }
        public static int Frame => Time.frameCount;

        static readonly ConcurrentQueue<Action> mainThreadQueue = new ConcurrentQueue<Action>();
        static int inFlight;
        static readonly object inFlightLock = new object();
        static readonly List<Ticker> tickers = new List<Ticker>();
        static readonly List<(Object obj, float due)> pendingDestroys = new List<(Object, float)>();
        static readonly List<Action> resetHooks = new List<Action>();

        class Ticker { public Func<bool> tick; public object owner; public string key; public bool dead; }

        public static event Action BeforeFrame;
        public static event Action AfterFrame;

        public static void RunFrame()
        {
            Time.Advance();
            BeforeFrame?.Invoke();
            DrainMainThread();
            SceneManagement.SceneManager.ProcessPending();
            // This stub calls FixedUpdate exactly once per frame; Unity calls it zero or more
            // times per frame to keep a fixed timestep. Only behaviours that have already started
            // get FixedUpdate here, so a new behaviour's first FixedUpdate comes one frame after
            // its Start. Unity calls Start before the first FixedUpdate.
            foreach (var mb in World.Behaviours.ToArray()) if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) World.Call(mb, "FixedUpdate");
            Coroutines.Resume(Coroutines.Phase.Fixed);
            foreach (var mb in World.Behaviours.ToArray()) StartIfNeeded(mb);
            foreach (var mb in World.Behaviours.ToArray()) if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) World.Call(mb, "Update");
            RunTickers();
            Coroutines.Resume(Coroutines.Phase.Update);
            foreach (var mb in World.Behaviours.ToArray()) if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) World.Call(mb, "LateUpdate");
            Coroutines.Resume(Coroutines.Phase.EndOfFrame);
            ProcessDestroys();
            AfterFrame?.Invoke();
        }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) RunFrame(); }

        // Runs frames until the condition holds; false if maxFrames ran out first.
        public static bool RunUntil(Func<bool> condition, int maxFrames = 6000)
        {
            for (int i = 0; i < maxFrames; i++) { if (condition()) return true; RunFrame(); }
            return condition();
        }

        public static int PendingWebRequests { get { lock (inFlightLock) return inFlight; } }

        // Puts the engine back to its state before the first frame: no objects, scenes, coroutines, timers or captured log lines (event handlers stay).
        public static void Reset()
        {
            World.Clear();
            Coroutines.Clear();
            lock (tickers) tickers.Clear();
            pendingDestroys.Clear();
            while (mainThreadQueue.TryDequeue(out _)) { }
            Time.ResetClock();
            SceneManagement.SceneManager.ResetState();
            QuitRequested = false;
            Random.ResetState();
            PlayerPrefs.Forget();
            LogCapture.Clear();
            EventSystems.EventSystem.ResetAll();
            foreach (var h in resetHooks.ToArray()) h();
        }

        internal static void OnReset(Action a) => resetHooks.Add(a);

        // Calls OnApplicationQuit on live behaviours (the player calls it when it stops).
        public static void Quit()
        {
            foreach (var mb in World.Behaviours.ToArray()) if (!mb.destroyed) World.Call(mb, "OnApplicationQuit");
            QuitRequested = true;
        }
        public static void Pause(bool paused)
        {
            foreach (var mb in World.Behaviours.ToArray()) if (!mb.destroyed) World.InvokeByName(mb, "OnApplicationPause", paused);
        }

        static void StartIfNeeded(MonoBehaviour mb)
        {
            if (mb.started || mb.destroyed || !mb.awoken || !mb.isActiveAndEnabled) return;
            mb.started = true;
            World.Call(mb, "Start");
        }

        internal static void Post(Action a) => mainThreadQueue.Enqueue(a);
        internal static void BeginRequest() { lock (inFlightLock) inFlight++; }
        internal static void EndRequest(Action apply)
        {
            mainThreadQueue.Enqueue(apply);
            lock (inFlightLock) { inFlight--; Monitor.PulseAll(inFlightLock); }
        }

        static void DrainMainThread()
        {
            if (WaitForNetwork)
            {
                var until = DateTime.UtcNow + NetworkWaitLimit;
                lock (inFlightLock)
                    while (inFlight > 0)
                    {
                        var left = until - DateTime.UtcNow;
                        if (left <= TimeSpan.Zero) break;
                        Monitor.Wait(inFlightLock, left);
                    }
            }
            while (mainThreadQueue.TryDequeue(out var a))
            {
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void AddTicker(Func<bool> tick, object owner = null, string key = null)
        {
            lock (tickers) tickers.Add(new Ticker { tick = tick, owner = owner, key = key });
        }
        internal static void CancelTickers(object owner, string key)
        {
            lock (tickers) foreach (var t in tickers) if (t.owner == owner && (key == null || t.key == key)) t.dead = true;
        }
        internal static bool HasTicker(object owner, string key)
        {
            lock (tickers) return tickers.Any(t => !t.dead && t.owner == owner && (key == null || t.key == key));
        }
        static void RunTickers()
        {
            Ticker[] snap;
            lock (tickers) snap = tickers.ToArray();
            foreach (var t in snap)
            {
                if (t.dead) continue;
                bool keep;
                try { keep = t.tick(); } catch (Exception e) { Debug.LogException(e); keep = false; }
                if (!keep) t.dead = true;
            }
            lock (tickers) tickers.RemoveAll(t => t.dead);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add((obj, Time.time + Math.Max(0, delay)));
        }
        static void ProcessDestroys()
        {
            var now = Time.time;
            var due = pendingDestroys.Where(p => p.due <= now + 1e-6f).ToList();
            pendingDestroys.RemoveAll(p => p.due <= now + 1e-6f);
            foreach (var p in due)
            {
                try { if (Object.Alive(p.obj)) World.DestroyNow(p.obj); } catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This value is the raw deltaTime, with no smoothing; Unity smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        /// <summary>
        /// This defaults to 1/60 here, where Unity uses 0.02. Changing it does not change how often
        /// FixedUpdate runs in this stub.
        /// </summary>
        public static float fixedDeltaTime { get; set; } = EngineLoop.FrameSeconds;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        /// <summary>
        /// This always equals time here; in Unity it is the time at which the latest fixed step
        /// began.
        /// </summary>
        public static float fixedTime => time;
        /// <summary>
        /// This stub stores maximumDeltaTime and captureFramerate but never reads them. In Unity,
        /// the first caps deltaTime and the second fixes the frame step.
        /// </summary>
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This value grows by FrameSeconds on each frame rather than by real elapsed time as in
        /// Unity, so WaitForSecondsRealtime here counts simulated frames.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static double timeAsDouble => time;
        public static float timeSinceLevelLoad => time - levelLoadTime;
        public static int frameCount { get; private set; }
        public static int renderedFrameCount => frameCount;
        public static float captureFramerate { get; set; }
        internal static float levelLoadTime;

        internal static void Advance()
        {
            frameCount++;
            unscaledDeltaTime = EngineLoop.FrameSeconds;
            deltaTime = EngineLoop.FrameSeconds * timeScale;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
            realtimeSinceStartup += unscaledDeltaTime;
        }
        internal static void ResetClock()
        {
            timeScale = 1f; deltaTime = 0; unscaledDeltaTime = 0; time = 0; unscaledTime = 0; realtimeSinceStartup = 0; frameCount = 0; levelLoadTime = 0;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Coroutines.Phase phase;
        internal int yieldFrame;
        internal float resumeTime;
        internal Coroutine waitCoroutine;
        internal AsyncOperation waitOperation;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
    }

    internal static class Coroutines
    {
        internal enum Phase { Update, Fixed, EndOfFrame, Seconds, Coroutine, Operation }
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static void Clear() { foreach (var c in running) c.done = true; running.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return;
            foreach (var c in running.ToArray()) if (c.owner == owner && ReferenceEquals(c.routine, routine)) Finish(c);
        }
        internal static void Stop(MonoBehaviour owner, Coroutine co) { if (co != null && !co.done) Finish(co); }
        internal static void StopByName(MonoBehaviour owner, string name)
        {
            foreach (var c in running.ToArray()) if (c.owner == owner && c.methodName == name) Finish(c);
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var c in running.ToArray()) if (ReferenceEquals(c.owner, owner)) Finish(c);
        }

        static void Finish(Coroutine co)
        {
            if (co.done) return;
            co.done = true;
            running.Remove(co);
            foreach (var w in co.waiters.ToArray()) if (!w.done && w.waitCoroutine == co) { w.waitCoroutine = null; Step(w); }
            co.waiters.Clear();
        }

        internal static void Resume(Phase phase)
        {
            int frame = Time.frameCount;
            foreach (var co in running.ToArray())
            {
                if (co.done) continue;
                bool go = false;
                switch (co.phase)
                {
                    case Phase.Update: go = phase == Phase.Update && co.yieldFrame < frame; break;
                    case Phase.Seconds: go = phase == Phase.Update && co.yieldFrame < frame && Time.time >= co.resumeTime; break;
                    case Phase.Fixed: go = phase == Phase.Fixed && co.yieldFrame < frame; break;
                    case Phase.EndOfFrame: go = phase == Phase.EndOfFrame && (co.yieldFrame < frame || co.yieldFrame == frame); break;
                    case Phase.Coroutine: go = phase == Phase.Update && (co.waitCoroutine == null || co.waitCoroutine.done); break;
                    case Phase.Operation: go = phase == Phase.Update && (co.waitOperation == null || co.waitOperation.isDone); break;
                }
                if (go) Step(co);
            }
        }

        static void Step(Coroutine co)
        {
            int guard = 0;
            while (!co.done)
            {
                if (co.stack.Count == 0) { Finish(co); return; }
                var e = co.stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex, co.owner); Finish(co); return; }
                if (co.done) return;
                if (!moved) { co.stack.Pop(); if (++guard > 100000) { Wait(co, Phase.Update); return; } continue; }
                var y = e.Current;
                switch (y)
                {
                    case null: Wait(co, Phase.Update); return;
                    case WaitForSeconds ws: co.resumeTime = Time.time + ws.seconds; Wait(co, Phase.Seconds); return;
                    case WaitForEndOfFrame _: Wait(co, Phase.EndOfFrame); return;
                    case WaitForFixedUpdate _: Wait(co, Phase.Fixed); return;
                    case Coroutine c:
                        if (c.done) { if (++guard > 100000) { Wait(co, Phase.Update); return; } continue; }
                        co.waitCoroutine = c; c.waiters.Add(co); Wait(co, Phase.Coroutine); return;
                    case AsyncOperation op:
                        if (op.isDone) { Wait(co, Phase.Update); return; }
                        co.waitOperation = op; Wait(co, Phase.Operation); return;
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        if (++guard > 100000) { Wait(co, Phase.Update); return; }
                        continue;
                    default: Wait(co, Phase.Update); return;
                }
            }
        }

        static void Wait(Coroutine co, Phase p) { co.phase = p; co.yieldFrame = Time.frameCount; }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; until = -1; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < until) return true;
                until = -1; return false;
            }
        }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        bool done;
        Action<AsyncOperation> completedHandlers;
        public bool isDone => done;
        public float progress { get; internal set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed
        {
            add { if (done) value?.Invoke(this); else completedHandlers += value; }
            remove { completedHandlers -= value; }
        }
        internal void Complete()
        {
            if (done) return;
            done = true;
            progress = 1f;
            var h = completedHandlers; completedHandlers = null;
            try { h?.Invoke(this); } catch (Exception e) { Debug.LogException(e); }
        }
    }
}
