/*
 * Adds two extension helpers: Other maps a character to its partner, and PlayOneShotFixed plays a
 * clip through an extra AudioSource that is destroyed once the clip's length has passed.
 */
using UnityEngine;

// Extension methods
public static class Extensions
{
    // Returns the opposite character
	public static WhichCharacter Other(this WhichCharacter whichCharacter)
	{
		// Any value other than Snow yields Snow.
		if (whichCharacter == WhichCharacter.Snow)
        {
            return WhichCharacter.Sand;
        }
        else
        {
            return WhichCharacter.Snow;
        }
	}

    // Imitating the function in 4.0.
    public static void PlayOneShotFixed(this AudioSource source, AudioClip clip, float volume = 1.0f)
    {
        if (source == null || clip == null)
            return;
        AudioSource source2 = source.gameObject.AddComponent<AudioSource>();
        source2.PlayOneShot(clip, volume);
        Component.Destroy(source2, clip.length);
    }
}
