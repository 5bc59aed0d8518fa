/*
 * Contract shared by the console writer and both background-thread loggers.
 */
namespace AsyncLoggerSample
{
    public interface ILogger
    {
        void LogMessage(string messageToLog);
    }
}
