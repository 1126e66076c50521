// Stand-in for the game's static file server: external data (the info list and the master data) and the
// asset bundle list, each in the client's own format, made from the master rows seeded in master.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Security.Cryptography;
using System.Text.Json;
using Brasatia;
using CalbeTia;
using CalbeTia.Net;
using MessagePack;
using MessagePack.Formatters;
using MessagePack.Resolvers;

namespace GameServer
{
    public partial class Server
    {
        const string ExternalDataPath = "/game_data/external_data/";
        const string AssetBundlePath = "/game_data/asset_bundle/android/";

        readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        public MasterData Master { get; private set; }

        /// <summary>The client's resolvers (FrameworkConfigure), without making them the process default.</summary>
        sealed class ClientResolver : IFormatterResolver
        {
            public static readonly ClientResolver Instance = new ClientResolver();
            public IMessagePackFormatter<T> GetFormatter<T>() =>
                GeneratedResolver.Instance.GetFormatter<T>() ?? BuiltinResolver.Instance.GetFormatter<T>() ?? PrimitiveObjectResolver.Instance.GetFormatter<T>();
        }

        /// <summary>The server's own rows that master.json holds beside the client's masters, under their key.</summary>
        List<T> ServerRows<T>(string key)
        {
            using var master = JsonDocument.Parse(File.ReadAllText(masterPath));
            return master.RootElement.TryGetProperty(key, out var rows) ? rows.Deserialize<List<T>>() : new List<T>();
        }

        void BuildStaticFiles()
        {
            var master = Master = JsonSerializer.Deserialize<MasterData>(File.ReadAllText(masterPath), new JsonSerializerOptions { IncludeFields = true });
            // Every list the client reads exists, empty where the seed has no rows.
            foreach (var p in typeof(MasterData).GetProperties().Where(p => p.CanWrite && p.GetValue(master) == null && p.PropertyType.IsGenericType))
                p.SetValue(master, Activator.CreateInstance(p.PropertyType));

            var infos = new List<ExternalDataInfo>();
            AddExternalData(infos, ExternalDataId.MASTER(), LZ4MessagePackSerializer.Serialize(master, ClientResolver.Instance));
            var scenarios = Scenarios(master, Path.Combine(Path.GetDirectoryName(masterPath), "scenario"));
            foreach (var scenario in scenarios) AddExternalData(infos, ExternalDataId.ADV_SCENARIO(scenario.Key), Encoding.UTF8.GetBytes(scenario.Value));
            var infoList = new ExternalDataInfoList();
            infoList.data = ExternalData.Crypter.Encrypt(LZ4MessagePackSerializer.Serialize(infos, ClientResolver.Instance), out infoList.iv);
            files[ExternalDataPath + ExternalData.VersionFileName] = LZ4MessagePackSerializer.Serialize(infoList, ClientResolver.Instance);

            var bundles = new AssetBundleList();
            foreach (var name in BundleNames(master).Union(AlbumBundleNames(master, scenarios.Values)))
            {
                // A bundle holds engine data, which is not here: its file is blank, in the bundle format's encryption.
                var actualName = ExternalData.GetActualName(name);
                var encrypted = AssetBundleManager.AssetBundleCrypter.Encrypt(Encoding.UTF8.GetBytes(name), out var iv);
                files[AssetBundlePath + actualName] = encrypted;
                bundles.assetBundleList[actualName] = new AssetBundleItem { name = actualName, hash = Hex(MD5.HashData(encrypted)), iv = iv, sizeBytes = encrypted.Length };
            }
            var bundleItems = LZ4MessagePackSerializer.Serialize(bundles.assetBundleList, ClientResolver.Instance);
            bundles.encryptedAssetBundleList = AssetBundleManager.AssetBundleCrypter.Encrypt(bundleItems, out bundles.iv);
            bundles.hash = Hex(MD5.HashData(bundleItems));
            files[AssetBundlePath + AssetDownloadManager.assetbundleListFileName] = LZ4MessagePackSerializer.Serialize(bundles, ClientResolver.Instance);
        }

