/*
 * Scrolls the material's texture offset by ScrollSpeed units per second to animate it.
 */
using UnityEngine;

[AddComponentMenu("Miscellaneous/Fog Plane")]
[RequireComponent(typeof(Renderer))]
public class FogPlane : BaseScript
{
    public Vector2 ScrollSpeed;

    public void Update()
    {
        renderer.material.mainTextureOffset += ScrollSpeed * Time.deltaTime;
    }
}
