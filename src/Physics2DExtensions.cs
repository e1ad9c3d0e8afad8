using UnityEngine;

public static class Physics2DExtensions
{
    /// <summary>
    /// Sets distance to the current gap between the two world-space anchors, so the joint holds the
    /// bodies where they are now.
    /// </summary>
    public static void AutoAdjustDistance(this DistanceJoint2D joint)
    {
        // Anchors are local to each body's transform, so both are converted to world space before
        // measuring.
        var worldAnchor = joint.transform.TransformPoint(joint.anchor);
        // connectedBody must be set, or this line throws.
        var connectedWorldAnchor = joint.connectedBody.transform.TransformPoint(joint.connectedAnchor);
        joint.distance = Vector3.Distance(worldAnchor, connectedWorldAnchor);
    }

    /// <summary>
    /// Toggles a collider off and on. This is required for the collider to reset its position and access to correct transformation data (e.g. rigidbody positions, localtoworldmatrix, ...).
    /// </summary>
    public static void Refresh(this Collider2D collider)
    {
        // Off before on, so the collider always ends up enabled, whatever its earlier state.
        collider.enabled = false;
        collider.enabled = true;
    }
}
