/*
 * Abstract wait-handle type whose wait methods return fixed results at once without blocking;
 * Close and Dispose do nothing.
 */
using System;

namespace MultithreadingSeminar.System.Threading
{
    public abstract class WaitHandle : MarshalByRefObject, IDisposable
    {
        public virtual bool WaitOne(TimeSpan timeout) { return true; }
        public virtual bool WaitOne() { return true; }
        public virtual void Close() { }
        public void Dispose() { }

        public static bool WaitAll(WaitHandle[] waitHandles, TimeSpan timeout) { return true; }
        public static bool WaitAll(WaitHandle[] waitHandles) { return true; }
        /// <summary>
        /// Returns 1 for any array, including an empty or single-element one.
        /// </summary>
        public static int WaitAny(WaitHandle[] waitHandles, TimeSpan timeout) { return 1; }
        public static int WaitAny(WaitHandle[] waitHandles) { return 1; }
    }
}
