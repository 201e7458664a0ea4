using UnityEngine;

[AddComponentMenu("Miscellaneous/Attach To Character")]
public class AttachToCharacter : BaseScript
{
    // The character to attach to
    public WhichCharacter ParentCharacter;
	
	// Local transform
	public Vector3 LocalPosition = Vector3.zero;
	public Vector3 LocalRotation = Vector3.zero;
	public Vector3 LocalScale = Vector3.one;

    /// <summary>
    /// Reparents every frame because the character may spawn after this object. The local transform
    /// is also rewritten every frame, so other changes to it do not last.
    /// </summary>
    public void Update()
    {
		// Attach to the character, if it was found
		CharacterLogic character = CharacterLogic.GetCharacter(ParentCharacter);
		if (character != null && transform.parent != character.transform)
		{
			transform.parent = character.transform;
		}
		
		// Set transform
		transform.localPosition = LocalPosition;
		transform.localEulerAngles = LocalRotation;
		transform.localScale = LocalScale;
    }
}
