// The start: a text-mode player that plays the engine's part. It builds each scene's objects as
// the editor would have, reads one command a line, and prints the log and each frame's drawing.
using System;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Seconds per frame; each Frame call advances by it and the thread sleeps as long, so 50
    /// frames make one second.
    /// </summary>
    private const float Step = 0.02f;

    // The scene names in build order
    public static readonly string[] Scenes = { "Splash Screen", "Network Menu", "Version Update Screen", "Automatch Screen", "Level 1", "Level 2" };

    public static void Main()
    {
        // Both must be set before LoadLevel(0), which looks the name up in Player.Scenes; the load
        // is only queued for the end of a frame, so the Frame below loads the splash screen and
        // Run(1) prints its drawing.
        Player.Scenes = Scenes;
        Player.BuildScene = BuildScene;
        Application.LoadLevel(0);
        Player.Frame(Step);
        Run(1);

        string line;
        while (!Player.HasQuit && (line = Console.ReadLine()) != null)
        {
            // At most three words, so "type 2 hello world" keeps "hello world" as the text; a
            // blank line leaves words[0] empty and falls to the default case.
            string[] words = line.Trim().Split(' ', 3);
            int frames = 1;
            try
            {
                switch (words[0])
                {
                    case "key": Player.Press(Enum.Parse<KeyCode>(words[1], true)); break;
                    case "click": Player.Click(); break;
                    case "mouse": Player.MoveMouse(Number(words[1]), Number(words[2])); break;
                    case "button": Player.ClickControl(int.Parse(words[1])); break;
                    case "type": Player.Type(int.Parse(words[1]), words.Length > 2 ? words[2] : ""); break;
                    // Seconds become whole frames, at least one: "wait 0.5" gives 0.5 / 0.02 = 25
                    // frames, and "wait 0" still runs one.
                    case "wait": frames = Math.Max(1, (int)Math.Round(Number(words[1]) / Step)); break;
                    case "join": Player.Join(); break;
                    case "leave": Player.Leave(); break;
                    default: throw new FormatException();
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("commands: key NAME | click | mouse X Y | button N | type N TEXT | wait SECONDS | join | leave");
                continue;
            }
            Run(frames);
        }
    }

    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    // Runs the frames in real time, so a web request can answer, then prints the numbered lines
    // that the last one drew, under the level it drew in
    private static void Run(int frames)
    {
        // The name is taken before each frame because a load requested during a frame happens at
        // its end, so the heading names the level whose objects drew the printed lines.
        string level = Application.loadedLevelName;
        for (int i = 0; i < frames && !Player.HasQuit; i++)
        {
            level = Application.loadedLevelName;
            Player.Frame(Step);
            // Real sleeping gives HttpClient time to finish a WWW request, whose isDone is only
            // polled.
            Thread.Sleep(TimeSpan.FromSeconds(Step));
        }
        Console.WriteLine("-- " + level + " --");
        Player.Drawn.ForEach(Console.WriteLine);
    }

    // Missing art: a blank, named placeholder
    private static Texture Blank(string name) => new Texture { name = name };

    /// <summary>
    /// The GameObject constructor registers the object and adds its Transform, and AddComponent
    /// adds RequireComponent types first, so CameraLogic also gets a Camera and NetworkLevelLoader
    /// a NetworkView.
    /// </summary>
    private static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    // Creates the objects that the scene holds, with the fields a designer would set
    public static void BuildScene(string name)
    {
        if (name == "Splash Screen")
        {
            Add<ErrorReporter>("Error Reporter");
            Add<NetworkLevelLoader>("Network Level Loader");
            SplashScreen splash = Add<SplashScreen>(name);
            splash.Background = Blank("splash background");
            splash.TitleElement = Element("title", 200, Element("subtitle", 320), Element("mouse hint", 440));
        }
        else if (name == "Network Menu")
        {
            NetworkMenu menu = Add<NetworkMenu>(name);
            menu.GameTypeName = "SnowAndSand";
            menu.GameName = "My game";
            menu.LevelOptions = new[] { "Level 1", "Level 2" };
            menu.Background = Blank("menu background");
        }
        else if (name == "Version Update Screen")
        {
            VersionUpdateScreen update = Add<VersionUpdateScreen>(name);
            update.Background = Blank("update background");
            update.MessageTextFormat = "Version {0} is out. Please download it.";
            update.DownloadButtonText = "Download";
            update.QuitButtonText = "Quit";
        }
        else if (name != "Automatch Screen")
        {
            BuildLevel(name == "Level 1" ? "Level 2" : "");
        }
    }

    // The title fades in, holds and fades out, then the animated elements fade in
    private static ScreenElement Element(string name, float y, params ScreenElement[] next)
    {
        ScreenElement element = Add<ScreenElement>(name);
        // Rects are in the 1024 by 768 design space: x 312 plus half of the width 400 centres each
        // element at 512.
        element.TextureRect = new Rect(312, y, 400, 100);
        element.TexFrames = new[] { Blank(name + " 1"), Blank(name + " 2") };
        element.IsPlaying = next.Length == 0;
        element.FadeTime = 0.5f;
        element.NextPause = 1;
        element.NextScreens = next;
        return element;
    }

    private static void BuildLevel(string nextScene)
    {
        GameLogic game = Add<GameLogic>("Game Logic");
        game.SnowCharacterPrefab = Character(WhichCharacter.Snow);
        game.SandCharacterPrefab = Character(WhichCharacter.Sand);
        game.NextScene = nextScene;
        // Snow gets two points of different priority (1 at x -3, 0 at x -5), and Sand gets one at
        // x 3.
        SpawnPoint(WhichCharacter.Snow, 1, -3);
        SpawnPoint(WhichCharacter.Snow, 0, -5);
        SpawnPoint(WhichCharacter.Sand, 0, 3);

        // The stub camera gives 60 pixels per unit (600 / 2 / 5), so the Sand point at x 3 lands
        // at screen x 400 + 180 = 580.
        Add<CameraLogic>("Main Camera").transform.position = new Vector3(0, 0, -10);
        Add<CharacterGUI>("Character GUI");
        Cursor cursor = Add<Cursor>("Cursor");
        // Each public Texture field of Cursor gets a blank named after the field; AddComponent has
        // already filled the string and array fields with empties.
        foreach (FieldInfo field in typeof(Cursor).GetFields())
        {
            if (field.FieldType == typeof(Texture))
            {
                field.SetValue(cursor, Blank(field.Name));
            }
        }

        Add<AttachToCharacter>("Lantern").LocalPosition = new Vector3(0, 1, 0);
        Add<LockZAxis>("Crate").transform.position = new Vector3(1, 0, 2);
        Add<FogPlane>("Fog Plane").ScrollSpeed = new Vector2(0.1f, 0);
    }

    // A prefab: an inactive object that Network.Instantiate copies
    private static GameObject Character(WhichCharacter which)
    {
        GameObject prefab = new GameObject(which.ToString());
        // The object is deactivated before the script is added, so the prefab's CharacterLogic is
        // neither woken nor found; Instantiate's copy is active and keeps WhichCharacter.
        prefab.SetActive(false);
        prefab.AddComponent<CharacterLogic>().WhichCharacter = which;
        return prefab;
    }

    private static void SpawnPoint(WhichCharacter which, int priority, float x)
    {
        SpawnPoint point = Add<SpawnPoint>(which + " Spawn Point");
        point.Character = which;
        point.Priority = priority;
        point.transform.position = new Vector3(x, 0, 0);
    }
}
