/*
 * Message severities: None = 0 is the default, then Info, Warning and Error.
 */
namespace FluffyUnderware.DevTools
{
    /// <summary>
    /// Available message types
    /// </summary>
    public enum DTMessageType
    {
        None,
        Info,
        Warning,
        Error
    }
}
