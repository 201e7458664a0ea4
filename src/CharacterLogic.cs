using UnityEngine;

// Logic on each character; registers itself while enabled so scripts can find the characters
[AddComponentMenu("Miscellaneous/Character Logic")]
public class CharacterLogic : BaseScript
{
    // Which character this is
    public WhichCharacter WhichCharacter;

    private static readonly CharacterLogic[] _characters = new CharacterLogic[2];

    // The character that this machine controls, or null without a game
    public static CharacterLogic LocalCharacter
    {
        get { return GameLogic.Current != null ? GetCharacter(GameLogic.Current.GetLocalCharacter()) : null; }
    }

    // The character that the other machine controls, or null without a game
    public static CharacterLogic RemoteCharacter
    {
        get { return GameLogic.Current != null ? GetCharacter(GameLogic.Current.GetRemoteCharacter()) : null; }
    }

    // Returns the specified character, or null if it has not been spawned
    public static CharacterLogic GetCharacter(WhichCharacter which)
    {
        return _characters[(int)which];
    }

    // Called when the object is enabled
    public void OnEnable()
    {
        _characters[(int)WhichCharacter] = this;
    }

    // Called when the object is disabled
    public void OnDisable()
    {
        if (_characters[(int)WhichCharacter] == this)
        {
            _characters[(int)WhichCharacter] = null;
        }
    }
}
