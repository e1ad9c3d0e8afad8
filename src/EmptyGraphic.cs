using UnityEngine.UI;

/// <summary>
/// A graphic that renders nothing, e.g. to receive raycasts without drawing.
/// </summary>
public class EmptyGraphic : Graphic
{
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        // Clearing guarantees the mesh has no vertices even if the helper arrived non-empty.
        vh.Clear();
    }
}
