/*
 * Static helpers that return a point on a 2D path from startPoint to endPoint at progress t, where
 * t = 0 gives the start and t = 1 the end.
 */
using UnityEngine;

[System.Serializable]
public class Cyvotor_Curve
{
    public static Vector2 GetSpiral2DPointAtTime(Vector2 startPoint, Vector2 endPoint, float spiralCount, float t)
    {
        // The spiral rotates the straight-line point around startPoint by an angle that shrinks
        // from spiralCount radians at t = 0 to 0 at t = 1, so it lands exactly on endPoint. E.g.
        // start (0,0), end (2,0), spiralCount π, t = 0.5: position (1,0), angle π/2, result (0,1).
        Vector3 position = (endPoint - startPoint) * t + startPoint;

        float maxAngle = spiralCount;
        float angle = maxAngle - maxAngle * t;

        float x = (position.x - startPoint.x) * Mathf.Cos(angle) - (position.y - startPoint.y) * Mathf.Sin(angle) + startPoint.x; ;
        float y = (position.x - startPoint.x) * Mathf.Sin(angle) + (position.y - startPoint.y) * Mathf.Cos(angle) + startPoint.y; ;

        return new Vector2(x, y);
    }

    public static Vector3 GetParabola2DPointAtTime(Vector3 startPoint, Vector3 endPoint, float height, float t)
    {
        float startPoint_X = startPoint.x;
        float startPoint_Y = startPoint.y;

        float endPoint_X = endPoint.x;
        float endPoint_Y = endPoint.y;

        // Fits a parabola through the start, a middle point height above startPoint.y halfway
        // along x, and the end. Here b holds the x² coefficient and a the x coefficient. E.g.
        // start (0,0), end (2,0), height 1 gives a = 2, b = -1, c = 0, so t = 0.5 yields (1,1).
        // Start and end must differ in x, because equal x makes the denominators zero.
        float startPoint_LeftOffset = endPoint_X - startPoint_X;

        float startPoint_X2 = startPoint_X + startPoint_LeftOffset / 2;
        float startPoint_Y2 = startPoint_Y + height;

        float x1 = startPoint_X;
        float y1 = startPoint_Y;

        float x2 = startPoint_X2;
        float y2 = startPoint_Y2;

        float x3 = endPoint_X;
        float y3 = endPoint_Y;

        float a = ((y1 - y3) * (x1 * x1 - x2 * x2) - (y1 - y2) * (x1 * x1 - x3 * x3)) / ((x1 - x3) * (x1 * x1 - x2 * x2) - (x1 - x2) * (x1 * x1 - x3 * x3));
        float b = ((y1 - y2) - a * (x1 - x2)) / (x1 * x1 - x2 * x2);
        float c = y1 - b * x1 * x1 - a * x1;

        // x advances linearly with t, and z is always 0.
        float x = startPoint.x + t * startPoint_LeftOffset;
        float y = b * x * x + a * x + c;

        return new Vector3(x, y,0);
    }


    /// <summary>
    /// Returns Vector3.zero for every input.
    /// </summary>
    public static Vector3 GetWave2DPointAtTime(Vector3 startPoint, Vector3 endPoint, float waveCount, float t)
    {
        return Vector3.zero;
    }
}
