/*
 * Queues 1000 items that each block a pool thread for a minute, logging the start time and thread
 * id.
 */
using System;
using System.Threading;

namespace ThreadPoolThrottling
{
    class Program
    {
        static void Main(string[] args)
        {
            for (int i = 0; i < 1000; i++)
            {
                ThreadPool.QueueUserWorkItem(c =>
                {
                    Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff"));
                    Console.WriteLine(string.Format("Начинаю работу на потоке {0}", Thread.CurrentThread.ManagedThreadId));
                    // The sleep keeps this thread busy, so later items wait until the pool adds
                    // threads.
                    Thread.Sleep(TimeSpan.FromMinutes(1));
                    Console.WriteLine(string.Format("Закончил работу на потоке {0}", Thread.CurrentThread.ManagedThreadId));
                });
            }
            // Pool threads are background threads, so this wait keeps the process alive.
            Console.ReadLine();
        }
    }
}
