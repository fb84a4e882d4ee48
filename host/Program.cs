// The start: plays Unity's part for the game's scripts. It loads a scene (its root scripts, from the table below),
// then reads typed commands, one a line, until `quit` or the end of input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    // Each scene that the code loads, and the scripts its root objects hold: the first on an object named after the
    // scene, each other on an object of its own (singletons that survive scene loads keep their own object).
    public static readonly Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>
    {
        { "SplashScene", new[] { "SplashMain", "Strings", "SoundHelper", "MusicHelper" } },
        { "MenuScene", new[] { "MenuMain", "Menus" } },
        { "CampaignScene", new[] { "CampaignMain", "Menus" } },
        { "ExplorationScene", new[] { "ExplorationMain" } },
        { "FightScene", new[] { "FightMain", "FightSoundHelper" } },
        { "CraftScene", new[] { "CraftMain", "Menus" } },
        { "ShopScene", new[] { "ShopMain", "Menus" } },
        { "ArenaScene", new[] { "ArenaMain", "Menus" } },
        { "LadderListScene", new[] { "LadderScene", "Menus" } },
        { "ProfileScene", new[] { "EquipmentMain", "Menus" } },
        { "FriendsScene", new[] { "FriendsMain", "Menus" } },
        { "DungeonCreationScene", new[] { "DungeonCreationMain" } },
        { "BuilderScene", new[] { "BuilderMain", "Menus" } },
        { "ManorScene", new[] { "ManorMain", "Menus" } },
        { "InfiniteDungeonScene", new[] { "InfiniteDungeonMain", "Menus" } },
        { "RouletteScene", new[] { "RouletteMain", "Menus" } },
        { "SkinScene", new[] { "SkinMain", "Menus" } },
        { "SettingsScene", new[] { "SettingsMain" } },
        { "CreditsScene", new[] { "CreditsScene" } },
        { "QuestEditor", new[] { "QuestEditorMain" } },
        { "trailerRecord", new[] { "TrailerRecorder" } },
        { "BehaviourEditor", new[] { "BehaviourEditorMain" } },
        { "TestsScene", new[] { "TestsMain" } },
        { "TestGamePad", new[] { "TestGamePadMain" } },
    };

    static readonly Assembly Game = Assembly.Load("Game");

    public static int Main(string[] args)
    {
        Engine.SceneLoader = BuildScene;
        Engine.LoadScene(args.Length > 0 ? args[0] : "SplashScene");
        Settle();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            try { Command(line); }
            catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
        }
        Engine.Quit();
        return 0;
    }

    // One frame, and more while frames end by loading a scene, so that the new scene has started.
    static void Settle()
    {
        for (int i = 0; Engine.Frame() && i < 20; i++) { }
    }

    static int BuildScene(string name)
    {
        string[] scripts;
        if (!Scenes.TryGetValue(name, out scripts)) { Console.WriteLine("scene " + name + ": unknown scene"); return -1; }
        Console.WriteLine("scene " + name);
        var roots = new List<KeyValuePair<string, Type>>();
        foreach (string script in scripts)
        {
            Type type = Game.GetType(script);
            if (type == null) Console.WriteLine("scene " + name + ": " + script + " is not in the build yet");
            else roots.Add(new KeyValuePair<string, Type>(script == scripts[0] ? name : script, type));
        }
        Engine.AddRootScripts(roots);
        return Scenes.Keys.ToList().IndexOf(name);
    }

    static void Command(string line)
    {
        string[] words = line.Split(new[] { ' ' }, 2);
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "scene":
                SceneManager.LoadScene(rest.Trim());
                Settle();
                break;
            case "click":
                Click(rest);
                Settle();
                break;
            case "type":
                TypeInto(rest);
                Settle();
                break;
            case "key":
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest.Trim(), true));
                Settle();
                break;
            case "frames":
                for (int i = int.Parse(rest.Trim()); i > 0; i--) if (Engine.Frame()) Settle();
                break;
            case "texts":
                foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
                    if (!string.IsNullOrEmpty(text.text)) Console.WriteLine(PathOf(text.transform) + ": " + text.text);
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
    }

    static string PathOf(Transform t) { return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name; }

    // The scene's object of the type named before the dot, and the member named after it.
    static Component Find(string typeAndMember, out string member)
    {
        int dot = typeAndMember.LastIndexOf('.');
        string typeName = typeAndMember.Substring(0, dot);
        member = typeAndMember.Substring(dot + 1);
        Type type = Game.GetType(typeName) ?? typeof(Text).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName);
        if (type == null) throw new Exception(typeName + " is not in the build");
        Component found = (Component)UnityEngine.Object.FindObjectOfType(type);
        if (found == null) throw new Exception("no active " + typeName + " in the scene");
        return found;
    }

    static void Click(string rest)
    {
        string[] parts = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string name;
        Component target = Find(parts[0], out name);
        string[] args = parts.Skip(1).ToArray();
        // A button's public method, or a mouse message (OnMouseDown, OnMouseUp...) of a clicked object.
        MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length && (m.IsPublic || name.StartsWith("OnMouse")));
        if (method == null) throw new Exception(parts[0] + " takes no " + args.Length + " argument(s)");
        ParameterInfo[] ps = method.GetParameters();
        object[] values = new object[args.Length];
        for (int i = 0; i < args.Length; i++) values[i] = Convert(args[i], ps[i].ParameterType);
        method.Invoke(target, values);
    }

    static object Convert(string value, Type type)
    {
        if (type == typeof(string)) return value;
        if (type.IsEnum) return Enum.Parse(type, value, true);
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    static void TypeInto(string rest)
    {
        string[] parts = rest.Split(new[] { ' ' }, 2);
        string name;
        Component target = Find(parts[0], out name);
        FieldInfo field = target.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
        if (field == null) throw new Exception(parts[0] + " is no field");
        ((InputField)field.GetValue(target)).text = parts.Length > 1 ? parts[1] : "";
    }
}
