using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Base class for all game scripts that adds some commonly needed functionality
public class BaseScript : MonoBehaviour
{
    // Returns true if the specified layer is in the specified layer mask
    public static bool CheckLayerMask(int layer, LayerMask layerMask)
    {
        // Shift binds tighter than &, so this is (1 << layer) & mask. Layer 3 gives 8, and with
        // mask 10 the result is 8, which is nonzero.
        return (1 << layer & layerMask) != 0;
    }
    
    // Returns true if any of the specified keys are pressed
    public static bool IsKeyDown(IEnumerable<KeyCode> keys)
    {
        // A null key list counts as no key being pressed.
        if (keys != null)
        {
            foreach (KeyCode key in keys)
            {
                if (Input.GetKey(key))
                {
                    return true;
                }
            }
        }
        
        return false;
    }
    
    // Returns true if any of the specified keys were pressed this frame
    public static bool WasKeyPressed(IEnumerable<KeyCode> keys)
    {
        if (keys != null)
        {
            foreach (KeyCode key in keys)
            {
                if (Input.GetKeyDown(key))
                {
                    return true;
                }
            }
        }
        
        return false;
    }
    
    // Returns the specified screen-space position in GUI space
    // Input positions in GUI space must be flipped on the y axis to mirror screen positions
    public static Vector3 ScreenToGuiPos(Vector3 inputPos)
    {
        // On a 600-pixel-high screen, a mouse 100 pixels from the bottom sits at GUI y 500.
        return new Vector3(inputPos.x, Screen.height - inputPos.y, inputPos.z);
    }
    
    // Converts the given world space point to local space using the parent transform's inverse transform
    // If there is no parent transform, this is just the world point
    public Vector3 WorldPointToLocal(Vector3 worldPoint)
    {
        if (transform.parent != null)
        {
            return transform.parent.InverseTransformPoint(worldPoint);
        }
        
        return worldPoint;
    }
}
