/*
 * Declares a single read-only Path string for implementers to expose.
 */
namespace FluffyUnderware.DevTools
{
    public interface IDTGroupParsingAttribute
    {
        string Path { get; }
    }
}
