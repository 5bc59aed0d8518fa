/*
 * Runs a heavy factorial on a pool thread while the pool, without blocking Main, waits up to 0.4
 * seconds for its completion event and reports whether the signal or the timeout came first.
 */
using System;
using System.Threading;
using System.Numerics;

namespace ThreadPoolDemo
{
    class Program
    {
        static void Main(string[] args)
        {
            ManualResetEvent manualResetEvent = new ManualResetEvent(false);
            ThreadPool.QueueUserWorkItem(delegate (object e)
            {
                try
                {
                    BigInteger result = 1;
                    for (int i = 2; i < 15000; i++)
                        result *= i;
                }
                finally
                {
                    // Set in finally so the waiter is signaled even if the multiplication throws.
                    manualResetEvent.Set();
                }
            });

            RegisteredWaitHandle registeredWaitHandle = ThreadPool.RegisterWaitForSingleObject(
                manualResetEvent,
                  (obj, timeOut) =>
                  {
                      // timeOut is true when 0.4 s pass before Set; executeOnlyOnce true means one
                      // callback.
                      if (timeOut)
                          Console.WriteLine("Тайм-аут");
                      else
                          Console.WriteLine("Получили сигнал");
                  }, null, TimeSpan.FromSeconds(0.4), true);

            // Pool threads are background threads, so Main blocks here to keep the process alive
            // until a message prints.
            Console.ReadLine();
        }
    }
}
