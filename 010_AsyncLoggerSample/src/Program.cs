/*
 * Measures how many messages per second the copying logger accepts from one thread over about a
 * second. It then waits for the worker to write them all and prints the rate.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace AsyncLoggerSample
{
    class Program
    {
        static void Main(string[] args)
        {
            var asyncLogger = new AsyncLoggerCopying(new ConsoleLogger());
            asyncLogger.Start();

            Stopwatch sw = Stopwatch.StartNew();

            int messagesLogged = 0;
            while (sw.ElapsedMilliseconds < 1000)
            {
                asyncLogger.LogMessage(messagesLogged.ToString());

                messagesLogged++;
            }
            sw.Stop();

            // For example, 500,000 messages over 1000 ms gives 500 per millisecond, or 500,000 per
            // second.
            double messagesPerMillisecond = ((double)messagesLogged / sw.ElapsedMilliseconds);
            double messagesPerSecond = messagesPerMillisecond * 1000;

            while (asyncLogger.MessagesLogged != messagesLogged)
            {
                Thread.Sleep(500);
            }

            Console.WriteLine("Скорость (сообщения/сек.): " + messagesPerSecond);
            Console.ReadLine();
        }
    }
}
