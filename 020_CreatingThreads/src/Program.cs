/*
 * Computes 14999 factorial three ways at once: on a dedicated thread, as a thread-pool work item
 * and as a task, printing each result. Only the task is waited on, so the printouts can appear in
 * any order.
 */
using System;
using System.Numerics;
using System.Threading;
using System.Threading.Tasks;

namespace CreatingThreads
{
    class Program
    {
        static void Main(string[] args)
        {
            // Creating threads, the old fashioned way
            ThreadStart ts = new ThreadStart(() =>
            {
                BigInteger num = 1;
                // Multiplies 2 through 14999 into num, which starts at 1, so num ends as 14999
                // factorial.
                for (int j = 2; j < 15000; j++)
                {
                    num *= j;
                }
                Console.WriteLine(num);
            });
            Thread thread = new Thread(ts);
            thread.Start();

            // Another, easier way
            WaitCallback w = new WaitCallback((o) =>
            {
                BigInteger num = 1;
                for (int j = 2; j < 15000; j++)
                {
                    num *= j;
                }
                Console.WriteLine(num);
            });
            // Pool threads are background threads, so this result may never print if Main returns
            // before the work item finishes.
            ThreadPool.QueueUserWorkItem(w);

            // Tasks!
            Func<BigInteger> func = new Func<BigInteger>(() =>
            {
                BigInteger num = 1;
                for (int j = 2; j < 15000; j++)
                {
                    num *= j;
                }
                return num;
            });

            Task<BigInteger> task = new Task<BigInteger>(func);
            // A task built with new does not run until Start queues it to the default pool
            // scheduler.
            task.Start(TaskScheduler.Default);
            task.Wait();
            Console.WriteLine(task.Result);
        }
    }
}
