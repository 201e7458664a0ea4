/*
 * Shows the lobby for two-player network games: the player hosts a level, registering it with the
 * master server, or joins a listed host or a typed address. Once hosting or connected, only a
 * waiting message shows; the host loads the chosen level when a client connects or when G is
 * pressed. Escape disconnects and returns to scene 0.
 */
using System.Text;
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Gui/Network Menu")]
public class NetworkMenu : BaseGUI {
	
	public string GameTypeName;
	public string GameName;
	public string[] LevelOptions;
	public Texture Background;
	
	private string _levelToLoad;
	
	public NetworkMenu() {
	}
	
	public void Start() {
		RefreshHostList();
	}
	
	public void OnGUI() {
		// Draw background
		GUI.DrawTexture(
				new Rect(0, 0, Screen.width, Screen.height),
				Background);
		
		// If we're already connected, there should be nothing to do here now, just wait.
		if (Network.isServer) {
			GUILayout.Label( "Started server.\nWaiting for client to connect." );
			if (Input.GetKeyDown(KeyCode.G))
			{
				NetworkLevelLoader.Instance.LoadLevel( _levelToLoad );
			}
			return;
		} else if (Network.isClient) {
			GUILayout.Label( "Connected to server.\nWaiting for server to start game." );
			return;
		}
		
		GUILayout.Label("Host a game:");
		GameName = GUILayout.TextField(GameName);
		
		// Numbering starts at 1; only the first entry's button reads Start and each later one
		// Resume, so the order of LevelOptions decides which level comes first.
		int level = 1;
		foreach (string levelName in LevelOptions)
		{
			GUILayout.BeginHorizontal();
			
			string levelSelectText = level == 1 ? "Start" : "Resume";
			if (GUILayout.Button( levelSelectText, GUILayout.Width(75)))
			{
				_levelToLoad = levelName;
				
				// Use NAT punchthrough if no public IP present
				Network.InitializeServer(1, 25004, !Network.HavePublicAddress());
				MasterServer.RegisterHost(GetFullGameTypeName(), GameName, levelName);
				// EndHorizontal before break keeps the Begin and End layout calls paired.
				GUILayout.EndHorizontal();
				break;
			}
			
			GUILayout.Label("Level " + level);
			GUILayout.EndHorizontal();				
			level++;
		}
		
		GUILayout.Space(20);
		
		GUILayout.Label("Connect to:");
		
		HostData[] hostList = MasterServer.PollHostList();
		if (hostList.Length > 0) {
			foreach (var element in hostList) {
				GUILayout.BeginHorizontal ();
				if (element.connectedPlayers >= element.playerLimit) {
					GUILayout.Label(element.comment + "(full)");
				} else {
					if (GUILayout.Button(element.gameName)) {
						Network.Connect(element);
						GUILayout.EndHorizontal();
						break;
					}
					GUILayout.Label(element.comment);
				}
				GUILayout.EndHorizontal();
			}
		} else {
			GUILayout.Label("(no hosts found)");
		}
		
		if (GUILayout.Button ("Refresh List"))
			RefreshHostList();
		
		GUILayout.Space(20);
		
		GUILayout.Label("Direct connect:");
		// The typed address is saved on every change, so it persists between runs.
		string lastHost = PlayerPrefs.GetString ("DirectConnectHost", string.Empty);
		string newHost = GUILayout.TextField(lastHost);
		if (lastHost != newHost)
			PlayerPrefs.SetString("DirectConnectHost", newHost);
		if (GUILayout.Button ("Connect"))
			Network.Connect(newHost, 25004);
		
		
	}
	
	public void Update() {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (Network.isServer || Network.isClient)
				Network.Disconnect();
			Application.LoadLevel(0);
		}
	}
	
	/// <summary>
	/// Runs on the host; it loads _levelToLoad, which the Start or Resume button set before the
	/// server started.
	/// </summary>
	public void OnPlayerConnected(NetworkPlayer player) {
		NetworkLevelLoader.Instance.LoadLevel( _levelToLoad );
		Mixpanel.SendEvent("private_game_started");
	}
	
	private void RefreshHostList() {
		// Clear before refreshing
		MasterServer.ClearHostList ();
		MasterServer.RequestHostList(GetFullGameTypeName());
	}
	
	private string GetFullGameTypeName() {
		// The suffix is part of both the registered and the requested game type name, so only
		// hosts with the same suffix appear in the list.
		return this.GameTypeName + " 1.2";
	}
	
}
