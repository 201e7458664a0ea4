/*
 * Runs the first screen: it starts a version check, fades in the title and sends a load event
 * under a fresh random analytics ID. Each GUI pass draws the background and every ScreenElement in
 * the scene. A left click opens the automatch scene, P opens the network menu, and Escape
 * disconnects and quits.
 */
using System;
using UnityEngine;
using System.Collections;


[AddComponentMenu("Gui/Splash Screen")]
public class SplashScreen : BaseGUI {
	
	public ScreenElement TitleElement;
	public ScreenElement Way;
	public ScreenElement Mouse;
	public Texture Background;

	/// <summary>
	/// Reads the version from the file's first line and a download link from the second; any
	/// version other than 1.2 is stored on VersionUpdateScreen and that scene is loaded.
	/// </summary>
	private static IEnumerator VersionCheck() {
		WWW www = new WWW("http://www.gamesite.example/version.txt");
		yield return www;
		
		if (www.error == null) {
			// Carriage returns are removed so CRLF and LF files split into the same lines.
			string [] lines = www.text.Replace("\r", "").Split('\n');
			if (lines.Length < 2) {
				Debug.LogWarning("Expected at least 2 lines in way version file but received only " + lines.Length + ".");
				yield break;
			}
			string serverVersion = lines[0];
			string downloadLink = lines[1];
			if (serverVersion != "1.2") {
                VersionUpdateScreen.ServerVersion = serverVersion;
				Uri downloadUri;
				// The link is stored only if it parses as an absolute http or https URI; otherwise
				// the update screen keeps its default link.
				if (Uri.TryCreate(downloadLink.Trim(), UriKind.Absolute, out downloadUri)
					&& (downloadUri.Scheme == Uri.UriSchemeHttp || downloadUri.Scheme == Uri.UriSchemeHttps)) {
					VersionUpdateScreen.DownloadLink = downloadLink;
				}
				else {
					Debug.LogWarning("Ignoring download link that is not an http or https URL: " + downloadLink);
				}
				Application.LoadLevel( "Version Update Screen" );
			}
			else
            {
                Debug.Log("Version check passed.");
            }
		}
		else {
			Debug.LogWarning("Failed fetching Way version number from URL " + www.url + ": " + www.error);
		}
	}

	public void Start()
	{
        StartCoroutine(VersionCheck());
		if (TitleElement != null)
		{
			TitleElement.StartFadeIn ();
		}
        
		// This probably belongs somewhere else, but Splash is also the first thing that gets loaded from script
        Mixpanel.DistinctID = System.Guid.NewGuid().ToString();
        Mixpanel.SendEvent("game_loaded");
    }

    

	public void OnGUI()
	{
        GUI.DrawTexture(
                new Rect(0, 0, Screen.width, Screen.height),
                Background);
		foreach (ScreenElement element in FindObjectsOfType(typeof(ScreenElement))) {
			element.DoGUI();
		}

		if (Input.GetMouseButtonDown(0)) {
            Application.LoadLevel("Automatch Screen");
        }
		else if (Input.GetKeyDown(KeyCode.P))
		{
			Application.LoadLevel("Network Menu");
		}
	}		

	public void Update() {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (Network.isServer || Network.isClient)
				Network.Disconnect();
			Application.Quit();
		}
	}

    
}
