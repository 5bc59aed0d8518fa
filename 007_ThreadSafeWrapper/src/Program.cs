/*
 * Runs 20 threads that each request keys 0 through 2999 through one shared WorkerThreadSafe, then
 * prints a message and waits for Enter once all have finished.
 */
namespace ThreadSafeWrapper
{
    using System;
    using System.Threading;

    internal class Program
    {
        private static void Main(string[] args)
        {
            var nonThreadSafeAndBuggyClass = new NonThreadSafeAndBuggyClass();
            var workerThreadSafe = new WorkerThreadSafe(nonThreadSafeAndBuggyClass);

            var allThreadsStartedEvent = new CountdownEvent(20);
            var allThreadsQuitEvent = new CountdownEvent(20);

            for (var i = 0; i < 20; i++)
            {
                new Thread(() =>
                {
                    allThreadsStartedEvent.Signal();
                    // Each thread blocks here until all 20 have signalled, so their calls start
                    // together.
                    allThreadsStartedEvent.Wait();
                    for (var j = 0; j < 3000; j++)
                    {
                        workerThreadSafe.DoWork(j);
                    }

                    allThreadsQuitEvent.Signal();
                })
                    .Start();
            }
            // Main waits until every thread has signalled completion before printing.
            allThreadsQuitEvent.Wait();

            Console.WriteLine("Работа закончена");
            Console.ReadLine();
        }
    }
}
