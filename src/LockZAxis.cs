using UnityEngine;

[AddComponentMenu("Miscellaneous/Lock Z Axis")]
[ExecuteInEditMode]
public class LockZAxis : BaseScript
{
    public float ZValue;

    public void Awake()
    {
        // Disable this component in the non editor build if the game object is static
        if (gameObject.isStatic && Application.isPlaying)
        {
            enabled = false;
        }
    }

    public void Update()
    {
        // Constantly set the z axis of the transform to the locked value
        Vector3 pos = transform.position;
        // Writes only when the error exceeds the tolerance, so an already aligned object is left
        // untouched.
        if (Mathf.Abs(pos.z - ZValue) > 0.00001f)
        {
            pos.z = ZValue;
            transform.position = pos;
        }
    }
}
