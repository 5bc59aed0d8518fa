/*
 * Two threads wait on one unsignaled manual-reset event, and the main thread signals it after 2.5
 * seconds, so both waits succeed within their 5-second timeout.
 */
using System;
using System.Threading;

namespace ManualResetEventDemo
{
    class Program
    {
        static readonly ManualResetEvent ManualResetEvent = new ManualResetEvent(false);

        static void Main(string[] args)
        {
            new Thread(WaitingThreadRoutine).Start();
            new Thread(WaitingThreadRoutine).Start();
            Thread.Sleep(TimeSpan.FromSeconds(2.5));

            // Set stays signaled until reset, so it releases both waiting threads, not just one.
            ManualResetEvent.Set();
            Console.ReadLine();
        }

        private static void WaitingThreadRoutine()
        {
            // WaitOne returns false only if 5 seconds pass without a signal.
            if (ManualResetEvent.WaitOne(TimeSpan.FromSeconds(5)))
            {
                Console.WriteLine("Получил.");
            }
            else
            {
                Console.WriteLine("Ждал 5 секунд, ничего не получил.");
            }
        }
    }
}
