/*
 * Easing curves: each clamps x's position between edge0 and edge1 to 0..1, then applies a
 * polynomial rising from 0 to 1.
 */
using UnityEngine;

public static class MathUtils
{

    public static float smoothestStep(float edge0, float edge1, float x)
    {
        x = Mathf.Clamp((x - edge0) / (edge1 - edge0), 0.0f, 1.0f);
        return -20 * x * x * x * x * x * x * x + 70 * x * x * x * x * x * x - 84 * x * x * x * x * x + 35 * x * x * x * x;
    }

    public static float smootherStep(float edge0, float edge1, float x)
    {
        x = Mathf.Clamp((x - edge0) / (edge1 - edge0), 0.0f, 1.0f);
        return x * x * x * (x * (x * 6f - 15f) + 10f);
    }
}
