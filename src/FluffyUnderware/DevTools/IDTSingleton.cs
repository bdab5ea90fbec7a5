/*
 * Implementers receive another IDTSingleton instance to merge into themselves.
 */
namespace FluffyUnderware.DevTools
{
    public interface IDTSingleton
    {
        void MergeDoubleLoaded(IDTSingleton newInstance);
    }
}
