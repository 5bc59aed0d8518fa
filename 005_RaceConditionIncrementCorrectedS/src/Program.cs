/*
 * Twenty threads each increment a shared counter 100000 times, with a one-permit semaphore making
 * every increment exclusive. Each thread first waits at a countdown barrier so all twenty start
 * incrementing together, and Main joins them all before disposing the semaphore and printing the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace RaceConditionIncrementCorrectedSemaphore
{
    internal class Program
    {
        /// <summary>
        /// The count of 20 must match the threads started in Main, or Wait never returns.
        /// </summary>
        private static readonly CountdownEvent _allThreadsStartedEvent = new CountdownEvent(20);
        private static readonly CountdownEvent _allThreadsQuitEvent = new CountdownEvent(20);
        /// <summary>
        /// Initial and maximum count of 1 lets one thread increment at a time.
        /// </summary>
        private static readonly Semaphore _semaphore = new Semaphore(1, 1);
        private static int _x;

        private static void Main(string[] args)
        {
            var threads = new List<Thread>();
            for (var i = 0; i < 20; i++)
            {
                var thread = new Thread(delegate()
                    {
                        SignalAndWaitUntilRaceConditionChancesAreHigh();
                        for (var j = 0; j < 100000; j++)
                        {
                            _semaphore.WaitOne();
                            _x++;
                            _semaphore.Release();
                        }
                    });
                thread.Start();
                threads.Add(thread);
            }
            BlockUntilAllThreadsQuit(threads);
            // Disposed only after every thread is joined, so no thread still calls WaitOne.
            _semaphore.Dispose();
            // 20 threads × 100000 increments = 2000000 when no update is lost.
            Console.WriteLine(_x);
            Console.WriteLine(2000000); //this is what I/the user wants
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
