/*
 * Wraps a NonThreadSafeAndBuggyClass so that each DoWork call runs under a lock, letting many
 * threads share one wrapper.
 */
namespace ThreadSafeWrapper
{
    using System;

    internal class WorkerThreadSafe
    {
        /// <summary>
        /// Static, so the lock serialises calls across all wrapper instances, just as the wrapped
        /// class's cache is static and shared by all its instances.
        /// </summary>
        private static readonly object _criticalSection = new object();

        private readonly NonThreadSafeAndBuggyClass _nonThreadSafeAndBuggyClassToAdapt;

        public WorkerThreadSafe(NonThreadSafeAndBuggyClass nonThreadSafeAndBuggyClassToAdapt)
        {
            if (nonThreadSafeAndBuggyClassToAdapt == null)
            {
                throw new ArgumentNullException("nonThreadSafeAndBuggyClassToAdapt");
            }

            _nonThreadSafeAndBuggyClassToAdapt = nonThreadSafeAndBuggyClassToAdapt;
        }

        public string DoWork(int input)
        {
            lock (_criticalSection)
            {
                return _nonThreadSafeAndBuggyClassToAdapt.DoWork(input);
            }
        }
    }
}
