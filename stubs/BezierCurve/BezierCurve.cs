// Stand-in for the BezierCurve asset: a path through the object's child points, sampled with GetPointAt(t).
using UnityEngine;

/// <summary>
/// The path runs through the world positions of the object's children, in child order, in
/// straight segments. t goes from 0 (first child) to 1 (last child) by distance along the path,
/// so equal steps of t move equal distances. With no children the curve is the object's own
/// position.
/// </summary>
public class BezierCurve : MonoBehaviour
{
    public Vector3 GetPointAt(float t)
    {
        int n = transform.childCount;
        if (n == 0) return transform.position;
        if (n == 1) return transform.GetChild(0).position;

        Vector3[] points = new Vector3[n];
        for (int i = 0; i < n; i++) points[i] = transform.GetChild(i).position;

        float length = 0f;
        for (int i = 1; i < n; i++) length += Vector3.Distance(points[i - 1], points[i]);
        if (length <= 0f) return points[0];

        float target = Mathf.Clamp01(t) * length;
        for (int i = 1; i < n; i++)
        {
            float segment = Vector3.Distance(points[i - 1], points[i]);
            if (target <= segment && segment > 0f) return Vector3.Lerp(points[i - 1], points[i], target / segment);
            target -= segment;
        }
        return points[n - 1];
    }
}
