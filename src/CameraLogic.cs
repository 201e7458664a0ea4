using UnityEngine;

// Logic on the camera that shows the local player's view
[AddComponentMenu("Miscellaneous/Camera Logic")]
[RequireComponent(typeof(Camera))]
public class CameraLogic : BaseScript
{
    // Set while enabled and cleared when disabled
    public static CameraLogic LocalCamera { get; private set; }

    // Called when the object is enabled
    public void OnEnable()
    {
        LocalCamera = this;
    }

    // Called when the object is disabled
    public void OnDisable()
    {
        LocalCamera = null;
    }
}
