using UnityEngine;

/// <summary>
/// Draws a closed ring with the LineRenderer on the same object, in its local space.
/// </summary>
public class SmoothCircle : MonoBehaviour
{
    const int Segments = 64;

    public Color lineColor = Color.white;
    public float lineWidth = 0.1f;
    public float radius = 1f;

    public void CreateCircle()
    {
        LineRenderer line = GetComponent<LineRenderer>();
        line.useWorldSpace = false;
        line.loop = true;
        line.startWidth = lineWidth;
        line.endWidth = lineWidth;
        line.startColor = lineColor;
        line.endColor = lineColor;
        line.positionCount = Segments;
        for (int i = 0; i < Segments; i++)
        {
            float angle = 2 * Mathf.PI * i / Segments;
            line.SetPosition(i, new Vector3(radius * Mathf.Cos(angle), radius * Mathf.Sin(angle), 0));
        }
    }
}
