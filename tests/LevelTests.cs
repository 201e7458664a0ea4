/*
 * Loads Level 1 through frames and checks spawning, the remote character, cut-scene loading and
 * the cursor. A loaded scene is built at the end of its frame, so the level's scripts first run
 * Start on the next Player.Frame. Anything added or set between Level and that frame is already in
 * place when they start.
 */
using UnityEngine;
using Xunit;

public class LevelTests : Scene
{
    /// <summary>
    /// The splash screen is loaded before Level 1, as a player reaches it, and connecting first
    /// makes this peer a client from the start.
    /// </summary>
    private static GameLogic Level(bool client = false)
    {
        if (client)
        {
            Network.Connect("server", 25004);
        }
        Load("Splash Screen");
        Load("Level 1");
        return GameLogic.Current;
    }

    private static void SpawnPoint(WhichCharacter which, float x)
    {
        SpawnPoint point = Add<SpawnPoint>();
        (point.Character, point.Priority) = (which, 1);
        point.transform.position = new Vector3(x, 0, 0);
    }

    [Theory]
    [InlineData(false, false, WhichCharacter.Snow, -3)]
    [InlineData(true, false, WhichCharacter.Sand, 3)]
    [InlineData(false, true, WhichCharacter.Sand, 3)]
    public void LevelStartSpawnsAtTheBestSpawnPoint(bool swap, bool client, WhichCharacter local, float x)
    {
        Level(client).SwapControlledCharacters = swap;
        // This extra Snow point at x 7 is never the one used: unswapped, Snow spawns at -3, while
        // swapping or joining as a client makes the local character Sand at 3.
        SpawnPoint(WhichCharacter.Snow, 7);
        Player.Frame();
        Assert.Equal(!client, Network.isServer);
        // Join is refused, either because this peer is a client or because no connection is free,
        // so no remote character exists.
        Assert.False(Player.Join());
        Assert.Equal(local, CharacterLogic.LocalCharacter.WhichCharacter);
        Assert.Equal(x, CharacterLogic.LocalCharacter.transform.position.x);
        Assert.Null(CharacterLogic.RemoteCharacter);
        Assert.Equal("level_loaded Level 1", MixpanelEventAction.LastCheckpoint);
        Assert.True(Logged("Mixpanel event level_loaded Level 1"));
    }

    [Fact]
    public void DebugKeysSpawnTheRemoteCharacterAndSwap()
    {
        Level();
        // With no spawn point left, P places the remote character at the origin and O then swaps
        // it to Snow.
        foreach (SpawnPoint point in Object.FindObjectsOfType(typeof(SpawnPoint)))
        {
            Object.Destroy(point);
        }
        Player.Frame();
        Player.Press(KeyCode.P);
        Player.Frame();
        Assert.Equal(Vector3.zero, CharacterLogic.RemoteCharacter.transform.position);
        Player.Press(KeyCode.O);
        Player.Frame();
        Assert.Equal(WhichCharacter.Snow, CharacterLogic.RemoteCharacter.WhichCharacter);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RemoteCharacterGoesWithTheOtherPlayer(bool client)
    {
        if (!client)
        {
            Network.InitializeServer(1, 25004, false);
            Player.Join();
        }
        Level(client);
        Player.Press(KeyCode.P);
        Player.Frame();
        Assert.NotNull(CharacterLogic.RemoteCharacter);
        // Whether client or server, losing the other player removes only the remote character, and
        // the network-destroyed line appears only on the server.
        Player.Leave();
        Player.Frame();
        Assert.Null(CharacterLogic.RemoteCharacter);
        Assert.NotNull(CharacterLogic.LocalCharacter);
        Assert.Equal(!client, Logged("Network destroyed"));
    }

    [Theory]
    [InlineData(false, "Level 2", "Level 2")]
    [InlineData(true, "Level 2", "Level 1")]
    [InlineData(false, "", "Level 1")]
    public void CutSceneLoadsTheNextSceneOnceBothReached(bool client, string nextScene, string loaded)
    {
        GameLogic game = Level(client);
        game.NextScene = nextScene;
        // The same character twice counts once, so nothing loads until Sand arrives; then only a
        // server with a non-empty NextScene moves on.
        game.ReachCutScene(WhichCharacter.Snow);
        game.ReachCutScene(WhichCharacter.Snow);
        Player.Frame();
        Assert.Equal("Level 1", Application.loadedLevelName);
        game.ReachCutScene(WhichCharacter.Sand);
        Player.Frame();
        Assert.Equal(loaded, Application.loadedLevelName);
    }

    [Fact]
    public void PointCursorTurnsAwayFromTheLocalCharacter()
    {
        Level();
        Assert.False(Screen.showCursor);
        Player.MoveMouse(500, 300);
        Player.Frame();
        // The 32 by 32 cursor is centred on the mouse with y flipped on a 600-high screen: 500 -
        // 16 = 484 and 600 - 300 - 16 = 284.
        Assert.Equal("1 Texture PointCursor at (x:484, y:284, width:32, height:32) RGBA(1, 1, 1, 1) turned 90 about (500, 300)", Assert.Single(Player.Drawn));
        Cursor.Current.enabled = false;
        Assert.True(Screen.showCursor);
        Assert.Null(Cursor.Current);
    }

    [Fact]
    public void CursorTypeFadeAndHiding()
    {
        Level();
        CharacterGUI.Current.CurrentColor = new Color(1, 0, 0, 1);
        Player.MoveMouse(100, 200);
        Player.Frame();
        Assert.StartsWith("1 Texture PointCursor at (x:84, y:384, width:32, height:32) RGBA(1, 0, 0, 1) turned", Player.Drawn[0]);
        CharacterGUI.Current.RespondedToInput = true;
        // The next frame still draws the point cursor, in white at half alpha, and the frame after
        // it switches to the GUI cursor in the GUI colour.
        Cursor.Current.IsFaded = true;
        Player.Frame();
        Assert.StartsWith("1 Texture PointCursor at (x:84, y:384, width:32, height:32) RGBA(1, 1, 1, 0.5) turned", Player.Drawn[0]);
        Player.Frame();
        Assert.Equal("1 Texture GUICursor at (x:84, y:384, width:32, height:32) RGBA(1, 0, 0, 1)", Assert.Single(Player.Drawn));
        Cursor.Current.IsHidden = true;
        Player.Frame();
        Assert.Empty(Player.Drawn);
    }
}
