/*
 * Twenty threads each increment a shared counter 100000 times, locking a mutex around every
 * increment so no update is lost. A countdown barrier releases all the loops together, and Main
 * joins every thread before printing the total beside the expected value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace RaceConditionIncrementCorrected3
{
    class Program
    {
        private static int _x;
        /// <summary>
        /// Starts at 20, with one signal per thread; Wait unblocks only after all 20 have
        /// signalled, so this count must match the number of threads.
        /// </summary>
        private static readonly CountdownEvent _allThreadsStartedEvent = new CountdownEvent(20);
        private static readonly CountdownEvent _allThreadsQuitEvent = new CountdownEvent(20);
        private static readonly Mutex _mutex = new Mutex();

        static void Main(string[] args)
        {
            var threadsCreated = new List<Thread>();

            for (int i = 0; i < 20; i++)
            {
                var thread = new Thread(() =>
                {                    
                    SignalAndWaitUntilRaceConditionChancesAreHigh();

                    for (int j = 0; j < 100000; j++)
                    {
                        // A mutex must be released by the thread that acquired it, so each acquire
                        // and release pair stays inside one iteration.
                        _mutex.WaitOne();
                        _x++;
                        _mutex.ReleaseMutex();
                    }
                });

                thread.Start();

                threadsCreated.Add(thread);
            }

            BlockUntilAllThreadsQuit(threadsCreated);
            _mutex.Dispose();

            Console.WriteLine(_x);
            // Expected total: 20 threads times 100000 increments.
            Console.WriteLine(2000000);

            Console.ReadLine();
        }

        private static void BlockUntilAllThreadsQuit(IEnumerable<Thread> threadsToWaitFor)
        {
            foreach (var thread in threadsToWaitFor)
            {
                thread.Join();
            }
        }

        private static void SignalAndWaitUntilRaceConditionChancesAreHigh()
        {
            _allThreadsStartedEvent.Signal();
            _allThreadsStartedEvent.Wait();
        }
    }
}
