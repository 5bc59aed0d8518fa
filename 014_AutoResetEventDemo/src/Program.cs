/*
 * Two threads wait up to five seconds on a shared auto-reset event; after 2.5 seconds Main signals
 * it once, so one waiter is released and the other times out.
 */
using System;
using System.Threading;

namespace AutoResetEventDemo
{
    class Program
    {
        static void Main(string[] args)
        {
            new Thread(WaitingThreadRoutine).Start();
            new Thread(WaitingThreadRoutine).Start();

            Thread.Sleep(TimeSpan.FromSeconds(2.5));

            // The event resets itself after releasing a single waiting thread.
            InterestingEvent.Set();

            Console.ReadLine();
        }

        static readonly AutoResetEvent InterestingEvent = new AutoResetEvent(false);

        static void WaitingThreadRoutine()
        {
            if (InterestingEvent.WaitOne(TimeSpan.FromSeconds(5.0)))
                Console.WriteLine("Получил.");
            else
                Console.WriteLine("Ждал 5 секунд, ничего не получил.");
        }
    }
}
