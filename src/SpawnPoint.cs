using UnityEngine;

// A place where a character can spawn; the highest priority point for a character is used
[AddComponentMenu("Miscellaneous/Spawn Point")]
public class SpawnPoint : BaseScript
{
    public WhichCharacter Character;
    public int Priority;
}
