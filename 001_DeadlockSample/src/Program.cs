/*
 * Two endless threads take the same two locks in opposite order; once each holds its first lock
 * and waits for the other, neither prints again.
 */
using System;
using System.Threading;

namespace DeadlockSample
{
    class Program
    {
        static readonly object _section1 = new object();
        static readonly object _section2 = new object();

        static void Main(string[] args)
        {
            // New threads are foreground by default, so the process keeps running after Main
            // returns.
            new Thread(() =>
            {
                while (true)
                {
                    lock (_section1)
                    {
                        lock (_section2)
                        {
                            // Sleeping while holding both locks lengthens the time the other
                            // thread waits.
                            Thread.Sleep(15);
                        }
                    }
                    Console.WriteLine("OK");
                }
            }).Start();

            new Thread(() =>
            {
                while (true)
                {
                    // This thread takes the locks in the reverse order from the first thread.
                    lock (_section2)
                    {
                        lock (_section1)
                        {
                            Thread.Sleep(15);
                        }
                    }
                    Console.WriteLine("OK");
                }
            }).Start();
        }
    }
}
