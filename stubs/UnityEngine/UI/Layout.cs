// Stand-in for Unity's UnityEngine.UI layout and canvas helpers (layout groups, LayoutRebuilder, CanvasScaler, GraphicRaycaster): a plain replacement that lets the game's code run.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour { }
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public static class LayoutRebuilder
    {
        // The stand-in keeps positions as the game sets them and computes no layout, so there is nothing to rebuild.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }

    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public float matchWidthOrHeight { get; set; }
        public float referencePixelsPerUnit { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
    }

    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour
    {
        public enum BlockingObjects { None, TwoD, ThreeD, All }

        protected LayerMask m_BlockingMask = -1;
        public bool ignoreReversedGraphics { get; set; } = true;
        public BlockingObjects blockingObjects { get; set; }

        // Hits the raycast-target graphics of this canvas (not of nested canvases) under the pointer,
        // unless a CanvasGroup above them lets raycasts through.
        internal void Raycast(PointerEventData eventData, List<RaycastResult> results)
        {
            var canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.enabled) return;
            var graphics = canvas.GetComponentsInChildren<Graphic>();
            for (int i = 0; i < graphics.Length; i++)
            {
                var g = graphics[i];
                if (!g.raycastTarget || !g.IsActive() || g.canvas != canvas || !g.ContainsScreenPoint(eventData.position)) continue;
                results.Add(new RaycastResult { gameObject = g.gameObject, sortingOrder = canvas.effectiveOrder, depth = i });
            }
        }
    }
}
