// Stand-in for the Unity engine: time, input, screen, log, application, drawing, web and saved
// preferences. Drawing is recorded as numbered text lines by Player, not rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine;

public enum KeyCode { Escape, G, O, P }

public enum LogType { Error, Assert, Warning, Log, Exception }

public enum ScaleMode { StretchToFill }

public static class Time
{
    public static float deltaTime { get; internal set; }
}

// A key pressed by the host is held for that one frame
public static class Input
{
    internal static List<KeyCode> _keys = new();
    internal static bool _mouseDown;

    public static Vector3 mousePosition { get; internal set; }

    public static bool GetKey(KeyCode key) => _keys.Contains(key);
    public static bool GetKeyDown(KeyCode key) => _keys.Contains(key);
    public static bool GetMouseButtonDown(int button) => button == 0 && _mouseDown;
}

public static class Screen
{
    public static int width => 800;
    public static int height => 600;
    public static bool showCursor = true;
}

public static class Debug
{
#if DEBUG
    public static bool isDebugBuild => true;
#else
    public static bool isDebugBuild => false;
#endif

    public static void Log(object message) => Write(message.ToString(), "", LogType.Log);
    public static void LogWarning(object message) => Write(message.ToString(), "", LogType.Warning);

    // Each log line goes to standard output, to Player.Log and to the registered callback
    internal static void Write(string condition, string stackTrace, LogType type)
    {
        string line = type == LogType.Log ? condition : type + ": " + condition;
        Console.WriteLine(line);
        Player.Log.Add(line);
        Application._logCallback?.Invoke(condition, stackTrace, type);
    }
}

public static class Application
{
    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    internal static LogCallback _logCallback;

    public static string loadedLevelName { get; internal set; }
    public static bool isPlaying => true;

    public static void RegisterLogCallback(LogCallback handler) => _logCallback = handler;

    // The level is loaded at the end of the frame
    public static void LoadLevel(string name) => Player._levelToLoad = name;
    public static void LoadLevel(int index) => LoadLevel(Player.Scenes[index]);

    public static void Quit()
    {
        Debug.Log("Application quit");
        Player.HasQuit = true;
    }

    public static void OpenURL(string url) => Debug.Log("Opening URL " + url);
}

public static class GUI
{
    public static int depth;
    public static Color color = Color.white;

    public static void DrawTexture(Rect position, Texture image) => DrawTexture(position, image, ScaleMode.StretchToFill, true, 0);

    public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
    {
        if (image != null)
        {
            string turned = GUIUtility._angle == 0 ? "" : " turned " + GUIUtility._angle + " about " + GUIUtility._pivot;
            Player.Draw("Texture " + image.name + " at " + position + " " + color + turned);
        }
    }
}

public static class GUIUtility
{
    internal static float _angle;
    internal static Vector2 _pivot;

    // The angle goes with later draws of the same OnGUI
    public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
    {
        _angle += angle;
        _pivot = pivotPoint;
    }
}

public class GUIStyle
{
    internal string _name;

    public static implicit operator GUIStyle(string name) => new GUIStyle { _name = name };
}

public class GUILayoutOption;

// Layout is not computed: each control is one numbered line
public static class GUILayout
{
    public static void Label(string text) => Player.Draw("Label \"" + text + "\"");

    // Returns the text the host typed into this control's number, else the text given
    public static string TextField(string text)
    {
        text = Player._typedNow.GetValueOrDefault(Player.Drawn.Count + 1, text);
        Player.Draw("TextField \"" + text + "\"");
        return text;
    }

    // True in the frame that the host clicked this control's number
    public static bool Button(string text, params GUILayoutOption[] options) => Player.Draw("Button \"" + text + "\"") == Player._clickedNow;

    public static GUILayoutOption Width(float width) => new GUILayoutOption();
    public static void Space(float pixels) { }
    public static void BeginHorizontal() { }
    public static void EndHorizontal() { }
    public static void BeginArea(Rect screenRect, string text, GUIStyle style) => Player.Draw(style._name + " area at " + screenRect);
    public static void EndArea() { }
}

// Cubes are recorded at their world centre
public static class Gizmos
{
    public static Matrix4x4 matrix = Matrix4x4.identity;
    public static Color color = Color.white;

    public static void DrawCube(Vector3 center, Vector3 size) => Player.Draw("Cube at " + matrix.MultiplyPoint(center) + " size " + size + " " + color);
    public static void DrawWireCube(Vector3 center, Vector3 size) => Player.Draw("Wire cube at " + matrix.MultiplyPoint(center) + " size " + size + " " + color);
}

// A real HTTP GET; the proxy setting (http_proxy, or HttpClient.DefaultProxy) applies
public class WWW
{
    private readonly Task<string> _task;

    public WWW(string url)
    {
        this.url = url;
        _task = new HttpClient().GetStringAsync(url);
    }

    public string url { get; }
    public bool isDone => _task.IsCompleted;
    public string text => _task.IsCompletedSuccessfully ? _task.Result : "";
    public string error => _task.IsFaulted ? _task.Exception.InnerException.Message : null;
}

// Kept as key=value lines in the user's application data folder, so values survive a restart
public static class PlayerPrefs
{
    private static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "playerprefs.txt");

    public static string GetString(string key, string defaultValue) => Load().GetValueOrDefault(key, defaultValue);

    public static void SetString(string key, string value)
    {
        Dictionary<string, string> values = Load();
        values[key] = value;
        File.WriteAllLines(FilePath, values.Select(pair => pair.Key + "=" + pair.Value));
    }

    private static Dictionary<string, string> Load()
    {
        return File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]) : new();
    }
}
