/*
 * Runs 20 threads that each add 100000 to a shared counter, starting them together at a barrier;
 * the main thread joins every thread, then prints the counter beside the expected 2000000 total.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace RaceConditionIncrementCorrected1
{
    internal class Program
    {
        private static int _x = 0;
        /// <summary>
        /// The count of 20 must equal the number of threads started, or Wait blocks forever when
        /// fewer signal, or Signal throws when more do.
        /// </summary>
        private static readonly CountdownEvent _allThreadsStartedEvent = new CountdownEvent(20);
        private static readonly CountdownEvent _allThreadsQuitEvent = new CountdownEvent(20);

        private static void Main(string[] args)
        {
            var threadsList = new List<Thread>();
            for (int i = 0; i < 20; i++)
            {
                var thread = new Thread(() =>
                {
                    SignalAndWaitUntilRaceConditionChancesAreHigh();
                    for (int j = 0; j < 100000; ++j)
                    {
                        // Atomic increment, so concurrent threads lose no updates and the final
                        // count matches.
                        Interlocked.Increment(ref _x);
                    }
                });
                thread.Start();
                threadsList.Add(thread);
            }

            BlockUntilAllThreadsQuit(threadsList);
            Console.WriteLine(_x);
            Console.WriteLine(20 * 100000);
            Console.ReadLine();
        }

        private static void BlockUntilAllThreadsQuit(IEnumerable<Thread> threadsToWaitFor)
        {
            foreach (Thread t in threadsToWaitFor)
            {
                t.Join();
            }
        }

        private static void SignalAndWaitUntilRaceConditionChancesAreHigh()
        {
            _allThreadsStartedEvent.Signal();
            // Returns only once all 20 threads have signalled, so their loops begin together.
            _allThreadsStartedEvent.Wait();
        }
    }
}
