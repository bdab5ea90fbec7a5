/*
 * Option enums for a highlight effect: blur quality, what triggers a highlight and where its ray
 * starts, how occlusion is detected, glow blending, which objects are targeted, draw order, and
 * see-through behaviour. Every enum here uses implicit values from 0, so each one's first member
 * is its default. Unity serializes enum fields by integer value, so reordering members changes the
 * meaning of settings already stored in scenes or assets.
 */
namespace HighlightPlus {

    /// <summary>
    /// Level of blur applied to the glow effect.
    /// </summary>
    public enum QualityLevel {
        /// <summary>
        /// No blur.
        /// </summary>
        Fastest,
        /// <summary>
        /// Single pass blur (9 sample points).
        /// </summary>
        High,
        /// <summary>
        /// Dual pass blur (81 sample points).
        /// </summary>
        Highest
    }

    /// <summary>
    /// When the trigger event should occur.
    /// </summary>
    public enum TriggerMode {
        /// <summary>
        /// Ray must hit a collider or raybox placed on the same object.
        /// </summary>
        ColliderEventsOnlyOnThisObject,
        /// <summary>
        /// Ray must hit any collider on this object or its children.
        /// </summary>
        RaycastOnThisObjectAndChildren
    }

    /// <summary>
    /// The origin of the ray used to detect the trigger over the object.
    /// </summary>
    public enum RayCastSource {
        /// <summary>
        /// Perspective cameras are cast a ray towards the mouse position. Othographic cameras use the camera direction to project the ray.
        /// </summary>
        MousePosition,
        /// <summary>
        /// Ray will be projected in the camera direction.
        /// </summary>
        CameraDirection
    }

    /// <summary>
    /// The method used to detect if the objects are occluded.
    /// </summary>
    public enum DetectionMethod {
        /// <summary>
        /// Only target renderers with "MeshRenderer" filter type will be detected.
        /// </summary>
        Stencil,
        /// <summary>
        /// A capsule is cast from the camera to the target object. Make sure the object has mesh collider(s). You can set the layer mask property to avoid processing uneeded collisions.
        /// </summary>
        CapsuleCast
    }

    /// <summary>
    /// Additive is 0 and the default; AlphaBlend is 1.
    /// </summary>
    public enum GlowBlendMode {
        Additive,
        AlphaBlend
    }

    /// <summary>
    /// Children is the default at 0; LayerInScene and LayerInChildren are 3 and 4.
    /// </summary>
    public enum TargetOptions {
        Children,
        OnlyThisObject,
        RootToChildren,
        LayerInScene,
        LayerInChildren
    }

    /// <summary>
    /// How to render this object once highlighted if it's grabbed by another object.
    /// </summary>
    public enum Visibility {
        /// <summary>
        /// Object is rendered on top or on back depending if it's occluded or not by other objects.
        /// </summary>
        Normal,
        /// <summary>
        /// Object is always rendered on top of other objects.
        /// </summary>
        AlwaysOnTop,
        /// <summary>
        /// Object is rendered on top of other objects only when it's occluded by the other objects.
        /// </summary>
        OnlyWhenOccluded
    }

    /// <summary>
    /// WhenHighlighted is 0 and therefore the default; Never is 2.
    /// </summary>
    public enum SeeThroughMode {
        WhenHighlighted,
        AlwaysWhenOccluded,
        Never
    }


}