        /// <summary>
        /// Every bundle that the client's AssetbundleID names for the seeded masters: its constants, its
        /// per-character names and still for each character, the backgrounds of each scenery (0, the default, too),
        /// the duty stories' background, the news banners, the still of each equip and the quest art of each event type.
        /// </summary>
        static IEnumerable<string> BundleNames(MasterData master)
        {
            var names = new HashSet<string>();
            var type = typeof(AssetbundleID);
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(string)))
                names.Add((string)field.GetValue(null));
            var hotokeIds = master.Hotoke.Select(a => a.hotoke_id).ToList();
            foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.Name.StartsWith("CHARACTER_")))
            {
                var parameters = method.GetParameters();
                if (parameters.Length == 1 && parameters[0].ParameterType == typeof(int))
                    foreach (var id in hotokeIds) names.Add((string)method.Invoke(null, new object[] { id }));
            }
            // Each hotoke's own still (the mandala board's awakening still).
            foreach (var id in hotokeIds) names.Add(AssetbundleID.STILL("003_" + id.ToString().PadLeft(5, '0') + "_0001"));
            foreach (var id in master.Scenery.Select(a => a.scenery_id).Append(0))
                names.Add(AssetbundleID.BACKGROUND(string.Format("{0:D5}", id)));
            // The garden's duty stories' background (DutyAdvStartConrtoller, DutyAdvFinishController).
            names.Add(AssetbundleID.BACKGROUND("20001"));
            foreach (var news in master.News) names.Add(AssetbundleID.HOME_NEWS(news.banner_id));
            names.UnionWith(GachaBundleNames(master));
            names.UnionWith(BattleBundleNames(master));
            foreach (var equip in master.Equip) names.Add(Brasatia.Helper.Jintsu.GetStillAssetBundleID(equip.hotoke_id, equip.equip_id, (EquipRarity)equip.rarity));
            foreach (var eventType in master.Event.Select(a => a.type)) names.Add(AssetbundleID.QUEST_EVENT(eventType));
            return names;
        }

        /// <summary>The scenario of each scene that has one in the folder beside the masters (scenario/scene_file.txt), one command a line.</summary>
        static Dictionary<string, string> Scenarios(MasterData master, string folder)
        {
            return master.Scene.Select(a => a.scene_file).Distinct()
                .Where(a => File.Exists(Path.Combine(folder, a + ".txt")))
                .ToDictionary(a => a, a => File.ReadAllText(Path.Combine(folder, a + ".txt")).TrimEnd('\r', '\n'));
        }

        /// <summary>The bundles of the stills, of the enemies' figures and of the backgrounds and portraits that the scenarios show, as AssetbundleID names them.</summary>
        static IEnumerable<string> AlbumBundleNames(MasterData master, IEnumerable<string> scenarios)
        {
            foreach (var still in master.Still) yield return AssetbundleID.STILL(still.still_file);
            foreach (var enemy in master.EnemyAlbum) yield return AssetbundleID.CHARACTER_LIVE2D(int.Parse(enemy.image_id));
            foreach (var line in scenarios.SelectMany(a => a.Split('\n')).Select(a => a.Trim().Split('\t')))
            {
                if (line[0] == "背景表示") yield return AssetbundleID.BACKGROUND(string.Format("{0:D5}", int.Parse(line[1])));
                else if (line[0] == "キャラクター表示") yield return AssetbundleID.ADV_COMMON_PORTRAIT(line[2]);
            }
        }

        /// <summary>One external data file: AES with ExternalData's key and its own iv, named by the MD5 of its name.</summary>
        void AddExternalData(List<ExternalDataInfo> infos, string virtualName, byte[] contents)
        {
            var name = ExternalData.GetActualName(virtualName);
            var encrypted = ExternalData.Crypter.Encrypt(contents, out var iv);
            files[ExternalDataPath + name] = encrypted;
            infos.Add(new ExternalDataInfo { name = name, hash = Hex(MD5.HashData(contents)), iv = iv, sizeBytes = encrypted.Length });
        }

        static string Hex(byte[] bytes) => Convert.ToHexString(bytes).ToLowerInvariant();

        byte[] StaticFile(string path)
        {
            return files.TryGetValue(path, out var bytes) ? bytes : null;
        }
    }
}
