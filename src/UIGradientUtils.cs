using UnityEngine;

/// <summary>
/// Maths for the UI gradients (UITextGradient): the gradient's direction from an angle, and a matrix that takes a
/// position in a rect to the gradient's own 0..1 frame.
/// </summary>
public static class UIGradientUtils
{
    /// <summary>An affine map of the plane: two rows of (x factor, y factor, offset).</summary>
    public struct Matrix2x3
    {
        public float m00, m01, m02, m10, m11, m12;

        public Matrix2x3(float m00, float m01, float m02, float m10, float m11, float m12)
        {
            this.m00 = m00; this.m01 = m01; this.m02 = m02;
            this.m10 = m10; this.m11 = m11; this.m12 = m12;
        }

        public static Vector2 operator *(Matrix2x3 m, Vector2 v)
        {
            return new Vector2(m.m00 * v.x + m.m01 * v.y + m.m02, m.m10 * v.x + m.m11 * v.y + m.m12);
        }
    }

    /// <summary>The corners of one character quad in the order the text mesh gives them: top-left, top-right, bottom-right, bottom-left.</summary>
    public static readonly Vector2[] VerticePositions = new Vector2[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 0) };

    /// <summary>The unit vector at the angle (degrees, counter-clockwise from the x axis).</summary>
    public static Vector2 RotationDir(float angle)
    {
        float rad = angle * Mathf.Deg2Rad;
        return new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));
    }

    /// <summary>
    /// Maps a point of the rect into the gradient's frame, turned by the direction dir = (cos a, sin a): y runs
    /// along (-sin a, cos a), the rect's "up" turned by a, and x along dir. The rect's centre goes to (0.5, 0.5)
    /// and the frame is scaled so that the rect's corners span exactly 0..1 on each axis. At a = 0 this is the
    /// plain normalisation: the bottom edge has y = 0 and the top edge y = 1.
    /// </summary>
    public static Matrix2x3 LocalPositionMatrix(Rect rect, Vector2 dir)
    {
        float cos = dir.x, sin = dir.y;
        float w = rect.width != 0 ? rect.width : 1f;
        float h = rect.height != 0 ? rect.height : 1f;
        // Half-extent of the unit square turned by a, along either turned axis.
        float span = Mathf.Abs(cos) + Mathf.Abs(sin);
        if (span < 1e-6f)
            span = 1f;
        Vector2 c = rect.center;
        // Normalised offset from the centre: u = (p - c) / size.
        float ax = cos / (w * span), ay = sin / (h * span);
        float bx = -sin / (w * span), by = cos / (h * span);
        return new Matrix2x3(
            ax, ay, 0.5f - (ax * c.x + ay * c.y),
            bx, by, 0.5f - (bx * c.x + by * c.y));
    }
}
