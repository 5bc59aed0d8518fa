/*
 * Runs DoWork on a thread-pool thread, stores any exception it throws, waits for the worker to
 * signal, then rethrows that exception on the main thread.
 */
using System;
using System.Threading;

namespace Exceptions
{
    class Program
    {
        static void Main(string[] args)
        {
            Exception exception = null;
            // Starts unsignaled, so WaitOne blocks until the worker finishes.
            var taskCompletionHandle = new ManualResetEvent(false);
            ThreadPool.QueueUserWorkItem(
                x =>
                    {
                        try
                        {
                            DoWork();
                        }
                        catch (Exception e)
                        {
                            // The original exception becomes InnerException, keeping its stack
                            // trace.
                            exception = new InvalidOperationException("Ошибка асинхронного задания", e);
                        }
                        finally
                        {
                            // Signalled in finally, so the main thread wakes whether DoWork
                            // succeeds or throws.
                            taskCompletionHandle.Set();
                        }
                    });
            taskCompletionHandle.WaitOne();
            if (exception != null)
                throw exception;
            Console.ReadLine();
        }

        private static void DoWork()
        {
            // Because DoWork always throws, Main always rethrows and never reaches ReadLine.
            throw new NotImplementedException();
        }
    }
}
