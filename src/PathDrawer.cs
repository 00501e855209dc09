using UnityEngine;

/// <summary>
/// Draws a path through the given points with the LineRenderer on this object.
/// </summary>
public class PathDrawer : MonoBehaviour
{
    private LineRenderer lineRenderer;

    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.positionCount = 0; // Start with no points
    }

    public void DrawPath(Vector3[] pathPoints)
    {
        // Empty or null input leaves the previous line in place.
        if (lineRenderer == null || pathPoints == null || pathPoints.Length == 0)
        {
            return; // No need to proceed if there's no line renderer or path points
        }

        lineRenderer.positionCount = pathPoints.Length;
        lineRenderer.SetPositions(pathPoints);
    }
}
