// Stand-in for the Unity engine: the player loop, driven by the host (the example or a test). Not
// engine API: it runs frames, feeds input, records what is drawn and plays the other peer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public static class Player
{
    internal static readonly List<GameObject> _objects = new();
    internal static readonly Dictionary<Object, float> _destroys = new();
    internal static readonly List<KeyValuePair<Component, IEnumerator>> _coroutines = new();
    internal static float _time;
    internal static string _levelToLoad;
    internal static int _clickedNow;
    internal static Dictionary<int, string> _typedNow = new();

    private static List<KeyCode> _keys = new();
    private static bool _mouseDown;
    private static int _clicked;
    private static Dictionary<int, string> _typed = new();
    private static readonly NetworkPlayer _other = new NetworkPlayer { _id = 1 };

    // The scene names in build order, and what builds a scene's objects by its name
    public static string[] Scenes = new string[0];
    public static Action<string> BuildScene = name => { };

    public static List<string> Drawn { get; private set; } = new();
    public static List<string> Log { get; } = new();
    public static bool HasQuit { get; internal set; }

    // The master server's list, where the host can put the other players' games
    public static List<HostData> Hosts => MasterServer._hosts;

    // Input for the next frame
    public static void Press(KeyCode key) => _keys.Add(key);
    public static void Click() => _mouseDown = true;
    public static void MoveMouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);
    public static void ClickControl(int number) => _clicked = number;
    public static void Type(int number, string text) => _typed[number] = text;

    // The other player connects to this server; refused past maxConnections
    public static bool Join()
    {
        if (!Network.isServer || Network._connections >= Network.maxConnections)
        {
            Debug.Log("The other player was refused");
            return false;
        }
        Network._connections++;
        SendAll("OnPlayerConnected", _other);
        return true;
    }

    // The other player leaves: a server loses its client, a client its server
    public static void Leave()
    {
        if (Network.isClient)
        {
            Network._isClient = false;
            SendAll("OnDisconnectedFromServer", NetworkDisconnection.LostConnection);
        }
        else if (Network._connections > 0)
        {
            Network._connections--;
            SendAll("OnPlayerDisconnected", _other);
        }
    }

    public static void Frame(float deltaTime = 0.02f)
    {
        Time.deltaTime = deltaTime;
        _time += deltaTime;
        (Input._keys, Input._mouseDown, _clickedNow, _typedNow) = (_keys, _mouseDown, _clicked, _typed);
        (_keys, _mouseDown, _clicked, _typed) = (new(), false, 0, new());

        foreach (MonoBehaviour script in Scripts())
        {
            if (!script._started)
            {
                script._started = true;
                Send(script, "Start");
            }
            Send(script, "Update");
        }

        // Coroutines resume after Update, waiting while a yielded WWW is not done
        List<Component> live = Live();
        foreach (KeyValuePair<Component, IEnumerator> coroutine in _coroutines.ToArray())
        {
            WWW www = coroutine.Value.Current as WWW;
            if (!live.Contains(coroutine.Key) || (www == null || www.isDone) && !Resume(coroutine.Value))
            {
                _coroutines.Remove(coroutine);
            }
        }

        Drawn = new();
        foreach (MonoBehaviour script in Scripts())
        {
            GUI.color = Color.white;
            GUIUtility._angle = 0;
            Send(script, "OnGUI");
            Gizmos.matrix = Matrix4x4.identity;
            Send(script, "OnDrawGizmos");
        }

        foreach (KeyValuePair<Object, float> destroy in new Dictionary<Object, float>(_destroys))
        {
            if (destroy.Value <= _time)
            {
                _destroys.Remove(destroy.Key);
                Remove(destroy.Key);
            }
        }

        // Every object not kept by DontDestroyOnLoad goes, then the host builds the level
        if (_levelToLoad != null)
        {
            Application.loadedLevelName = _levelToLoad;
            _levelToLoad = null;
            _objects.FindAll(o => !o._keep).ForEach(Remove);
            BuildScene(Application.loadedLevelName);
        }
    }

    // Destroys every object and clears the engine's state, for tests
    public static void Reset()
    {
        Array.ForEach(_objects.ToArray(), Remove);
        _levelToLoad = null;
        Frame();
        _destroys.Clear();
        Input.mousePosition = Vector3.zero;
        Network._isServer = Network._isClient = false;
        Network._connections = Network.maxConnections = 0;
        NetworkView._buffered.Clear();
        MasterServer._hosts.Clear();
        MasterServer.ClearHostList();
        Application._logCallback = null;
        Application.loadedLevelName = null;
        Log.Clear();
        HasQuit = false;
    }

    internal static int Draw(string line)
    {
        Drawn.Add(Drawn.Count + 1 + " " + line.Replace("\n", "\\n"));
        return Drawn.Count;
    }

    // Live components on active objects
    internal static List<Component> Live()
    {
        List<Component> live = new();
        _objects.FindAll(o => o._active).ForEach(o => live.AddRange(o._components));
        return live;
    }

    internal static void SendAll(string message, object argument) => Scripts().ForEach(script => Send(script, message, argument));

    // Awake once, then OnEnable, as an object becomes active; OnDisable as it goes inactive
    internal static void Wake(Component component, bool active)
    {
        if (active && !component._awoken)
        {
            component._awoken = true;
            Send(component, "Awake");
        }
        if (component is Behaviour behaviour && behaviour.enabled)
        {
            Send(component, active ? "OnEnable" : "OnDisable");
        }
    }

    // Messages and RPCs are found by name, public or not, as the engine does
    internal static MethodInfo Method(Component component, string name) => component.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    internal static void Send(Component component, string message, params object[] args)
    {
        MethodInfo method = Method(component, message);
        if (method != null)
        {
            Call(component, method, args);
        }
    }

    // An exception is logged with its stack trace, and the frame goes on
    internal static void Call(Component component, MethodInfo method, object[] args)
    {
        try
        {
            method.Invoke(component, args);
        }
        catch (TargetInvocationException e)
        {
            LogException(e.InnerException);
        }
    }

    private static bool Resume(IEnumerator routine)
    {
        try
        {
            return routine.MoveNext();
        }
        catch (Exception e)
        {
            LogException(e);
            return false;
        }
    }

    private static void LogException(Exception e) => Debug.Write(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception);

    private static List<MonoBehaviour> Scripts() => Live().FindAll(c => c is MonoBehaviour b && b.enabled).ConvertAll(c => (MonoBehaviour)c);

    private static void Remove(Object obj)
    {
        if (obj is GameObject gameObject)
        {
            Transform transform = gameObject.transform;
            if (_objects.Remove(gameObject))
            {
                // Children go with their parent
                _objects.FindAll(o => o.transform.parent == transform).ForEach(Remove);
                Array.ForEach(gameObject._components.ToArray(), Remove);
            }
        }
        else if (obj is Component component && component.gameObject._components.Remove(component))
        {
            if (component.gameObject._active && component is Behaviour behaviour && behaviour.enabled)
            {
                Send(component, "OnDisable");
            }
            if (component._awoken)
            {
                Send(component, "OnDestroy");
            }
        }
    }
}
