/*
 * Tells the player a newer version exists: it draws the background and a box of LayoutWidth by
 * LayoutHeight centered on screen, holding a message, a download button that opens DownloadLink
 * and quits, and a quit button; Escape also quits.
 */
using System;
using UnityEngine;

[AddComponentMenu("Gui/Version Update Screen")]
public class VersionUpdateScreen : BaseGUI {

    public Texture Background;
    public string MessageTextFormat;
    public string DownloadButtonText;
    public string QuitButtonText;
    public float LayoutWidth = 200;
    public float LayoutHeight = 200;

    /// <summary>
    /// The splash version check sets both before loading this scene; DownloadLink keeps this
    /// default when the received link is rejected.
    /// </summary>
    public static string ServerVersion = "1.0";
    public static string DownloadLink = "http://www.gamesite.example";

    public void OnGUI()
    {
        GUI.DrawTexture(
                new Rect(0, 0, Screen.width, Screen.height),
                Background);

        var rect = new Rect((Screen.width - LayoutWidth) / 2f, (Screen.height - LayoutHeight) / 2f,
                            LayoutWidth, LayoutHeight);

        GUILayout.BeginArea(rect, string.Empty, "Box");
        // The {0} placeholder in MessageTextFormat receives ServerVersion.
        GUILayout.Label(string.Format(MessageTextFormat, ServerVersion));
        if (GUILayout.Button(DownloadButtonText))
        {
            Application.OpenURL(DownloadLink);
            Application.Quit();
        }
        if (GUILayout.Button(QuitButtonText))
        {
            Application.Quit();
        }
        GUILayout.EndArea();
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

}
