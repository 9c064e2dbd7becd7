/*
 * Multiplies a two-color gradient into every vertex color of a UI graphic's mesh, with the
 * gradient's direction set by an angle. Each vertex index picks one of four corner positions,
 * which a matrix built from the angle transforms; the result's y then picks the blend between the
 * two colors.
 */
using UnityEngine.UI;
using UnityEngine;

[AddComponentMenu("UI/Effects/Text Gradient")]

public class UITextGradient : BaseMeshEffect
{

    [Range(-180, 180)]
    public float m_angle = 0;
    public Color m_color1 = Color.white;
    public Color m_color2 = Color.white;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!enabled)
            return;

        var cachedRect = graphic.rectTransform.rect;
        var m_dir = UIGradientUtils.RotationDir(m_angle);

        // A unit rect is used instead of the graphic's rect, so the gradient spans each
        // four-vertex group rather than the whole graphic.
        var localPositionMatrix = UIGradientUtils.LocalPositionMatrix(new Rect(0, 0, 1, 1), m_dir);

        UIVertex vertex = new UIVertex();

        for (int i = 0; i < vh.currentVertCount; i++)
        {
            try
            {

                vh.PopulateUIVertex(ref vertex, i);

                // Assumes vertices come in groups of four, so vertex 5 reads corner 1.
                var verticeClampedPosition = UIGradientUtils.VerticePositions[i % 4];
                var localPosition = localPositionMatrix * verticeClampedPosition;

                // Lerp clamps y to 0..1: y of 0 gives m_color2 and y of 1 gives m_color1.
                // Multiplying keeps the vertex's existing tint and alpha.
                vertex.color *= Color.Lerp(m_color2, m_color1, localPosition.y);

                vh.SetUIVertex(vertex, i);

            }
            catch (UnityException)
            {
            }

        }

    }

}
