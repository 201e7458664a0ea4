using UnityEngine;

// Loads a level on every peer; kept across level loads
[AddComponentMenu("Miscellaneous/Network Level Loader")]
[RequireComponent(typeof(NetworkView))]
public class NetworkLevelLoader : BaseScript
{
    public static NetworkLevelLoader Instance { get; private set; }

    public void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
    }

    // Buffered, so a peer that connects later loads the level too
    public void LoadLevel(string level)
    {
        networkView.RPC("LoadLevelRPC", RPCMode.AllBuffered, level);
    }

    [RPC]
    private void LoadLevelRPC(string level)
    {
        Application.LoadLevel(level);
    }
}
