/*
 * Approach moves Start toward End by Shift without overshooting: Approach(2, 3, 5) returns 3.
 */
using UnityEngine;

public class Calc
{
    public static float Approach(float Start, float End, float Shift)
    {
        return (Start < End) ? Mathf.Min(Start + Shift, End) : Mathf.Max(Start - Shift, End);
    }
}
