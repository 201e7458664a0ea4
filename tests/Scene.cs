using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine with the example's scenes, and web requests sent to a
// closed local port
public abstract class Scene
{
    protected Scene()
    {
        Player.Reset();
        Player.Scenes = Program.Scenes;
        Player.BuildScene = Program.BuildScene;
        Serve(null);
    }

    // Loads the level at the end of one frame
    protected static void Load(string level)
    {
        Application.LoadLevel(level);
        Player.Frame();
    }

    protected static T Add<T>(string name = "") where T : Component, new() => new GameObject(name).AddComponent<T>();

    protected static int Count<T>() => UnityEngine.Object.FindObjectsOfType(typeof(T)).Length;

    protected static bool Logged(string text) => Player.Log.Exists(line => line.Contains(text));

    // The number of the first drawn line that holds the text, 0 when none does
    protected static int Drawn(string text) => Player.Drawn.FindIndex(line => line.Contains(text)) + 1;

    protected static void Click(string control)
    {
        Player.ClickControl(Drawn(control));
        Player.Frame();
    }

    // Sends web requests to a proxy on 127.0.0.1 that answers the body for ten seconds, or to a
    // closed port when the body is null
    protected static void Serve(string body)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        if (body == null)
        {
            listener.Stop();
            return;
        }
        Task.Delay(10000).ContinueWith(t => listener.Stop());
        Task.Run(() =>
        {
            // Accept throws once the listener stops
            while (true)
            {
                using TcpClient client = listener.AcceptTcpClient();
                using StreamReader request = new StreamReader(client.GetStream());
                while (!string.IsNullOrEmpty(request.ReadLine()))
                {
                }
                client.GetStream().Write(System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nConnection: close\r\nContent-Length: " + body.Length + "\r\n\r\n" + body));
            }
        });
    }

    // Runs frames in real time until the condition holds, for at most ten seconds
    protected static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 1000 && !done(); i++)
        {
            Player.Frame();
            Thread.Sleep(10);
        }
    }
}
