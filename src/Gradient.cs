/*
 * Recolours each vertex of a UI Graphic by where it lies between the lowest and highest vertex on
 * one axis. The blend runs from EndColor at the low edge to StartColor at the high edge.
 * ModifyMesh first reads the vertex stream to find that extent, then rewrites every vertex colour
 * in place, with Offset shifting the blend.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    [SerializeField]
    private Color32
    StartColor = Color.white;
    [SerializeField]
    private Color32
    EndColor = Color.black;
    [SerializeField]
    public Type GradientType;
    /// <summary>
    /// Offset is subtracted from the 0–1 position before the blend, and Color32.Lerp clamps. So an
    /// Offset of 0.5 keeps the lower half plain EndColor and reaches only halfway to StartColor at
    /// the top edge.
    /// </summary>
    [SerializeField, Range(-1.5f, 1.5f)]
    public float Offset = 0f;

    public enum Type
    {
        Vertical,
        Horizontal
    }

    public override void ModifyMesh(VertexHelper helper)
    {

        if (!IsActive() || helper.currentVertCount == 0)
        {
            return;
        }
        List<UIVertex> vertexList = new List<UIVertex>();
        helper.GetUIVertexStream(vertexList);

        int nCount = vertexList.Count;

        switch (GradientType)
        {
            case Type.Vertical:
                // The extent is seeded from vertex 0 and the remaining vertices are scanned. The
                // else-if is enough because a value above the current maximum cannot also be below
                // the minimum.
                float bottomY = vertexList[0].position.y;
                float topY = vertexList[0].position.y;
                float y = 0f;
                for (int i = nCount - 1; i >= 1; --i)
                {
                    y = vertexList[i].position.y;
                    if (y > topY)
                    {
                        topY = y;
                    }
                    else if (y < bottomY)
                    {
                        bottomY = y;
                    }
                }

                // Stored as a reciprocal so each vertex needs only a multiply. For a bottom of -50
                // and a top of 50 it is 0.01, which puts a vertex at y 0 at 0.5, halfway between
                // the colours.
                float uiElementHeight = 1f / (topY - bottomY);

                UIVertex uiVertex;
                uiVertex = new UIVertex();
                // The stream read above is a triangle list that can repeat corners, but this loop
                // walks the helper's own vertices by index, so each one is recoloured once.
                for (int i = 0; i < helper.currentVertCount; ++i)
                {
                    helper.PopulateUIVertex(ref uiVertex, i);
                    // t is 0 at the bottom edge and 1 at the top, so EndColor sits at the bottom
                    // and StartColor at the top.
                    uiVertex.color = Color32.Lerp(EndColor, StartColor, ((uiVertex.position.y - bottomY) * uiElementHeight) - Offset);
                    helper.SetUIVertex(uiVertex, i);
                }
                break;

            case Type.Horizontal:
                float bottomX = vertexList[0].position.x;
                float topX = vertexList[0].position.x;
                float x = 0f;
                for (int i = nCount - 1; i >= 1; --i)
                {
                    x = vertexList[i].position.x;
                    if (x > topX)
                    {
                        topX = x;
                    }
                    else if (x < bottomX)
                    {
                        bottomX = x;
                    }
                }

                float uiElementWidth = 1f / (topX - bottomX);

                UIVertex uiVertexx;
                uiVertexx = new UIVertex();
                for (int i = 0; i < helper.currentVertCount; ++i)
                {
                    helper.PopulateUIVertex(ref uiVertexx, i);
                    // Same blend across the width: EndColor at the left edge, StartColor at the
                    // right.
                    uiVertexx.color = Color32.Lerp(EndColor, StartColor, ((uiVertexx.position.x - bottomX) * uiElementWidth) - Offset);
                    helper.SetUIVertex(uiVertexx, i);
                }
                break;
        }
    }
}
