/*
 * Starts twenty threads that each increment a shared integer 100000 times without locking, holds
 * them at a countdown event until all are ready, joins them, then prints the count beside the
 * expected total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace RaceConditionIncrement
{
    class Program
    {
        const int THREADS_TO_LAUNCH = 20;

        /// <summary>
        /// Its initial count equals the thread count, so Wait returns only after all twenty threads
        /// have signalled.
        /// </summary>
        static readonly CountdownEvent _allThreadsStartedEvent = new CountdownEvent(THREADS_TO_LAUNCH);
        static readonly CountdownEvent _allThreadsQuitEvent = new CountdownEvent(THREADS_TO_LAUNCH);

        static int _x = 0;

        static void Main(string[] args)
        {
            Console.WriteLine("Hit Enter");
            Console.ReadLine();

            List<Thread> threads = new List<Thread>();

            for (int i = 0; i < THREADS_TO_LAUNCH; i++)
            {
                
                Thread thread = new Thread(() =>
                {
                    SignalAndWaitUntilRaceConditionChancesAreHigh();
                    for (int j = 0; j < 100000; j++)
                    {
                        // The increment reads, adds and writes back as separate steps, so two
                        // threads can read the same value and one update is lost.
                        _x++;
                    }
                });

                thread.Start();

                threads.Add(thread);

            }

            BlockUntilAllThreadsQuit(threads);

            Console.WriteLine(_x);
            // Expected total is 20 × 100000 = 2,000,000.
            Console.WriteLine(THREADS_TO_LAUNCH * 100000);
            Console.ReadLine();
        }

        private static void BlockUntilAllThreadsQuit(IEnumerable<Thread> threadsToWaitFor)
        {
            foreach( Thread thread in threadsToWaitFor)
            {
                // Joining ensures every increment has finished before the count is printed.
                thread.Join();
            }
        }

        // Sends a signal that we think it's an optimal time to increment, then waits until
        // its reasonable to think we are maybe doing that in conjunction with other threads.
        private static void SignalAndWaitUntilRaceConditionChancesAreHigh()
        {
            _allThreadsStartedEvent.Signal();
            _allThreadsStartedEvent.Wait();
        }
    }
}
