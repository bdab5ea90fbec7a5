/*
 * Defaults to None; Min, Max and Range select which bounds apply.
 */
namespace FluffyUnderware.DevTools
{
    /// <summary>
    /// Specify if a parsed value is supposed to be clamped to a range
    /// </summary>
    public enum DTValueClamping
    {
        None,
        Min,
        Max,
        Range
    }
}
