// Stand-in for Unity's UnitySynchronizationContext: an await in game code continues on the frame loop's thread, run once a frame after Update.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace UnityEngine
{
    internal sealed class FrameSyncContext : SynchronizationContext
    {
        // a new one for each fresh game (EngineHost.Reset): work the last game posted late never runs
        internal static FrameSyncContext inst = new FrameSyncContext();
        readonly ConcurrentQueue<(SendOrPostCallback call, object state)> posted = new ConcurrentQueue<(SendOrPostCallback, object)>();

        public override void Post(SendOrPostCallback d, object state) => posted.Enqueue((d, state));

        // the work posted before this frame's turn; what it posts in turn waits for the next frame
        internal void RunPosted()
        {
            for (int n = posted.Count; n > 0 && posted.TryDequeue(out var w); n--)
            {
                try { w.call(w.state); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
