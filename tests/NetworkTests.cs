/*
 * Drives the network menu through frames and clicks to check hosting, the host list, direct
 * connection and leaving. Menu reaches it from the splash screen by pressing P, and Click finds a
 * control by the first drawn line holding its text, then runs one frame.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class NetworkTests : Scene
{
    // The menu, reached from the splash screen as a player would, with its level loader
    private static void Menu()
    {
        // The first frame after P loads the menu at its end, and the second lets the menu's
        // scripts start and draw.
        Load("Splash Screen");
        Player.Press(KeyCode.P);
        Player.Frame();
        Player.Frame();
    }

    [Theory]
    [InlineData("Start", "Level 1", true)]
    [InlineData("Resume", "Level 2", false)]
    public void HostedLevelLoadsWhenOtherPlayerJoinsOrOnG(string button, string level, bool joins)
    {
        Menu();
        Click(button);
        // Hosting registers one game whose comment names the level to load and which allows two
        // players.
        HostData host = Assert.Single(Player.Hosts);
        Assert.Equal(("SnowAndSand 1.2", "My game", level, 2), (host.gameType, host.gameName, host.comment, host.playerLimit));
        Player.Frame();
        Assert.Equal(2, Drawn("Started server."));
        if (joins)
        {
            Assert.True(Player.Join());
        }
        else
        {
            Player.Press(KeyCode.G);
        }
        Player.Frame();
        Assert.Equal(level, Application.loadedLevelName);
        // The started event is logged only when a player actually joins, since G loads without
        // one, and the load leaves a single level loader.
        Assert.Equal(joins, Logged("private_game_started"));
        Assert.Equal(1, Count<NetworkLevelLoader>());
    }

    [Fact]
    public void ListsHostsOfThisGameAndJoinsOne()
    {
        Menu();
        Assert.Equal(9, Drawn("(no hosts found)"));
        Player.Hosts.Add(new HostData { gameType = "SnowAndSand 1.2", gameName = "Open", comment = "Level 1", connectedPlayers = 1, playerLimit = 2 });
        Player.Hosts.Add(new HostData { gameType = "SnowAndSand 1.2", gameName = "Busy", comment = "Level 2", connectedPlayers = 2, playerLimit = 2 });
        Player.Hosts.Add(new HostData { gameType = "SnowAndSand 1.1", gameName = "Old", comment = "Level 1", connectedPlayers = 1, playerLimit = 2 });
        Click("Refresh List");
        Player.Frame();
        Assert.Equal(new[] { "9 Button \"Open\"", "10 Label \"Level 1\"", "11 Label \"Level 2(full)\"", "12 Button \"Refresh List\"" }, Player.Drawn.GetRange(8, 4));
        Click("Open");
        Player.Frame();
        Assert.True(Network.isClient);
        Assert.Equal("2 Label \"Connected to server.\\nWaiting for server to start game.\"", Player.Drawn[1]);
    }

    [Fact]
    public void DirectConnectRemembersTheAddress()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // A fresh config folder makes the address start unknown and lets it be deleted afterwards.
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        try
        {
            Menu();
            // The text field is the control drawn right after its label, and the typed address
            // must survive Player.Reset to show up again.
            Player.Type(Drawn("Direct connect:") + 1, "127.0.0.1");
            Player.Frame();
            Player.Reset();
            Menu();
            Assert.NotEqual(0, Drawn("TextField \"127.0.0.1\""));
            Click("Button \"Connect\"");
            Assert.True(Network.isClient);
            Assert.True(Logged("Connected to 127.0.0.1:25004"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void EscapeDisconnectsAndLoadsTheFirstLevel()
    {
        Menu();
        Click("Start");
        Player.Press(KeyCode.Escape);
        Player.Frame();
        Assert.False(Network.isServer);
        Assert.Equal("Splash Screen", Application.loadedLevelName);
    }
}
