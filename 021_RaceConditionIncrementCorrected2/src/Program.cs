/*
 * Twenty threads each add 100,000 to a shared counter under one lock. They are released together
 * so they contend for the lock, and the main thread joins them all before printing the total
 * beside the expected value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace RaceConditionIncrementCorrected2
{
    class Program
    {
        static int _x = 0;
        /// <summary>
        /// The count of 20 matches the thread count, so Wait returns only after every worker has
        /// signaled.
        /// </summary>
        static readonly CountdownEvent _allThreadsStartedEvent = new CountdownEvent(20);
        static readonly CountdownEvent _allThreadsQuitEvent = new CountdownEvent(20);
        static readonly object _stateProtectingCriticalSection = new object();

        static void Main(string[] args)
        {
            List<Thread> threads = new List<Thread>();

            for (int i = 0; i<20; i++)
            {
                ThreadStart threadAction = () =>
                {
                    SignalAndWaitUntilRaceConditionChancesAreHigh();
                    for (int j = 0; j<100000; j++)
                    {
                        // Holding the lock makes each read-increment-write of _x run alone, so no
                        // increment is lost.
                        Monitor.Enter(_stateProtectingCriticalSection);
                        _x++;
                        Monitor.Exit(_stateProtectingCriticalSection);
                    }
                };
                Thread workThread = new Thread(threadAction);
                workThread.Start();
                threads.Add(workThread);
            }

            // Joining every thread ensures _x is read only after all increments finish.
            BlockUntilAllThreadsQuit(threads);

            Console.WriteLine(_x);
            // Expected total: 20 threads × 100,000 increments = 2,000,000.
            Console.WriteLine(2000000);
            Console.ReadLine();
        }

        static void BlockUntilAllThreadsQuit(IEnumerable<Thread> threadsToWaitFor)
        {
            foreach (Thread threadToJoinOn in threadsToWaitFor)
            {
                threadToJoinOn.Join();
            }
        }

        /// <summary>
        /// Each thread signals once, then blocks until all 20 have signaled, so the workers start
        /// their loops at nearly the same time.
        /// </summary>
        static void SignalAndWaitUntilRaceConditionChancesAreHigh()
        {
            _allThreadsStartedEvent.Signal();
            _allThreadsStartedEvent.Wait();
        }
    }
}
