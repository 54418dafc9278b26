// Stand-in for the Unity engine's host (the editor's scenes and the player): builds each scene's
// objects with the values a scene would give them, runs the frames, takes typed keys and prints what
// the screen would show.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host {
    public static void Main() {
        Register();
        Engine.Load("MainMenu");
        Console.WriteLine(Show());
        string line;
        while (!Engine.QuitAsked && (line = Console.ReadLine()) != null) {
            Do(line);
            Console.WriteLine(Show());
        }
    }

    /// <summary>Fills the engine's list of scenes.</summary>
    public static void Register() {
        Engine.Scenes["MainMenu"] = () => {
            MenuCamera();
            new GameObject("MainMenu").AddComponent<MainMenu>();
        };
        Engine.Scenes["Credits"] = () => {
            MenuCamera();
            new GameObject("Credits").AddComponent<CreditsBackButton>();
        };
        Engine.Scenes["Level1"] = Level1;
        Engine.Scenes["End"] = () => {
            MenuCamera();
            Fader();
            EndController end = new GameObject("EndController").AddComponent<EndController>();
            end.Before = new GameObject("Before");
            end.After = new GameObject("After");
            end.After.SetActive(false);
        };
    }

    private static void Level1() {
        Grid grid = new GameObject("Grid").AddComponent<Grid>();
        grid.Level = new Texture2D(2, 2);
        grid.Level.LoadImage(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Levels", "Level1.png")));
        grid.BlockSize = 64;
        grid.DestroyableBlock = BlockPrefab<DestroyableBlock>("DestroyableBlock");
        grid.SolidBlock = BlockPrefab<SolidBlock>("SolidBlock");
        grid.LampPrefab = Prefab("Lamp");
        grid.LampPrefab.AddComponent<Lamp>().Renderer = grid.LampPrefab.AddComponent<SpriteRenderer>();
        grid.placeBlock = Clips("placeBlock");
        grid.destroyBlock = Clips("destroyBlock");

        new GameObject("Main Camera").AddComponent<Camera>().gameObject.AddComponent<GameCamera>().dieSounds = Clips("die");

        Builder builder = Hero<Builder>("Builder", "Richard", 2);
        builder.rightBuildPreview = Sprite("RightBuildPreview").gameObject;
        builder.leftBuildPreview = Sprite("LeftBuildPreview").gameObject;
        Destroyer destroyer = Hero<Destroyer>("Destroyer", "Nick", 5);

        // The fader starts before the player, which fades it in.
        Fader();
        Player player = new GameObject("Player").AddComponent<Player>();
        player.characters = new List<Character> { builder, destroyer };
        player.PauseMenu = new GameObject("PauseMenu").AddComponent<PauseMenu>();
        player.PauseMenu.gameObject.SetActive(false);

        new GameObject("LevelSettings").AddComponent<LevelSettings>().NextLevel = "End";
        GameObject music = new GameObject("BackgroundMusic");
        music.AddComponent<BackgroundMusic>().Music = music.AddComponent<AudioSource>();

        // The hint's zone spans columns 1 to 6 just over the floor, where both heroes start.
        GameObject zone = new GameObject("Tutorial");
        zone.transform.position = new Vector3(2.56f, 3.2f);
        BoxCollider2D trigger = zone.AddComponent<BoxCollider2D>();
        trigger.size = new Vector2(3.84f, 1.28f);
        trigger.isTrigger = true;
        Tutorial tutorial = zone.AddComponent<Tutorial>();
        tutorial.spriteRenderer = Sprite("Hint");
        tutorial.inpuReset = KeyCode.Tab;
    }

    private static void MenuCamera() {
        new GameObject("Main Camera").AddComponent<Camera>().gameObject.AddComponent<CameraFitHorizontal>();
    }

    private static void Fader() {
        GameObject fader = new GameObject("Fader");
        fader.AddComponent<RectTransform>();
        fader.AddComponent<Image>().color = Color.black;
        fader.AddComponent<Fader>();
    }

    private static GameObject Prefab(string name) {
        GameObject prefab = new GameObject(name);
        Engine.Objects.Remove(prefab);
        return prefab;
    }

    private static GameObject BlockPrefab<T>(string name) where T : Block, new() {
        GameObject prefab = Prefab(name);
        prefab.AddComponent<SpriteRenderer>();
        BoxCollider2D box = prefab.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.64f, 0.64f);
        box.offset = new Vector2(0.32f, 0.32f);
        prefab.AddComponent<T>();
        return prefab;
    }

    /// <summary>Blank placeholders, named for what they are.</summary>
    private static List<AudioClip> Clips(string name) {
        return new List<AudioClip> { new AudioClip { name = name } };
    }

    private static SpriteRenderer Sprite(string name) {
        return new GameObject(name).AddComponent<SpriteRenderer>();
    }

    /// <summary>A hero standing on the floor over the column.</summary>
    private static T Hero<T>(string name, string tag, int column) where T : Character, new() {
        GameObject obj = new GameObject(name) { tag = tag, layer = 8 };
        obj.transform.position = new Vector3(column * 0.64f + 0.32f, 2.56f + 0.45f);
        obj.AddComponent<Rigidbody2D>();
        obj.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.9f);
        obj.AddComponent<Animator>();
        obj.AddComponent<SpriteRenderer>();
        T hero = obj.AddComponent<T>();
        var values = new Dictionary<string, object> {
            ["speed"] = 3f, ["jumpStrength"] = 5f, ["groundDistance"] = 0.5f, ["characterSpread"] = 0.2f,
            ["SelectionIndicator"] = Sprite("SelectionIndicator").gameObject,
        };
        foreach (var value in values) {
            typeof(Character).GetField(value.Key, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(hero, value.Value);
        }
        return hero;
    }

    /// <summary>Runs a typed line: keys held for frames, a frame count, a button's click or the cheat.</summary>
    public static void Do(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) {
            return;
        }
        if (words[0] == "IDDQD") {
            new GameObject("IDDQD").AddComponent<IDDQD>();
            return;
        }
        if (words[0] == "click") {
            MonoBehaviour button = Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>())
                .FirstOrDefault(b => b.enabled && b.GetType().GetMethod(words[1]) != null);
            button?.GetType().GetMethod(words[1]).Invoke(button, null);
            Run(new KeyCode[0], 1);
            return;
        }
        bool framesOnly = int.TryParse(words[0], out int frames);
        KeyCode[] keys = framesOnly ? new KeyCode[0] : words[0].Split('+').Select(Enum.Parse<KeyCode>).ToArray();
        Run(keys, framesOnly ? frames : words.Length > 1 ? int.Parse(words[1]) : 1);
    }

    /// <summary>Holds the keys for the frames, pressed in the first.</summary>
    public static void Run(KeyCode[] keys, int frames) {
        Input.Down.UnionWith(keys);
        for (int i = 0; i < frames && !Engine.QuitAsked; i++) {
            Input.Held.UnionWith(keys);
            Engine.Frame();
        }
        Input.Held.Clear();
        Input.Down.Clear();
    }

    /// <summary>What the screen would show: in a level its map, top row first, then the rest.</summary>
    public static string Show() {
        var screen = new StringBuilder($"{Application.loadedLevelName} frame {Engine.FrameCount}\n");
        Grid grid = Object.FindObjectOfType<Grid>();
        if (grid != null && grid.Data != null) {
            int width = grid.Data.GetLength(0), height = grid.Data.GetLength(1);
            char[,] map = new char[width, height];
            for (int x = 0; x < width; x++) {
                for (int y = 0; y < height; y++) {
                    Block block = grid.Data[x, y];
                    map[x, y] = block == null ? '.' : block is DestroyableBlock ? '%' : '#';
                }
            }
            void Mark(Vector3 position, char c) {
                Point p = grid.GetPositionInGrid(position);
                if (p.X >= 0 && p.Y >= 0 && p.X < width && p.Y < height) {
                    map[p.X, p.Y] = c;
                }
            }
            WinZone goal = Object.FindObjectOfType<WinZone>();
            if (goal != null) {
                Mark(goal.transform.position, '*');
            }
            Builder builder = Object.FindObjectOfType<Builder>();
            foreach (GameObject preview in new[] { builder?.leftBuildPreview, builder?.rightBuildPreview }) {
                if (preview != null && preview.activeSelf) {
                    Mark(preview.transform.position + new Vector3(0.32f, 0.32f), '+');
                }
            }
            foreach (Character hero in Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Character>()).Where(c => c != null)) {
                char letter = hero.gameObject.name[0];
                Mark(hero.transform.position, hero.IsSelected ? char.ToUpper(letter) : char.ToLower(letter));
            }
            for (int y = height - 1; y >= 0; y--) {
                for (int x = 0; x < width; x++) {
                    screen.Append(map[x, y]);
                }
                screen.Append('\n');
            }
        }
        else {
            screen.Append("shown: " + string.Join(", ", Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.name)) + "\n");
        }
        Image fader = Object.FindObjectOfType<Image>();
        Lamp lamp = Object.FindObjectOfType<Lamp>();
        Player player = Object.FindObjectOfType<Player>();
        Tutorial tutorial = Object.FindObjectOfType<Tutorial>();
        var parts = new List<string>();
        if (fader != null) {
            parts.Add($"fader {fader.color.a:0.00}");
        }
        if (lamp != null) {
            parts.Add($"lamp {lamp.Activity}");
        }
        if (player != null) {
            parts.Add("pause menu " + (player.PauseMenu.gameObject.activeSelf ? "shown" : "hidden"));
        }
        if (tutorial != null) {
            parts.Add($"hint {tutorial.spriteRenderer.color.a:0.00}");
        }
        foreach (BackgroundMusic music in Engine.Objects.Select(o => o.GetComponent<BackgroundMusic>()).Where(m => m != null)) {
            parts.Add($"music {music.Music.volume:0.00}");
        }
        return screen.Append(string.Join(", ", parts)).ToString().TrimEnd();
    }
}
