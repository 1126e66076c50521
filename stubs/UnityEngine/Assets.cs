// Stand-in for Unity's engine API (assets: Sprite, textures, Material, Shader, AudioClip, Mesh, Font, TextAsset, Resources, AssetBundle), written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, R16 = 9, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, ETC_RGB4 = 34, ETC2_RGB = 45, ETC2_RGBA8 = 47, ASTC_4x4 = 48, ASTC_6x6 = 50, ASTC_8x8 = 51, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33 }
    public enum RenderTextureFormat { ARGB32 = 0, Depth = 1, ARGBHalf = 2, Default = 7, RGB565 = 4, ARGB4444 = 5, DefaultHDR = 9 }
    public enum RenderTextureReadWrite { Default, Linear, sRGB }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum SpriteMeshType { FullRect, Tight }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 4;
        public virtual int height { get; set; } = 4;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
        public IntPtr GetNativeTexturePtr() => IntPtr.Zero;
    }

    public sealed class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        /// <summary>
        /// mipChain and linear are ignored.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) { this.width = Math.Max(1, width); this.height = Math.Max(1, height); format = textureFormat; }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear) : this(width, height, textureFormat, mipChain) { }
        internal Texture2D() : this(4, 4) { }
        /// <summary>
        /// Each call makes a new 4x4 texture whose pixels are Color.clear; Unity returns a shared
        /// texture of white (or black) pixels.
        /// </summary>
        public static Texture2D whiteTexture => new Texture2D(4, 4) { name = "white" };
        public static Texture2D blackTexture => new Texture2D(4, 4) { name = "black" };
        Color[] Px => pixels ??= Enumerable.Repeat(Color.clear, width * height).ToArray();
        public Color GetPixel(int x, int y) => x >= 0 && y >= 0 && x < width && y < height ? Px[y * width + x] : Color.clear;
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) Px[y * width + x] = c; }
        public Color[] GetPixels() => (Color[])Px.Clone();
        public void SetPixels(Color[] colors) { if (colors != null && colors.Length == width * height) pixels = (Color[])colors.Clone(); }
        public Color32[] GetPixels32() => Px.Select(c => (Color32)c).ToArray();
        public void SetPixels32(Color32[] colors) { if (colors != null && colors.Length == width * height) pixels = colors.Select(c => (Color)c).ToArray(); }
        /// <summary>
        /// Apply and ReadPixels do nothing; in Unity, Apply uploads the pixels to the GPU and
        /// ReadPixels copies from the active render target.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public bool Resize(int w, int h) { width = w; height = h; pixels = null; return true; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
        public bool LoadImage(byte[] data) => LoadImage(data, false);
        /// <summary>
        /// Decodes no pixels: only a PNG's width and height are read, and any other data of 24
        /// bytes or more still returns true, where Unity decodes PNG or JPG and returns false on
        /// data it cannot read.
        /// </summary>
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data == null || data.Length < 24) return false;
            // PNG header: width and height are big-endian at bytes 16..23.
            if (data[0] == 0x89 && data[1] == 0x50) { width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19]; height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23]; pixels = null; }
            return true;
        }
        public void LoadRawTextureData(byte[] data) { }
        /// <summary>
        /// Both encoders return a short fixed byte array that holds no image; GetRawTextureData
        /// returns zeros, four bytes per pixel whatever the format.
        /// </summary>
        public byte[] EncodeToPNG() => new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
        public byte[] EncodeToJPG() => new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 };
        public byte[] EncodeToJPG(int quality) => EncodeToJPG();
        public byte[] GetRawTextureData() => new byte[width * height * 4];
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth) { this.format = format; }
        internal RenderTexture() : this(4, 4, 0) { }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public int antiAliasing { get; set; } = 1;
        public bool useMipMap { get; set; }
        public static RenderTexture active { get; set; }
        /// <summary>
        /// No GPU resource: Create and IsCreated always give true, and GetTemporary makes a new
        /// texture on each call instead of reusing pooled ones, with ReleaseTemporary doing
        /// nothing.
        /// </summary>
        public bool Create() => true;
        public void Release() { }
        public bool IsCreated() => true;
        public void DiscardContents() { }
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) => new RenderTexture(width, height, depthBuffer);
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) => new RenderTexture(width, height, depthBuffer, format);
        public static void ReleaseTemporary(RenderTexture temp) { }
    }

    public sealed class Sprite : Object
    {
        Texture2D tex;
        Rect spriteRect;
        Vector2 spritePivot;
        float ppu = 100f;
        internal Sprite() { tex = new Texture2D(4, 4); spriteRect = new Rect(0, 0, 4, 4); spritePivot = new Vector2(2, 2); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) => Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) => Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            if (texture == null) return null;
            return new Sprite { tex = texture, spriteRect = rect, spritePivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), ppu = pixelsPerUnit, border = border, name = texture.name };
        }
        public Texture2D texture => tex;
        public Rect rect => spriteRect;
        public Rect textureRect => spriteRect;
        public Vector2 textureRectOffset => Vector2.zero;
        public Vector2 pivot => spritePivot;
        public float pixelsPerUnit => ppu;
        public Vector4 border { get; private set; }
        public bool packed => false;
        public Bounds bounds => new Bounds(new Vector3((spriteRect.width / 2 - spritePivot.x) / ppu, (spriteRect.height / 2 - spritePivot.y) / ppu, 0), new Vector3(spriteRect.width / ppu, spriteRect.height / ppu, 0.2f));
        /// <summary>
        /// vertices are the rect's corners in pixels, and uv always spans the whole texture (0 to
        /// 1) whatever part the rect covers; Unity gives vertices in units around the pivot and uv
        /// for the sprite's own area.
        /// </summary>
        public Vector2[] vertices => new[] { Vector2.zero, new Vector2(spriteRect.width, 0), new Vector2(0, spriteRect.height), spriteRect.size };
        public Vector2[] uv => new[] { Vector2.zero, Vector2.right, Vector2.up, Vector2.one };
        public ushort[] triangles => new ushort[] { 0, 1, 2, 2, 1, 3 };
    }

    public class Shader : Object
    {
        /// <summary>
        /// Never null: any name gives a new Shader, while Unity returns null for a shader it cannot
        /// find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name == null ? 0 : name.GetHashCode();
        public static void SetGlobalFloat(string name, float value) { }
        public static void SetGlobalColor(string name, Color value) { }
        public static void SetGlobalTexture(string name, Texture value) { }
        public bool isSupported => true;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        readonly HashSet<string> keywords = new HashSet<string>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { if (source != null) { shader = source.shader; foreach (var p in source.props) props[p.Key] = p.Value; foreach (var k in source.keywords) keywords.Add(k); name = source.name; } }
        internal Material() { shader = new Shader(); }
        public Shader shader { get; set; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
        public int renderQueue { get; set; } = 2000;
        public string[] shaderKeywords { get => keywords.ToArray(); set { keywords.Clear(); foreach (var k in value ?? new string[0]) keywords.Add(k); } }
        public int passCount => 1;
        T Get<T>(string n, T d) => props.TryGetValue(n, out var v) && v is T t ? t : d;
        /// <summary>
        /// Properties set by id are stored under a separate key, so SetFloat(id, v) then
        /// GetFloat(name) gives 0 even when id came from PropertyToID(name); in Unity both address
        /// the same property.
        /// </summary>
        static string N(int id) => "#" + id;
        public void SetFloat(string n, float v) => props[n] = v;
        public void SetFloat(int id, float v) => props[N(id)] = v;
        public float GetFloat(string n) => Get(n, 0f);
        public float GetFloat(int id) => Get(N(id), 0f);
        public void SetInt(string n, int v) => props[n] = v;
        public int GetInt(string n) => Get(n, 0);
        public void SetColor(string n, Color v) => props[n] = v;
        public void SetColor(int id, Color v) => props[N(id)] = v;
        public Color GetColor(string n) => Get(n, Color.white);
        public Color GetColor(int id) => Get(N(id), Color.white);
        public void SetVector(string n, Vector4 v) => props[n] = v;
        public Vector4 GetVector(string n) => Get(n, Vector4.zero);
        public void SetTexture(string n, Texture v) => props[n] = v;
        public void SetTexture(int id, Texture v) => props[N(id)] = v;
        public Texture GetTexture(string n) => Get<Texture>(n, null);
        public Texture GetTexture(int id) => Get<Texture>(N(id), null);
        public void SetTextureOffset(string n, Vector2 v) => props[n + "_ST_offset"] = v;
        public Vector2 GetTextureOffset(string n) => Get(n + "_ST_offset", Vector2.zero);
        public void SetTextureScale(string n, Vector2 v) => props[n + "_ST_scale"] = v;
        public Vector2 GetTextureScale(string n) => Get(n + "_ST_scale", Vector2.one);
        public void SetMatrix(string n, Matrix4x4 m) => props[n] = m;
        public void SetFloatArray(string n, float[] v) => props[n] = v;
        /// <summary>
        /// Always true; Unity returns false when the shader has no such property.
        /// </summary>
        public bool HasProperty(string n) => true;
        public bool HasProperty(int id) => true;
        public void EnableKeyword(string k) => keywords.Add(k);
        public void DisableKeyword(string k) => keywords.Remove(k);
        public bool IsKeywordEnabled(string k) => keywords.Contains(k);
        public void CopyPropertiesFromMaterial(Material m) { if (m != null) foreach (var p in m.props) props[p.Key] = p.Value; }
        public void SetPass(int pass) { }
    }

    public sealed class MaterialPropertyBlock
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public bool isEmpty => props.Count == 0;
        public void Clear() => props.Clear();
        public void SetFloat(string n, float v) => props[n] = v;
        public float GetFloat(string n) => props.TryGetValue(n, out var v) && v is float f ? f : 0f;
        public void SetColor(string n, Color v) => props[n] = v;
        public Color GetColor(string n) => props.TryGetValue(n, out var v) && v is Color c ? c : Color.clear;
        public void SetVector(string n, Vector4 v) => props[n] = v;
        public void SetTexture(string n, Texture v) => props[n] = v;
        /// <summary>
        /// As in Material, ids and names are separate keys here.
        /// </summary>
        public void SetTexture(int id, Texture v) => props["#" + id] = v;
        public Texture GetTexture(string n) => props.TryGetValue(n, out var v) ? v as Texture : null;
        public Texture GetTexture(int id) => props.TryGetValue("#" + id, out var v) ? v as Texture : null;
        internal MaterialPropertyBlock Copy() { var c = new MaterialPropertyBlock(); foreach (var p in props) c.props[p.Key] = p.Value; return c; }
        internal void CopyFrom(MaterialPropertyBlock o) { props.Clear(); if (o != null) foreach (var p in o.props) props[p.Key] = p.Value; }
    }

    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }
    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, MPEG = 13, OGGVORBIS = 14, WAV = 20 }
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
        public float length { get; internal set; }
        public int samples => (int)(length * frequency);
        public int channels { get; internal set; } = 2;
        public int frequency { get; internal set; } = 44100;
        public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
        public bool preloadAudioData => true;
        public bool LoadAudioData() => true;
        public bool UnloadAudioData() => true;
        /// <summary>
        /// GetData and SetData return true and neither read nor fill the array.
        /// </summary>
        public bool GetData(float[] data, int offsetSamples) => true;
        public bool SetData(float[] data, int offsetSamples) => true;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
    }

    public sealed class Mesh : Object
    {
        public Mesh() { }
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        public Bounds bounds { get; set; }
        public int vertexCount => vertices.Length;
        /// <summary>
        /// Fills zero vectors; Unity computes normals from the triangles.
        /// </summary>
        public void RecalculateNormals() { normals = new Vector3[vertices.Length]; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = default; return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (var v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        /// <summary>
        /// Leaves colors32 untouched, though Unity's Clear removes all vertex data.
        /// </summary>
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; normals = new Vector3[0]; colors = new Color[0]; }
        public void SetVertices(List<Vector3> v) => vertices = v.ToArray();
        public void SetTriangles(int[] t, int submesh) => triangles = t;
        public void SetTriangles(List<int> t, int submesh) => triangles = t.ToArray();
        /// <summary>
        /// The channel is ignored: every call replaces uv.
        /// </summary>
        public void SetUVs(int channel, List<Vector2> u) => uv = u.ToArray();
        public void MarkDynamic() { }
    }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
        public bool dynamic => true;
        public int fontSize => 14;
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) => new Font(fontname);
        /// <summary>
        /// Claims every character.
        /// </summary>
        public bool HasCharacter(char c) => true;
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }
        public static event Action<Font> textureRebuilt;
    }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public class TextAsset : Object
    {
        byte[] data = new byte[0];
        public TextAsset() { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes, string name) { data = bytes ?? new byte[0]; this.name = name; }
        public string text => Encoding.UTF8.GetString(data);
        public byte[] bytes => data;
        public long dataSize => data.Length;
        public override string ToString() => text;
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object result;
        public Object asset => result;
    }

    public static class Resources
    {
        // Optional description of prefabs by resource path: the component types (full names) their blank root carries.
        public static readonly Dictionary<string, string[]> Prefabs = new Dictionary<string, string[]>();
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
        static bool hooked;
        static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt" };

        internal static Object LoadBlank(string path, Type type, Func<string, byte[]> fileLookup)
        {
            if (!hooked) { hooked = true; EngineLoop.OnReset(() => loaded.Clear()); }
            if (type == null || type == typeof(Object)) type = typeof(GameObject);
            if (loaded.TryGetValue((path, type), out var cached) && Object.Alive(cached)) return cached;
            var shortName = Path.GetFileName((path ?? "").TrimEnd('/'));
            Object made;
            if (typeof(TextAsset).IsAssignableFrom(type))
            {
                var bytes = fileLookup?.Invoke(path);
                made = new TextAsset(bytes ?? new byte[0], shortName);
            }
            else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                var root = Placeholders.PrefabRoot(shortName);
                if (path != null && Prefabs.TryGetValue(path, out var comps))
                    foreach (var n in comps) { var t = World.FindType(n); if (t != null && typeof(Component).IsAssignableFrom(t)) root.AddComponent(t); }
                if (type == typeof(GameObject)) made = root;
                else made = root.GetComponent(type) ?? (type.IsAbstract ? null : root.AddComponent(type));
            }
            else made = Placeholders.MakeAsset(type, shortName);
            if (made is Audio.AudioMixer mixer && fileLookup?.Invoke(path) is byte[] groups) mixer.AddGroups(System.Text.Encoding.UTF8.GetString(groups));
            if (made != null) loaded[(path, type)] = made;
            return made;
        }

        static byte[] ResourceFile(string path) => DataFile("Resources", path);

        // A file of the player's engine data (Assets/FOLDER/PATH, with or without a text asset's extension), or null.
        internal static byte[] DataFile(string folder, string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            var baseDir = Path.Combine(Application.dataPath, folder);
            foreach (var ext in textExtensions)
            {
                var f = Path.Combine(baseDir, path + ext);
                if (File.Exists(f)) return File.ReadAllBytes(f);
            }
            var exact = Path.Combine(baseDir, path);
            return File.Exists(exact) ? File.ReadAllBytes(exact) : null;
        }

        /// <summary>
        /// Does not check that anything exists at the path: it hands back a blank placeholder of
        /// the asked type, cached per path and type, where Unity returns null when nothing is
        /// there.
        /// </summary>
        public static Object Load(string path) => LoadBlank(path, typeof(Object), ResourceFile);
        public static T Load<T>(string path) where T : Object => (T)LoadBlank(path, typeof(T), ResourceFile);
        public static Object Load(string path, Type systemTypeInstance) => LoadBlank(path, systemTypeInstance, ResourceFile);
        public static T[] LoadAll<T>(string path) where T : Object => LoadAll(path, typeof(T)).Cast<T>().ToArray();
        public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
        // The assets in a folder of the player's Resources (engine data): each file a blank asset of its name.
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var folder = Path.Combine(Application.dataPath, "Resources", path ?? "");
            if (!Directory.Exists(folder)) return new Object[0];
            return Directory.GetFiles(folder).OrderBy(a => a, StringComparer.Ordinal)
                .Select(a => LoadBlank(Path.Combine(path ?? "", Path.GetFileNameWithoutExtension(a)), systemTypeInstance, ResourceFile))
                .Where(a => a != null).ToArray();
        }
        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { result = LoadBlank(path, type, ResourceFile) };
            r.Complete();
            return r;
        }
        public static T GetBuiltinResource<T>(string path) where T : Object => Load<T>(path);
        /// <summary>
        /// UnloadAsset does nothing, and UnloadUnusedAssets completes at once.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => Object.FindObjectsOfType<T>(true);
    }

    public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }
    public class AssetBundleRequest : ResourceRequest
    {
        internal Object[] all = new Object[0];
        public Object[] allAssets => all;
    }

    public class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles() => new string[0];
        public string[] GetAllDependencies(string assetBundleName) => new string[0];
        public string[] GetDirectDependencies(string assetBundleName) => new string[0];
        public Hash128 GetAssetBundleHash(string assetBundleName) => default;
    }
    public struct Hash128 { public static Hash128 Parse(string s) => default; public override string ToString() => "00000000000000000000000000000000"; }

    // A loaded bundle is blank: every asset asked of it is a blank placeholder (a TextAsset holds the player's engine data
    // file of it, Assets/AssetBundles/BUNDLE/ASSET, if any).
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> open = new List<AssetBundle>();
        internal string filePath;
        internal AssetBundle() { }
        static AssetBundle Make(string name, string path)
        {
            var b = new AssetBundle { name = name ?? "", filePath = path };
            open.Add(b);
            return b;
        }
        public bool isStreamedSceneAssetBundle => false;
        /// <summary>
        /// Only checks that the file exists: its contents are never read, and the bundle is named
        /// after the file.
        /// </summary>
        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? Make(Path.GetFileName(path), path) : null;
        public static AssetBundle LoadFromFile(string path, uint crc) => LoadFromFile(path);
        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset) => LoadFromFile(path);
        public static AssetBundleCreateRequest LoadFromFileAsync(string path) { var r = new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) }; r.Complete(); return r; }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc) => LoadFromFileAsync(path);
        public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc, ulong offset) => LoadFromFileAsync(path);
        // A blank bundle's file holds the bundle's name, which a bundle knows as Unity's do.
        public static AssetBundle LoadFromMemory(byte[] binary) => binary == null ? null : Make(Encoding.UTF8.GetString(binary), null);
        public static AssetBundle LoadFromMemory(byte[] binary, uint crc) => LoadFromMemory(binary);
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) { var r = new AssetBundleCreateRequest { assetBundle = LoadFromMemory(binary) }; r.Complete(); return r; }
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary, uint crc) => LoadFromMemoryAsync(binary);
        public static AssetBundle LoadFromStream(Stream stream) => stream == null ? null : Make("stream", null);
        public static AssetBundleCreateRequest LoadFromStreamAsync(Stream stream) { var r = new AssetBundleCreateRequest { assetBundle = LoadFromStream(stream) }; r.Complete(); return r; }
        public static AssetBundle[] GetAllLoadedAssetBundles() => open.Where(b => Alive(b)).ToArray();
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (var b in open.ToArray()) b.Unload(unloadAllObjects); }

        /// <summary>
        /// Contains is always true, and LoadAllAssets, GetAllAssetNames and GetAllScenePaths are
        /// always empty, unlike a Unity bundle, which lists its contents.
        /// </summary>
        public bool Contains(string name) => true;
        public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
        public T LoadAsset<T>(string name) where T : Object => (T)LoadAsset(name, typeof(T));
        public Object LoadAsset(string name, Type type) => Resources.LoadBlank(this.name + "/" + name, type, path => Resources.DataFile("AssetBundles", path));
        public AssetBundleRequest LoadAssetAsync(string name) => LoadAssetAsync(name, typeof(Object));
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => LoadAssetAsync(name, typeof(T));
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            var o = LoadAsset(name, type);
            var r = new AssetBundleRequest { result = o, all = o != null ? new[] { o } : new Object[0] };
            r.Complete();
            return r;
        }
        public Object[] LoadAllAssets() => new Object[0];
        public T[] LoadAllAssets<T>() where T : Object => new T[0];
        public Object[] LoadAllAssets(Type type) => new Object[0];
        public AssetBundleRequest LoadAllAssetsAsync() { var r = new AssetBundleRequest(); r.Complete(); return r; }
        public AssetBundleRequest LoadAllAssetsAsync<T>() => LoadAllAssetsAsync();
        public AssetBundleRequest LoadAllAssetsAsync(Type type) => LoadAllAssetsAsync();
        public string[] GetAllAssetNames() => new string[0];
        public string[] GetAllScenePaths() => new string[0];
        /// <summary>
        /// The flag is ignored: assets already loaded from the bundle stay alive, while Unity
        /// destroys them when the flag is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { open.Remove(this); destroyed = true; }
    }

    public static class Caching
    {
        public static bool ClearCache() => true;
        public static bool ready => true;
        public static bool compressionEnabled { get; set; }
        public static long spaceFree => long.MaxValue;
        public static long spaceOccupied => 0;
        public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
        /// <summary>
        /// Nothing is ever cached: IsVersionCached is false and spaceFree is unlimited.
        /// </summary>
        public static bool IsVersionCached(string url, int version) => false;
        public static bool IsVersionCached(string url, Hash128 hash) => false;
    }
}
