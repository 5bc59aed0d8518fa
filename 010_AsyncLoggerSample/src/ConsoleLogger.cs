/*
 * Synchronous logger that writes each message as one line to standard output.
 */
using System;

namespace AsyncLoggerSample
{
    public class ConsoleLogger : ILogger
    {
        public void LogMessage(string messageToLog)
        {
            Console.WriteLine(messageToLog);
        }
    }
}
