// Stand-in for the engine's player, the program's start: it does the host's part and no more. It runs the
// [RuntimeInitializeOnLoadMethod] methods in Unity's order, loads the first scene (Boot), and runs frames as
// the player's commands say (from standard input, or from the file named as the first argument).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CalbeTia;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    public static class Program
    {
        // The scenes of the build: scene name -> the controller that the scene's root holds, and its other objects.
        static readonly (string scene, string controller)[] Scenes =
        {
            (SceneID.BOOT, "Brasatia.BootController,Brasatia.FallbackResource"),
            (SceneID.TITLE, "Brasatia.TitleController"),
            (SceneID.TUTORIAL, "Brasatia.Tutorial.TutorialSignUpController"),
            (SceneID.CHARACTERJOIN, "Brasatia.Tutorial.TutorialCharacterJoinController"),
            (SceneID.CHARACTERSELECT, "Brasatia.Tutorial.CharaSelect.TutorialCharacterSelectController"),
            (SceneID.HOME, "Brasatia.HomeController"),
            (SceneID.QUEST, "Brasatia.Quest.QuestController"),
            (SceneID.BATTLE, "Brasatia.Battle.BattleController"),
            (SceneID.FORMATION, "Brasatia.Formation.FormationController"),
            (SceneID.UPGRADE, "Brasatia.Upgrade.UpgradeController"),
            (SceneID.GARDEN, "Brasatia.Garden.GardenController"),
            (SceneID.GACHATOP, "Brasatia.GachaTop.GachaTopController"),
            (SceneID.GACHA_EFFECT, "Brasatia.GachaEffect.GachaEffectController"),
            (SceneID.SHOP, "Brasatia.Shop.ShopController"),
            (SceneID.ALBUM, "Brasatia.Album.AlbumController"),
            (SceneID.PROFILE, "Brasatia.Profile.ProfileController"),
            (SceneID.FRIEND, "Brasatia.Friend.FriendController"),
            (SceneID.ITEMINVENTORY, "Brasatia.ItemInventory.ItemInventoryController"),
            (SceneID.SCENERY, "Brasatia.Scenery.SceneryController"),
            (SceneID.MISSION, "Brasatia.Mission.MissionController"),
            (SceneID.PARTNER, "Brasatia.Partner.PartnerController"),
            (SceneID.DOWNLOAD, "Brasatia.Download.DownloadController"),
        };

        public static int Main(string[] args)
        {
            foreach (var (scene, controller) in Scenes)
            {
                SceneManager.SceneControllers[scene] = controller;
                SceneManager.BuildScenes.Add(scene);
            }
            // What the scenes and prefabs hold that a blank placeholder would get wrong: the fields they leave empty.
            foreach (var field in File.ReadAllLines(Path.Combine(Application.dataPath, "EmptyFields.txt")).Where(a => a.Length > 0))
                Placeholders.LeftEmpty.Add(field.Trim());
            // ...and the keys of their tables that are not keyed by an enum: "Namespace.Type key key ...".
            foreach (var table in File.ReadAllLines(Path.Combine(Application.dataPath, "TableKeys.txt")).Select(a => a.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(a => a.Length > 1))
                Placeholders.TableKeys[table[0]] = table.Skip(1).ToArray();
            // ...and the values they give plain fields: "Namespace.Type.field value" (an array or list of objects or entries:
            // its length; a list of numbers: its values), or "Namespace.Type.holderField.field value" for the object made for
            // the holder field alone (each tab controller its own tabs).
            foreach (var value in File.ReadAllLines(Path.Combine(Application.dataPath, "FieldValues.txt")).Select(a => a.Split(' ', 2)).Where(a => a.Length == 2))
                Placeholders.FieldValues[value[0]] = value[1].Trim();
            // ...and the components that the root of a prefab (by its resource or bundle path) carries: "path Namespace.Type ...".
            foreach (var prefab in File.ReadAllLines(Path.Combine(Application.dataPath, "Prefabs.txt")).Select(a => a.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(a => a.Length > 1))
                Resources.Prefabs[prefab[0]] = prefab.Skip(1).ToArray();
            // ...and the component types they hold as prefabs of their own (nested prefabs).
            foreach (var type in File.ReadAllLines(Path.Combine(Application.dataPath, "NestedPrefabs.txt")).Where(a => a.Trim().Length > 0))
                Placeholders.NestedPrefabs.Add(type.Trim());
            var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            Start();
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (!Command(line.Trim()) || EngineLoop.QuitRequested) break;
            }
            EngineLoop.Quit();
            return 0;
        }

        static void Start()
        {
            var methods = typeof(FrameworkConfigure).Assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Select(m => (method: m, attribute: m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()))
                .Where(a => a.attribute != null)
                .ToList();
            void Run(params RuntimeInitializeLoadType[] kinds)
            {
                foreach (var (method, _) in methods.Where(a => kinds.Contains(a.attribute.loadType))) method.Invoke(null, null);
            }
            Run(RuntimeInitializeLoadType.SubsystemRegistration, RuntimeInitializeLoadType.AfterAssembliesLoaded, RuntimeInitializeLoadType.BeforeSplashScreen);
            Run(RuntimeInitializeLoadType.BeforeSceneLoad);
            SceneManager.LoadSceneNow(SceneID.BOOT);
            Run(RuntimeInitializeLoadType.AfterSceneLoad);
        }

        static bool Command(string line)
        {
            var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return true;
            switch (parts[0])
            {
                case "tap":
                    if (parts.Length < 2 || !EngineInput.Tap(line.Substring(4).Trim())) Console.WriteLine("> nothing to tap: " + line.Substring(3).Trim());
                    return true;
                case "hold":
                    if (parts.Length < 3 || !EngineInput.Hold(parts[1], int.Parse(parts[2]))) Console.WriteLine("> nothing to hold: " + line.Substring(4).Trim());
                    return true;
                case "type":
                    if (parts.Length < 2 || !EngineInput.Type(parts[1], parts.Length > 2 ? parts[2] : "")) Console.WriteLine("> no input field: " + (parts.Length > 1 ? parts[1] : ""));
                    return true;
                case "wait":
                    EngineLoop.RunFrames(parts.Length > 1 ? int.Parse(parts[1]) : 1);
                    return true;
                case "scene":
                    Console.WriteLine("> scene " + SceneManager.GetActiveScene().name);
                    return true;
                case "dump":
                    Console.WriteLine(EngineInput.Dump());
                    return true;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("> unknown command: " + line);
                    return true;
            }
        }
    }
}
