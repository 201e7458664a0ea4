using UnityEngine;

// Component that draws a collider's gizmo when selected
[RequireComponent(typeof(Collider))]
[AddComponentMenu("Miscellaneous/Draw Collider Gizmo")]
public class DrawColliderGizmo : BaseScript
{
    /// <summary>
    /// The low fill alpha keeps the box see-through, while the stronger wire alpha makes the
    /// outline clear.
    /// </summary>
    public Color Color = new Color(1, 1, 1, 0.1f);
    public Color WireframeColor = new Color(1, 1, 1, 0.5f);

    // Called to draw gizmos
    public void OnDrawGizmos()
    {
        // Only box colliders get a gizmo; other collider types draw nothing.
        if (collider is BoxCollider)
        {
            BoxCollider boxCollider = (BoxCollider)collider;

            // Draw the cube and wireframe cube for the box collider
            // Matrix is set to the local to world matrix so the cubes are drawn at the collider position
            // with the collider's rotation and scale
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.color = Color;
            Gizmos.DrawCube(boxCollider.center, boxCollider.size);
            Gizmos.color = WireframeColor;
            Gizmos.DrawWireCube(boxCollider.center, boxCollider.size);
        }
    }
}
