/*
 * Checks small scripts and helpers one at a time on objects added straight to the engine, without
 * loading a scene. Frames run with a chosen delta, so movement, fades and timed destroys can be
 * checked against exact numbers.
 */
using UnityEngine;
using Xunit;

public class ScriptTests : Scene
{
    /// <summary>
    /// Throws on every Update; the engine loop logs the exception with its stack trace and goes on
    /// with the frame.
    /// </summary>
    private class Thrower : MonoBehaviour
    {
        private void Update()
        {
            throw new System.InvalidOperationException("boom");
        }
    }

    [Fact]
    public void BaseScriptHelpers()
    {
        Assert.True(BaseScript.CheckLayerMask(3, 10));
        Assert.False(BaseScript.CheckLayerMask(0, 10));
        Assert.False(BaseScript.IsKeyDown(null));
        Assert.False(BaseScript.WasKeyPressed(new[] { KeyCode.P }));
        Player.Press(KeyCode.P);
        Player.Frame();
        Assert.True(BaseScript.IsKeyDown(new[] { KeyCode.O, KeyCode.P }));
        Assert.True(BaseScript.WasKeyPressed(new[] { KeyCode.P }));
        // The y axis flips between screen and GUI: 100 up from the bottom of a 600-high screen is
        // 500 down from the top.
        Assert.Equal(500, BaseScript.ScreenToGuiPos(new Vector3(0, 100, 0)).y);

        BaseScript child = Add<BaseScript>();
        Assert.Equal(4, child.WorldPointToLocal(new Vector3(4, 5, 6)).x);
        Transform parent = new GameObject("parent").transform;
        parent.position = new Vector3(1, 0, 0);
        parent.localScale = new Vector3(2, 2, 2);
        parent.localEulerAngles = new Vector3(0, 0, 90);
        child.transform.parent = parent;
        // Undoing the parent: (1,2,0) minus its position (1,0,0) is (0,2,0), turned back 90
        // degrees about z gives (2,0,0), and halving by the scale gives (1,0,0); four digits
        // absorb float error.
        Vector3 local = child.WorldPointToLocal(new Vector3(1, 2, 0));
        Assert.Equal(1, local.x, 4);
        Assert.Equal(0, local.y, 4);
    }

    [Fact]
    public void ExtensionsOtherAndPlayOneShotFixed()
    {
        Assert.Equal(WhichCharacter.Sand, WhichCharacter.Snow.Other());
        Assert.Equal(WhichCharacter.Snow, WhichCharacter.Sand.Other());
        AudioSource source = Add<AudioSource>();
        source.PlayOneShotFixed(null);
        Assert.Equal(1, Count<AudioSource>());
        source.PlayOneShotFixed(new AudioClip { name = "bang", length = 0.1f }, 0.5f);
        Assert.True(Logged("Playing bang at volume 0.5"));
        Player.Frame();
        // The clip plays on a second source that appears after a frame and goes once another 0.1
        // s, its clip length, has passed.
        Assert.Equal(2, Count<AudioSource>());
        Player.Frame(0.1f);
        Assert.Equal(1, Count<AudioSource>());
    }

    [Fact]
    public void AttachesToCharacterSpawnedLater()
    {
        AttachToCharacter attached = Add<AttachToCharacter>();
        attached.LocalPosition = new Vector3(0, 1, 0);
        Player.Frame();
        Assert.Null(attached.transform.parent);
        CharacterLogic snow = Add<CharacterLogic>("Snow");
        snow.transform.position = new Vector3(5, 0, 0);
        Player.Frame();
        // The object parents to the Snow character once one exists and keeps its LocalPosition, so
        // x follows the character to 5 and a changed localPosition is put back to y 1.
        Assert.Same(snow.transform, attached.transform.parent);
        Assert.Equal(5, attached.transform.position.x);
        attached.transform.localPosition = new Vector3(9, 9, 9);
        Player.Frame();
        Assert.Equal(1, attached.transform.position.y);
    }

    [Fact]
    public void LockZAxisUnlessStatic()
    {
        LockZAxis locked = Add<LockZAxis>();
        locked.transform.position = new Vector3(1, 2, 3);
        Player.Frame();
        Assert.Equal(0, locked.transform.position.z);
        GameObject still = new GameObject("static") { isStatic = true };
        // A static object's lock is disabled as soon as it is added.
        Assert.False(still.AddComponent<LockZAxis>().enabled);
    }

    [Fact]
    public void FogPlaneScrolls()
    {
        FogPlane fog = Add<FogPlane>();
        fog.ScrollSpeed = new Vector2(1, 2);
        Player.Frame(0.5f);
        // The offset grows by speed times delta: 2 × 0.5 = 1.
        Assert.Equal(1, fog.renderer.material.mainTextureOffset.y);
    }

    [Fact]
    public void ColliderGizmoForBoxesOnly()
    {
        GameObject box = new GameObject("box");
        box.AddComponent<BoxCollider>().center = new Vector3(0, 1, 0);
        box.AddComponent<DrawColliderGizmo>();
        box.transform.position = new Vector3(2, 0, 0);
        Add<DrawColliderGizmo>();
        Player.Frame();
        // Only the object with a box collider draws, at its position plus the box centre, while
        // the bare DrawColliderGizmo adds nothing.
        Assert.Equal(new[] { "1 Cube at (2, 1, 0) size (1, 1, 1) RGBA(1, 1, 1, 0.1)", "2 Wire cube at (2, 1, 0) size (1, 1, 1) RGBA(1, 1, 1, 0.5)" }, Player.Drawn);
    }

    [Fact]
    public void ErrorReporterSendsErrorsAcrossLevels()
    {
        Add<ErrorReporter>();
        Add<Thrower>();
        Debug.LogWarning("careful");
        Player.Frame();
        // The warning raises no error event; only the exception does.
        Assert.Single(Player.Log, line => line.StartsWith("Mixpanel event error"));
        Assert.Contains("message=InvalidOperationException: boom stack_trace=   at ScriptTests.Thrower.Update()", Player.Log[2]);
        Assert.EndsWith("type=Exception", Player.Log[2]);
        Application.LoadLevel("Level 1");
        Player.Frame();
        // The Thrower still updates in the frame that ends with the load, giving the second event;
        // after the load one reporter remains and reports nothing more.
        Player.Frame();
        Assert.Equal(1, Count<ErrorReporter>());
        Assert.Equal(2, Player.Log.FindAll(line => line.StartsWith("Mixpanel event error")).Count);
    }
}
