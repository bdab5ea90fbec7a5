/*
 * Recolors the mesh of a UI graphic with a two-color linear gradient that runs either bottom to
 * top or left to right. ModifyMesh pulls the vertex stream, and ApplyGradient finds how far all
 * vertices extend along the chosen axis and lerps each vertex color by its position within that
 * extent. The stream is then written back. Because the extent covers the whole mesh, all the
 * characters of a Text share one gradient instead of each getting its own.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PririTo
{
    /// <summary>
    /// Simple example of how to apply a UI vertical gradient to any UI component.
    /// Should be added alongside Text or Image component.
    /// </summary>
    [AddComponentMenu("UI/Effects/Gradient")]
    public class UIGradient : BaseMeshEffect
    {
        public enum Type
        {
            Vertical,
            Horizontal
        }

        public Type GradientType = Type.Vertical;
        [Range(-1, 1)]
        public float Offset = 0;
        public Gradient gradient;
        public Color bottomColor;
        public Color topColor;

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
            {
                return;
            }
            // GetUIVertexStream yields an expanded triangle list with three vertices per triangle,
            // which is why the stream is written back with AddUIVertexTriangleStream after Clear.
            List<UIVertex> _vertexList = new List<UIVertex>();
            vh.GetUIVertexStream(_vertexList);

            int count = _vertexList.Count;
            ApplyGradient(_vertexList, 0, count);
            vh.Clear();
            vh.AddUIVertexTriangleStream(_vertexList);
        }

        private void ApplyGradient(List<UIVertex> _vertexList, int _start, int _end)
        {
            if (_vertexList.Count == 0)
            {
                return;
            }
            if (GradientType == Type.Vertical)
            {
                // Despite its name this holds the highest y found, not a height; vertex 0 seeds
                // both bounds.
                float uiElementHeight = _vertexList[0].position.y;
                float bottomY = _vertexList[0].position.y;
                for (int i = _start; i < _end; ++i)
                {
                    float y = _vertexList[i].position.y;
                    if (y > uiElementHeight)
                    {
                        uiElementHeight = y;
                    }
                    else if (y < bottomY)
                    {
                        bottomY = y;
                    }
                }

                float height = uiElementHeight - bottomY;
                for (int i = _start; i < _end; ++i)
                {
                    UIVertex _vertexData = _vertexList[i];
                    // Each position is normalized to 0..1 from bottom to top; for example, with
                    // bottomY at -50 and the top at 50, a vertex at y 0 gets t 0.5, an even mix of
                    // the two colors.
                    _vertexData.color = Color32.Lerp(bottomColor, topColor, (_vertexData.position.y - bottomY) / height);
                    _vertexList[i] = _vertexData;
                }
            }
            else
            {
                float uiElementWidth = _vertexList[0].position.x;
                float leftX = _vertexList[0].position.x;
                for (int i = _start; i < _end; i++)
                {
                    float x = _vertexList[i].position.x;
                    if (x > uiElementWidth)
                    {
                        uiElementWidth = x;
                    }
                    else if (x < leftX)
                    {
                        leftX = x;
                    }
                }

                float width = uiElementWidth - leftX;
                for (int i = _start; i < _end; i++)
                {
                    UIVertex _vertexData = _vertexList[i];
                    // The same mapping is applied on x: the leftmost vertex takes bottomColor and
                    // the rightmost takes topColor.
                    _vertexData.color = Color32.Lerp(bottomColor, topColor, (_vertexData.position.x - leftX) / width);
                    _vertexList[i] = _vertexData;
                }
            }
        }
    }
}
