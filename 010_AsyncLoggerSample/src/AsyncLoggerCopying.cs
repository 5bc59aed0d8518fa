/*
 * Hands messages to a wrapped synchronous logger on a background thread. LogMessage enqueues under
 * a lock and sets an auto-reset event; the worker wakes, copies and clears the queue under the
 * same lock, then writes the copy with the lock released. Start must come before LogMessage, which
 * throws otherwise, and MessagesLogged counts the messages written since the last Start.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace AsyncLoggerSample
{
    public class AsyncLoggerCopying : ILogger
    {
        private bool _isRunning;
        private readonly ILogger _synchronousLogger;
        private int _messagesLoggedInSession;

        private Thread _messageProcessingThread;
        private readonly object _stateProtectingCriticalSection = new object();

        /// <summary>
        /// Auto-reset, so several Set calls before the worker waits merge into one wake-up; that is
        /// enough because each wake-up takes the whole queue.
        /// </summary>
        private readonly AutoResetEvent _newMessageArrived = new AutoResetEvent(false);
        private readonly Queue<string> _messagesToLog = new Queue<string>();

        public AsyncLoggerCopying(ILogger synchronousLogger)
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

                // Zeroing here makes MessagesLogged count per session; Start throws while running,
                // so this only happens after Stop.
                _messagesLoggedInSession = 0;

                _messageProcessingThread = new Thread(ProcessMessages);
                // A background thread does not keep the process alive, and the worker loop has no
                // exit.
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

                List<string> messagesToLogCopy;
                lock (_stateProtectingCriticalSection)
                {
                    // Copying and clearing inside the lock lets the writes happen outside it, so
                    // LogMessage callers wait only for this copy; three queued messages give one
                    // copy of three.
                    messagesToLogCopy = new List<string>(_messagesToLog);
                    _messagesToLog.Clear();
                }

                foreach (var message in messagesToLogCopy)
                {
                    _synchronousLogger.LogMessage(message);
                }

                lock (_stateProtectingCriticalSection)
                {
                    // Added after the writes, so MessagesLogged reaches the enqueued total only
                    // once every message has been passed on.
                    _messagesLoggedInSession += messagesToLogCopy.Count;
                }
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

        public void LogMessage(string messageToLog)
        {
            if (messageToLog == null) throw new ArgumentNullException("messageToLog");

            lock (_stateProtectingCriticalSection)
            {
                MakeSureLoggerIsRunning();

                _messagesToLog.Enqueue(messageToLog);
                _newMessageArrived.Set();
            }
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
