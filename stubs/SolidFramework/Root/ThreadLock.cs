// Stand-in for the SolidFramework PDF SDK: serializes work on its documents across threads while held.
using System;
using System.Threading;

namespace SolidFramework
{
    public sealed class ThreadLock : IDisposable
    {
        private static readonly object gate = new object();
        private bool held;

        public ThreadLock()
        {
            Monitor.Enter(gate, ref held);
        }

        public void Dispose()
        {
            if (held)
                Monitor.Exit(gate);
            held = false;
        }
    }
}
