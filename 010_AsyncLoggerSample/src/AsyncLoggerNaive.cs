/*
 * Hands messages to a wrapped synchronous logger on a background thread, using one lock both for
 * the queue and for the writing. The worker waits on an auto-reset event, then dequeues and writes
 * every queued message while holding the lock that LogMessage, Start, Stop and MessagesLogged also
 * take.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace AsyncLoggerSample
{
    // A "naive" version of the AsyncLogger demonstrating
    // the problems with using a single lock.
    public class AsyncLoggerNaive : ILogger
    {
        private bool _isRunning;
        private readonly ILogger _synchronousLogger;
        private int _messagesLoggedInSession;

        private Thread _messageProcessingThread;
        private readonly object _stateProtectingCriticalSection = new object();

        /// <summary>
        /// Set calls made before the worker waits collapse into one signal, which is enough because
        /// each wake-up empties the queue.
        /// </summary>
        private readonly AutoResetEvent _newMessageArrived = new AutoResetEvent(false);
        private readonly Queue<string> _messagesToLog = new Queue<string>();

        public AsyncLoggerNaive(ILogger synchronousLogger)
        {
            if (synchronousLogger == null) throw new ArgumentNullException("synchronousLogger");

            _synchronousLogger = synchronousLogger;
        }

        public void Start()
        {
            lock (_stateProtectingCriticalSection)
            {
                if (_isRunning)
                {
                    throw new InvalidOperationException("Логгер уже запущен");
                }

                // Starting a session zeroes the count that MessagesLogged reports.
                _messagesLoggedInSession = 0;

                _messageProcessingThread = new Thread(ProcessMessages);
                // Background, so the endless worker loop does not keep the process running after
                // Main returns.
                _messageProcessingThread.IsBackground = true;

                _isRunning = true;
                _messageProcessingThread.Start();
            }
        }

        private void ProcessMessages()
        {
            while (true)
            {
                _newMessageArrived.WaitOne();

                lock (_stateProtectingCriticalSection)
                {
                    // Each write to the wrapped logger happens inside the lock, so a LogMessage
                    // call arriving during a drain waits until the queue is empty; the count rises
                    // by one per message.
                    while (_messagesToLog.Count > 0)
                    {
                        _synchronousLogger.LogMessage(_messagesToLog.Dequeue());
                        _messagesLoggedInSession++;
                    }
                }
            }
        }

        public void LogMessage(string messageToLog)
        {
            if (messageToLog == null) throw new ArgumentNullException("messageToLog");

            lock (_stateProtectingCriticalSection)
            {
                // Checked under the lock so a concurrent Stop cannot clear _isRunning between this
                // check and the enqueue.
                MakeSureLoggerIsRunning();

                _messagesToLog.Enqueue(messageToLog);
                _newMessageArrived.Set();
            }
        }

        public void Stop()
        {
            lock (_stateProtectingCriticalSection)
            {
                if (!_isRunning)
                {
                    throw new InvalidOperationException("Логгер не запущен");
                }
                _isRunning = false;
            }
        }

        public int MessagesLogged
        {
            get { lock (_stateProtectingCriticalSection) { return _messagesLoggedInSession; } }
        }

        private void MakeSureLoggerIsRunning()
        {
            if (!_isRunning)
            {
                throw new InvalidOperationException("Логгер может обрабатывать сообщения только когда запущен. Запустите его.");
            }
        }
    }
}
