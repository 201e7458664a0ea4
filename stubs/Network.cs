// Stand-in for the Unity engine's networking: this peer lives in this process, and the host plays
// the other peer through Player. The master server's hosts live in this process's list.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;

namespace UnityEngine;

public enum RPCMode { Server, Others, All, OthersBuffered, AllBuffered }

public enum NetworkDisconnection { LostConnection, Disconnected }

public struct NetworkPlayer
{
    internal int _id;

    public override string ToString() => _id.ToString();
}

public class HostData
{
    public string gameType;
    public string gameName;
    public string comment;
    public int connectedPlayers;
    public int playerLimit;
}

public static class Network
{
    internal static bool _isServer;
    internal static bool _isClient;
    internal static int _connections;

    public static bool isServer => _isServer;
    public static bool isClient => _isClient;
    public static int maxConnections { get; set; }

    // The server is player 0, its client player 1
    public static NetworkPlayer player => new NetworkPlayer { _id = _isClient ? 1 : 0 };

    public static void InitializeServer(int connections, int listenPort, bool useNat)
    {
        _isServer = true;
        maxConnections = connections;
        Debug.Log("Server started on port " + listenPort + " for " + connections + " players" + (useNat ? " with NAT punchthrough" : ""));
    }

    // True when a local interface has a public IPv4 address
    public static bool HavePublicAddress()
    {
        return NetworkInterface.GetAllNetworkInterfaces().SelectMany(i => i.GetIPProperties().UnicastAddresses).Any(unicast =>
        {
            IPAddress address = unicast.Address;
            byte[] b = address.GetAddressBytes();
            return address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(address)
                && !(b[0] == 10 || b[0] == 169 && b[1] == 254 || b[0] == 172 && b[1] >= 16 && b[1] < 32 || b[0] == 192 && b[1] == 168);
        });
    }

    /// <summary>
    /// Connects by game name to a fixed port 25004, where Unity connects to the address and port
    /// that the host data records.
    /// </summary>
    public static void Connect(HostData hostData) => Connect(hostData.gameName, 25004);

    public static void Connect(string host, int remotePort)
    {
        _isClient = true;
        Debug.Log("Connected to " + host + ":" + remotePort);
    }

    public static void Disconnect()
    {
        bool wasClient = _isClient;
        _isServer = _isClient = false;
        _connections = 0;
        Debug.Log("Disconnected");
        if (wasClient)
        {
            Player.SendAll("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
        }
    }

    // The copy is made on this peer; the call is buffered for peers that connect later
    public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
    {
        NetworkView._buffered.Add(new KeyValuePair<int, string>(player._id, "Instantiate " + prefab.name));
        Debug.Log("Network instantiated " + prefab.name + " at " + position);
        return Object.Instantiate(prefab, position, rotation);
    }

    public static void Destroy(GameObject gameObject)
    {
        Debug.Log("Network destroyed " + gameObject.name);
        Object.Destroy(gameObject);
    }

    public static void RemoveRPCs(NetworkPlayer playerToRemove) => NetworkView._buffered.RemoveAll(call => call.Key == playerToRemove._id);
}

public class NetworkView : Behaviour
{
    // Buffered calls by sender, kept for peers that connect later
    internal static readonly List<KeyValuePair<int, string>> _buffered = new();

    // Runs the [RPC] method on this object's scripts when the mode includes this peer
    public void RPC(string name, RPCMode mode, params object[] args)
    {
        if (mode >= RPCMode.OthersBuffered)
        {
            // Only the sender and the method name are recorded, and the arguments are dropped,
            // where Unity buffers the whole call.
            _buffered.Add(new KeyValuePair<int, string>(Network.player._id, name));
        }
        if (mode == RPCMode.All || mode == RPCMode.AllBuffered || mode == RPCMode.Server && Network.isServer)
        {
            foreach (Component component in gameObject._components.ToArray())
            {
                MethodInfo method = Player.Method(component, name);
                if (method != null && method.IsDefined(typeof(RPC)))
                {
                    Player.Call(component, method, args);
                }
            }
        }
    }
}

public static class MasterServer
{
    internal static readonly List<HostData> _hosts = new();
    private static HostData[] _received = new HostData[0];

    public static void RegisterHost(string gameTypeName, string gameName, string comment)
    {
        _hosts.Add(new HostData { gameType = gameTypeName, gameName = gameName, comment = comment, connectedPlayers = 1, playerLimit = Network.maxConnections + 1 });
        Debug.Log("Registered host " + gameName + " (" + comment + ") as " + gameTypeName);
    }

    /// <summary>
    /// Fills the list at once from this process's hosts, where in Unity the master server answers
    /// the request later.
    /// </summary>
    public static void RequestHostList(string gameTypeName) => _received = _hosts.FindAll(host => host.gameType == gameTypeName).ToArray();
    public static HostData[] PollHostList() => _received;
    public static void ClearHostList() => _received = new HostData[0];
}
