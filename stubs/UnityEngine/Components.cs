// Stand-in for Unity's engine API (renderers, Camera, Canvas, Animator, ParticleSystem, colliders, physics, AudioSource), written for this project.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        MaterialPropertyBlock block;
        Material mat;
        public bool enabled { get; set; } = true;
        public bool isVisible => enabled && gameObject != null && gameObject.activeInHierarchy;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public Material material { get => mat ??= new Material(); set => mat = value; }
        public Material sharedMaterial { get => material; set => material = value; }
        /// <summary>
        /// Unlike Unity, which returns every material slot, the getter gives a one-element array of
        /// the single material, and the setter keeps only the first entry.
        /// </summary>
        public Material[] materials { get => new[] { material }; set => mat = value != null && value.Length > 0 ? value[0] : null; }
        public Material[] sharedMaterials { get => materials; set => materials = value; }
        /// <summary>
        /// Always a unit box centred on the transform, unlike Unity, which computes the bounds from
        /// the drawn geometry.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.one);
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; }
        public bool receiveShadows { get; set; }
        public void SetPropertyBlock(MaterialPropertyBlock properties) { block = properties?.Copy(); }
        public void GetPropertyBlock(MaterialPropertyBlock dest) { dest?.CopyFrom(block); }
    }

    public enum SpriteDrawMode { Simple, Sliced, Tiled }
    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
        public SpriteDrawMode drawMode { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }
    }
    public enum SpriteMaskInteraction { None, VisibleInsideMask, VisibleOutsideMask }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
    /// <summary>
    /// SetPosition ignores both arguments, so no line points are stored, unlike Unity.
    /// </summary>
    public class LineRenderer : Renderer { public int positionCount { get; set; } public void SetPosition(int i, Vector3 p) { } public float startWidth { get; set; } public float endWidth { get; set; } }
    public class TrailRenderer : Renderer { public float time { get; set; } public void Clear() { } }
    public sealed class MeshFilter : Component
    {
        Mesh m;
        public Mesh mesh { get => m ??= new Mesh(); set => m = value; }
        public Mesh sharedMesh { get => m; set => m = value; }
    }
    public sealed class SpriteMask : Renderer { public Sprite sprite { get; set; } }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public sealed class Camera : Behaviour
    {
        // Every scene of the game holds a camera; the stand-in makes one when first asked and none is there.
        public static Camera main
        {
            // Unity returns null when no enabled camera is tagged MainCamera; this stub falls back
            // to any enabled camera first.
            get
            {
                var cams = World.FindObjects(typeof(Camera), false).Cast<Camera>().Where(c => c.enabled).ToList();
                var cam = cams.FirstOrDefault(c => c.gameObject.tag == "MainCamera") ?? cams.FirstOrDefault();
                if (cam != null) return cam;
                var go = new GameObject("Main Camera") { tag = "MainCamera" };
                go.transform.position = new Vector3(0, 0, -10);
                return go.AddComponent<Camera>();
            }
        }
        public static Camera current => main;
        public static Camera[] allCameras => World.FindObjects(typeof(Camera), false).Cast<Camera>().ToArray();
        public static int allCamerasCount => allCameras.Length;
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        /// <summary>
        /// The setter ignores its value, unlike Unity, where a set aspect overrides the screen
        /// ratio until ResetAspect.
        /// </summary>
        public float aspect { get => (float)Screen.width / Screen.height; set { } }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = Color.black;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect { get => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); set { } }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public RenderTexture targetTexture { get; set; }
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }
        public bool useOcclusionCulling { get; set; }
        float UnitsPerPixel => orthographicSize * 2f / Screen.height;
        /// <summary>
        /// Always maps orthographically around the camera position, ignoring rotation, the
        /// orthographic flag and rect, unlike Unity. With a 1080-pixel-high screen and size 5, one
        /// pixel is 10/1080 world units, and the screen centre maps to the camera's x and y.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var pos = transform.position;
            return new Vector3(pos.x + (p.x - Screen.width / 2f) * UnitsPerPixel, pos.y + (p.y - Screen.height / 2f) * UnitsPerPixel, pos.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var pos = transform.position;
            return new Vector3((p.x - pos.x) / UnitsPerPixel + Screen.width / 2f, (p.y - pos.y) / UnitsPerPixel + Screen.height / 2f, p.z - pos.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
        public Ray ViewportPointToRay(Vector3 p) => ScreenPointToRay(ViewportToScreenPoint(p));
        public void Render() { }
        public void ResetAspect() { }
    }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public float planeDistance { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public bool pixelPerfect { get; set; }
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
        public Canvas rootCanvas { get { Canvas r = this; for (var t = transform.parent; t != null; t = t.parent) { var c = t.GetComponent<Canvas>(); if (c != null) r = c; } return r; } }
        public int renderOrder => sortingOrder;
        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }
        public static void ForceUpdateCanvases() { }
        /// <summary>
        /// Never raised, and ForceUpdateCanvases does nothing, unlike Unity, which raises this
        /// event before canvases render.
        /// </summary>
        public static event Action willRenderCanvases;
    }
    [Flags] public enum AdditionalCanvasShaderChannels { None = 0, TexCoord1 = 1, TexCoord2 = 2, TexCoord3 = 4, Normal = 8, Tangent = 16 }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
    public sealed class CanvasRenderer : Component
    {
        Color c = Color.white;
        public void SetColor(Color color) => c = color;
        public Color GetColor() => c;
        public void SetAlpha(float a) => c.a = a;
        public float GetAlpha() => c.a;
        public bool cull { get; set; }
        public void Clear() { }
        public void SetMaterial(Material m, int index) { }
        public void SetTexture(Texture t) { }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // Ignores the camera and measures from the screen centre, always returning true,
            // unlike Unity, which projects through the camera for non-overlay canvases.
            localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f, 0));
            return true;
        }
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f, 0);
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var lp);
            return rect.rect.Contains(lp);
        }
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam != null ? (Vector2)cam.WorldToScreenPoint(worldPoint) : new Vector2(worldPoint.x + Screen.width / 2f, worldPoint.y + Screen.height / 2f);
    }

    // ---- animation ----
    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips => new AnimationClip[0]; }
    public class AnimatorOverrideController : RuntimeAnimatorController { public RuntimeAnimatorController runtimeAnimatorController { get; set; } }
    public class AnimationClip : Object { public float length { get; set; } public bool legacy { get; set; } public float frameRate { get; set; } = 60; public WrapMode wrapMode { get; set; } }
    public class Avatar : Object { }

    public struct AnimatorStateInfo
    {
        internal int hash; internal float normTime; internal float len;
        public float normalizedTime => normTime;
        public float length => len;
        public float speed => 1f;
        public float speedMultiplier => 1f;
        public bool loop => false;
        public int fullPathHash => hash;
        public int shortNameHash => hash;
        public int nameHash => hash;
        public int tagHash => 0;
        public bool IsName(string name) => Animator.StringToHash(name) == hash || Animator.StringToHash((name ?? "").Split('.').Last()) == hash;
        public bool IsTag(string tag) => false;
    }
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    // A state machine without data: parameters are stored; a played state counts as finished after one second of game time.
    public class Animator : Behaviour
    {
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly HashSet<int> triggers = new HashSet<int>();
        int stateHash;
        float stateStart;
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool isInitialized => true;
        public bool hasBoundPlayables => false;
        public int layerCount => 1;
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public static int StringToHash(string name)
        {
            // This hash differs from Unity's, so numeric hashes taken from Unity will not match
            // state or parameter IDs here.
            unchecked { int h = 17; foreach (var ch in name ?? "") h = h * 31 + ch; return h; }
        }
        public void SetInteger(string n, int v) => ints[StringToHash(n)] = v;
        public void SetInteger(int id, int v) => ints[id] = v;
        public int GetInteger(string n) => ints.TryGetValue(StringToHash(n), out var v) ? v : 0;
        public int GetInteger(int id) => ints.TryGetValue(id, out var v) ? v : 0;
        public void SetFloat(string n, float v) => floats[StringToHash(n)] = v;
        public void SetFloat(int id, float v) => floats[id] = v;
        public void SetFloat(string n, float v, float dampTime, float deltaTime) => SetFloat(n, v);
        public float GetFloat(string n) => floats.TryGetValue(StringToHash(n), out var v) ? v : 0;
        public float GetFloat(int id) => floats.TryGetValue(id, out var v) ? v : 0;
        public void SetBool(string n, bool v) => bools[StringToHash(n)] = v;
        public void SetBool(int id, bool v) => bools[id] = v;
        public bool GetBool(string n) => bools.TryGetValue(StringToHash(n), out var v) && v;
        public bool GetBool(int id) => bools.TryGetValue(id, out var v) && v;
        public void SetTrigger(string n) => triggers.Add(StringToHash(n));
        /// <summary>
        /// Triggers stay set until ResetTrigger or Rebind, unlike Unity, where a transition
        /// consumes them.
        /// </summary>
        public void SetTrigger(int id) => triggers.Add(id);
        public void ResetTrigger(string n) => triggers.Remove(StringToHash(n));
        public void ResetTrigger(int id) => triggers.Remove(id);
        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime) => Play(StringToHash(stateName.Split('.').Last()), layer, normalizedTime);
        /// <summary>
        /// Unity treats an infinite normalizedTime as "keep the current time"; here it restarts at
        /// zero. Because length is fixed at 1, normalizedTime acts as seconds: played at 2 s and
        /// read at 2.5 s with speed 2, it gives 1.0.
        /// </summary>
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f) { stateHash = stateNameHash; stateStart = Time.time - (float.IsInfinity(normalizedTime) ? 0 : normalizedTime); }
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = 0f) => Play(stateName, layer, fixedTime);
        /// <summary>
        /// The fade duration is ignored, so the state switches at once, unlike Unity's blended
        /// transition.
        /// </summary>
        public void CrossFade(string stateName, float duration, int layer = -1, float normalizedTime = 0f) => Play(stateName, layer, normalizedTime);
        public void CrossFadeInFixedTime(string stateName, float duration, int layer = -1, float fixedTime = 0f) => Play(stateName, layer, fixedTime);
        public void ForceStateNormalizedTime(float normalizedTime) => stateStart = Time.time - normalizedTime;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { hash = stateHash, normTime = (Time.time - stateStart) * speed, len = 1f };
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;
        public bool IsInTransition(int layerIndex) => false;
        public void Update(float deltaTime) { }
        public void Rebind() { ints.Clear(); floats.Clear(); bools.Clear(); triggers.Clear(); stateHash = 0; }
        public void SetLayerWeight(int layerIndex, float weight) { }
        public float GetLayerWeight(int layerIndex) => 1f;
        public int GetLayerIndex(string layerName) => 0;
        public bool HasState(int layerIndex, int stateID) => true;
    }

    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool isPlaying => false;
        public bool Play() => true;
        public bool Play(string animation) => true;
        public void Stop() { }
        public void Stop(string name) { }
        public bool IsPlaying(string name) => false;
        public void CrossFade(string animation, float fadeLength = 0.3f) { }
        public void Rewind() { }
        public void Sample() { }
        public System.Collections.IEnumerator GetEnumerator() { yield break; }
    }

    // ---- particles ----
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public enum ParticleSystemSimulationSpace { Local, World, Custom }
    public enum ParticleSystemScalingMode { Hierarchy, Local, Shape }
    public enum ParticleSystemStopAction { None, Disable, Destroy, Callback }
    public struct ParticleSystemMinMaxCurve
    {
        public float constant { get; set; }
        public float constantMin { get; set; }
        public float constantMax { get; set; }
        public ParticleSystemMinMaxCurve(float constant) { this.constant = constant; constantMin = constant; constantMax = constant; }
        public static implicit operator ParticleSystemMinMaxCurve(float c) => new ParticleSystemMinMaxCurve(c);
    }
    public struct ParticleSystemMinMaxGradient
    {
        public Color color { get; set; }
        public ParticleSystemMinMaxGradient(Color c) { color = c; }
        public static implicit operator ParticleSystemMinMaxGradient(Color c) => new ParticleSystemMinMaxGradient(c);
    }

    public sealed class ParticleSystem : Component
    {
        bool playing;
        float startTime;
        internal float duration = 1f;
        internal bool looping = true;
        internal bool emissionEnabled = true;
        internal float simSpeed = 1f;
        /// <summary>
        /// Pausing does not stop this clock or clear isPlaying, unlike Unity, where a paused system
        /// is not playing.
        /// </summary>
        public bool isPlaying => playing && (looping || Time.time - startTime < duration);
        public bool isStopped => !isPlaying;
        public bool isPaused { get; private set; }
        public bool isEmitting => isPlaying && emissionEnabled;
        /// <summary>
        /// Always zero, and Emit adds nothing, unlike Unity.
        /// </summary>
        public int particleCount => 0;
        public float time { get => playing ? Time.time - startTime : 0; set => startTime = Time.time - value; }
        public uint randomSeed { get; set; }
        public bool useAutoRandomSeed { get; set; } = true;
        public void Play() => Play(true);
        public void Play(bool withChildren) { playing = true; isPaused = false; startTime = Time.time; if (withChildren) foreach (var c in Children()) c.Play(false); }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (var c in Children()) c.Stop(false); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior) => Stop(withChildren);
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) { isPaused = true; }
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { }
        public void Simulate(float t) => Simulate(t, true, true);
        public void Simulate(float t, bool withChildren) => Simulate(t, withChildren, true);
        public void Simulate(float t, bool withChildren, bool restart) => Simulate(t, withChildren, restart, true);
        public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep) { playing = true; startTime = Time.time - t; isPaused = true; }
        public void Emit(int count) { }
        public bool IsAlive() => IsAlive(true);
        public bool IsAlive(bool withChildren) => isPlaying;
        IEnumerable<ParticleSystem> Children() => GetComponentsInChildren<ParticleSystem>(true).Where(p => p != this);
        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule();
        public TextureSheetAnimationModule textureSheetAnimation => new TextureSheetAnimationModule();

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.duration; set => ps.duration = value; }
            public bool loop { get => ps.looping; set => ps.looping = value; }
            public float simulationSpeed { get => ps.simSpeed; set => ps.simSpeed = value; }
            /// <summary>
            /// Setting these on the returned module copy is lost, unlike Unity, where the module
            /// writes through to the system; only duration, loop and simulationSpeed reach it here.
            /// </summary>
            public ParticleSystemMinMaxCurve startLifetime { get; set; }
            public ParticleSystemMinMaxCurve startSpeed { get; set; }
            public ParticleSystemMinMaxCurve startSize { get; set; }
            public ParticleSystemMinMaxCurve startRotation { get; set; }
            public ParticleSystemMinMaxCurve startDelay { get; set; }
            public ParticleSystemMinMaxGradient startColor { get; set; }
            public ParticleSystemSimulationSpace simulationSpace { get; set; }
            public ParticleSystemScalingMode scalingMode { get; set; }
            public ParticleSystemStopAction stopAction { get; set; }
            public bool playOnAwake { get; set; }
            public int maxParticles { get; set; }
            public bool useUnscaledTime { get; set; }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.emissionEnabled; set => ps.emissionEnabled = value; }
            public ParticleSystemMinMaxCurve rateOverTime { get; set; }
            public ParticleSystemMinMaxCurve rateOverDistance { get; set; }
            public int burstCount { get; set; }
        }
        public struct ShapeModule { public bool enabled { get; set; } public float radius { get; set; } public float angle { get; set; } public Vector3 scale { get; set; } }
        public struct TextureSheetAnimationModule { public bool enabled { get; set; } public void SetSprite(int index, Sprite sprite) { } public void AddSprite(Sprite sprite) { } }
    }
    public sealed class ParticleSystemRenderer : Renderer { }

    // ---- physics: a ray hits only the collider of the object that the hand presses on, at the object's position ----
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds => new Bounds(transform.position, Vector3.one);
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
    }
    public class BoxCollider : Collider { public Vector3 size { get; set; } = Vector3.one; public Vector3 center { get; set; } }
    public class SphereCollider : Collider { public float radius { get; set; } = 0.5f; public Vector3 center { get; set; } }
    public class MeshCollider : Collider { public Mesh sharedMesh { get; set; } }
    public class Collider2D : Behaviour { public bool isTrigger { get; set; } public Bounds bounds => new Bounds(transform.position, Vector3.one); public bool OverlapPoint(Vector2 p) => false; }
    public class BoxCollider2D : Collider2D { public Vector2 size { get; set; } = Vector2.one; public Vector2 offset { get; set; } }
    public class CircleCollider2D : Collider2D { public float radius { get; set; } = 0.5f; }
    public class PolygonCollider2D : Collider2D { }
    public class Rigidbody : Component { public Vector3 velocity { get; set; } public bool isKinematic { get; set; } public bool useGravity { get; set; } = true; }
    public class Rigidbody2D : Component { public Vector2 velocity { get; set; } public bool isKinematic { get; set; } public float gravityScale { get; set; } = 1; }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider != null ? collider.transform : null;
    }
    public struct RaycastHit2D
    {
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public Collider2D collider => null;
        public Transform transform => null;
        /// <summary>
        /// Always false, so no 2D raycast ever hits, unlike Unity.
        /// </summary>
        public static implicit operator bool(RaycastHit2D hit) => false;
    }
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        internal static Collider pressed;
        static bool Hit(out RaycastHit hitInfo)
        {
            var hit = pressed != null && !pressed.destroyed && pressed.enabled && pressed.gameObject.activeInHierarchy;
            hitInfo = hit ? new RaycastHit { collider = pressed, point = pressed.transform.position } : default;
            return hit;
        }
        /// <summary>
        /// Ray, distance and layer mask are ignored in every overload, and hit distance stays 0,
        /// unlike Unity's real cast.
        /// </summary>
        public static bool Raycast(Ray ray) => Hit(out _);
        public static bool Raycast(Ray ray, float maxDistance) => Hit(out _);
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Hit(out _);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Hit(out hitInfo);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Hit(out hitInfo);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Hit(out hitInfo);
        public static bool Raycast(Vector3 origin, Vector3 direction) => Hit(out _);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Hit(out _);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Hit(out hitInfo);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Hit(out hitInfo);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) => Hit(out hitInfo);
        public static RaycastHit[] RaycastAll(Ray ray) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => new RaycastHit[0];
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => new RaycastHit[0];
        public static Collider[] OverlapSphere(Vector3 position, float radius) => new Collider[0];
    }
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => default;
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => default;
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => default;
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) => new RaycastHit2D[0];
        public static Collider2D OverlapPoint(Vector2 point) => null;
        public static Collider2D[] OverlapPointAll(Vector2 point) => new Collider2D[0];
    }

    // ---- audio ----
    public sealed class AudioSource : Behaviour
    {
        float startTime; bool playing; bool paused; float pausedAt;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool bypassEffects { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying => playing && !paused && clip != null && (loop || Time.unscaledTime - startTime < clip.length);
        public float time
        {
            // Time runs on unscaled game time and ignores pitch, unlike Unity, which follows the
            // audio clock and playback rate.
            get { if (!playing) return 0; var t = (paused ? pausedAt : Time.unscaledTime) - startTime; return clip != null && clip.length > 0 && loop ? t % clip.length : t; }
            set => startTime = (paused ? pausedAt : Time.unscaledTime) - value;
        }
        public int timeSamples { get => (int)(time * (clip?.frequency ?? 44100)); set => time = (float)value / (clip?.frequency ?? 44100); }
        public void Play() { playing = true; paused = false; startTime = Time.unscaledTime; }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) { Play(); startTime += delay; }
        public void PlayScheduled(double time) => Play();
        /// <summary>
        /// Plays nothing and does not affect isPlaying, unlike Unity.
        /// </summary>
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (playing && !paused) { paused = true; pausedAt = Time.unscaledTime; } }
        public void UnPause() { if (paused) { paused = false; startTime += Time.unscaledTime - pausedAt; } }
        public void SetScheduledEndTime(double time) { }
        /// <summary>
        /// Fills the buffer with zeros rather than real spectrum data as Unity does.
        /// </summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { Array.Clear(samples, 0, samples.Length); }
        public void GetOutputData(float[] samples, int channel) { Array.Clear(samples, 0, samples.Length); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }
    public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }
    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
        public static void GetSpectrumData(float[] samples, int channel, FFTWindow window) { Array.Clear(samples, 0, samples.Length); }
        public static void GetOutputData(float[] samples, int channel) { Array.Clear(samples, 0, samples.Length); }
    }
    public static class AudioSettings
    {
        public static double dspTime => Time.unscaledTime;
        public static int outputSampleRate => 44100;
    }
    public static class Microphone
    {
        public static string[] devices => new string[0];
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency) => AudioClip.Create("mic", lengthSec * frequency, 1, frequency, false);
        public static void End(string deviceName) { }
        public static bool IsRecording(string deviceName) => false;
        public static int GetPosition(string deviceName) => 0;
    }
}
