/*
 * Hooks called around pushing an object into a pool and popping it back out.
 */
namespace FluffyUnderware.DevTools
{
    public interface IPoolable
    {
        void OnBeforePush();
        void OnAfterPop();
    }
}
