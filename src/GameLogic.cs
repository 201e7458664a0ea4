using UnityEngine;

// Implements core game logic
[AddComponentMenu("Miscellaneous/Game Logic")]
public class GameLogic : BaseScript
{
    /// <summary>
    /// Set while enabled and cleared when disabled, so it is null between levels.
    /// </summary>
    public static GameLogic Current { get; private set; }
    
	public GameObject SnowCharacterPrefab;
	public GameObject SandCharacterPrefab;
	
	// Controls if the two characters will swap; for debugging
	public bool SwapControlledCharacters;
	
	// Controls whether the "other character" is displayed as semi-transparent
	public bool OtherCharacterShadow = true;
	
    // Controls whether the character transformation effect should be triggered
    public bool EnableCharacterTransformationEffect;

    // The name of the next scene to load when both characters are done
    public string NextScene;
    
    // Whether the characters have both reached a cool zone
    private readonly int[] _whoReached = { -1, -1 };
	
    // Called when the object is enabled
    public void OnEnable()
    {
        Current = this;
    }
    
    // Called when the object is disabled
    public void OnDisable()
    {
        Current = null;
    }
	
	// Called to start the game
	public void Start()
	{
        // With no session yet, a local server is started with zero client slots. Network.isServer
        // is then true, so this machine plays the server's character.
        if (!Network.isClient && !Network.isServer)
        {
            Network.InitializeServer(0, 25004, false);
        }
        
        // New connections are refused once a level is running.
        Network.maxConnections = 0;
		
		// Spawn the local character
		SpawnCharacter(GetLocalCharacter());

        // The same string is stored as the last checkpoint and sent as the event name.
        string lastCheckpoint = "level_loaded " + Application.loadedLevelName;
        MixpanelEventAction.LastCheckpoint = lastCheckpoint;
        Mixpanel.SendEvent(lastCheckpoint);
    }
	
	public void Update()
	{
		// For debugging; force spawn remote character
		if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.P) && CharacterLogic.RemoteCharacter == null)
		{
			SpawnCharacter(GetRemoteCharacter());
		}
        
        // For debugging; swap which characters the user controls
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.O))
        {
            SwapControlledCharacters = !SwapControlledCharacters;
        }
	}
    
    public void OnPlayerDisconnected(NetworkPlayer player)
    {
        // Removes the departed player's buffered RPCs so they are not replayed to anyone who
        // connects later.
        Network.RemoveRPCs(player);
        
        // Destroy the remote player when it disconnects
        CharacterLogic remoteChar = CharacterLogic.RemoteCharacter;
        if (remoteChar != null)
        {
            Network.Destroy(remoteChar.gameObject);
        }
    }
    
    public void OnDisconnectedFromServer(NetworkDisconnection info)
    {
        // Destroy the remote player when we disconnect from the server
        CharacterLogic remoteChar = CharacterLogic.RemoteCharacter;
        if (remoteChar != null)
        {
            // After a disconnect there is no session left to carry a networked destroy, so the
            // copy is removed locally.
            Destroy(remoteChar.gameObject);
        }
    }
	
	public WhichCharacter GetLocalCharacter()
	{
		// The server plays Snow and the client plays Sand unless SwapControlledCharacters is set.
		if (SwapControlledCharacters)
		{
			return Network.isServer == true ? WhichCharacter.Sand : WhichCharacter.Snow;
		}
		else
		{
			return Network.isServer == true ? WhichCharacter.Snow : WhichCharacter.Sand;
		}
	}
	
	public WhichCharacter GetRemoteCharacter()
	{
		return GetLocalCharacter().Other();
	}
	
	public GameObject SpawnCharacter(WhichCharacter whichCharacter)
	{
		// Get the prefab to spawn
		GameObject prefab = GetCharacterPrefabFor(whichCharacter);
        if (prefab != null)
		{
			// Spawn the character using that prefab and return the spawned object
			Vector3 pos = GetSpawnPosition(whichCharacter);
            // Instantiated over the network in group 0 so the other peer also gets a copy.
            return (GameObject)Network.Instantiate(prefab, pos, new Quaternion(), 0);
        }
		
		// Return null otherwise
		return null;
    }
    
    public void ReachCutScene(WhichCharacter which)
    {
        // This method only makes sense on the server machine.
        if (Network.isClient) return;

        // Indexed by the WhichCharacter value, which must be 0 or 1 for this two-slot array. Each
        // slot starts at -1, so it reaches 0 on that character's first report.
        _whoReached[(int)which]++;
        for (int i = 0; i < _whoReached.Length; i++)
        {
            // Return if at least one character has not reached the goal yet.
            if (_whoReached[i] < 0) return;
        }

        // All characters have reached the goal. So we move to the next level
        if (!string.IsNullOrEmpty(NextScene))
        {
            NetworkLevelLoader.Instance.LoadLevel(NextScene);
        }
    }
	
	private GameObject GetCharacterPrefabFor(WhichCharacter whichCharacter)
	{
		return whichCharacter == WhichCharacter.Snow ? SnowCharacterPrefab : SandCharacterPrefab;
	}
	
	// Returns the spawn position to use for the specified character
	private static Vector3 GetSpawnPosition(WhichCharacter whichCharacter)
	{
		// Loop through the candidate spawn points and choose the one with the highest priority
		Vector3 pos = Vector3.zero;
        // Starting at int.MinValue lets any matching point win. On equal priority the first point
        // found is kept, and with no matching point the character spawns at the origin.
        int priority = int.MinValue;
		foreach (SpawnPoint spawnPoint in FindObjectsOfType(typeof(SpawnPoint)))
		{
			if (spawnPoint.Character == whichCharacter && spawnPoint.Priority > priority)
			{
				pos = spawnPoint.transform.position;
				priority = spawnPoint.Priority;
			}
		}
		
		// Return the found position
		return pos;
	}
}
