using UnityEngine;

// The character's GUI; the cursor reads whether it took input and the colour it is drawn in
[AddComponentMenu("Gui/Character GUI")]
public class CharacterGUI : BaseGUI
{
    // Set while enabled and cleared when disabled
    public static CharacterGUI Current { get; private set; }

    // Whether the GUI responded to input this frame
    public bool RespondedToInput;

    // The colour the GUI is currently drawn in
    public Color CurrentColor = Color.white;

    // Called when the object is enabled
    public void OnEnable()
    {
        Current = this;
    }

    // Called when the object is disabled
    public void OnDisable()
    {
        Current = null;
    }
}
