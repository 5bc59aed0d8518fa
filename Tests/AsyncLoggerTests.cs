/*
 * Checks two logger types that pass messages on to an ILogger. Both must reject calls made outside
 * a Start–Stop run, and the naive one must deliver every message to its sink in the order logged.
 * A list-backed sink records what arrives so it can be compared with what was sent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AsyncLoggerSample;
using Xunit;

namespace Tests
{
    public class AsyncLoggerTests
    {
        private sealed class ListLogger : ILogger
        {
            public readonly List<string> Messages = new List<string>();

            public void LogMessage(string messageToLog)
            {
                Messages.Add(messageToLog);
            }
        }

        [Theory]
        [InlineData(typeof(AsyncLoggerNaive))]
        [InlineData(typeof(AsyncLoggerCopying))]
        public void LoggerRefusesCallsOutsideARun(Type loggerType)
        {
            // Activator with dynamic lets one test body drive either type, provided each has a
            // constructor that takes the sink.
            dynamic logger = Activator.CreateInstance(loggerType, new ListLogger());
            Assert.Throws<InvalidOperationException>(() => { logger.Stop(); });
            Assert.Throws<InvalidOperationException>(() => { logger.LogMessage("0"); });
            logger.Start();
            Assert.Throws<InvalidOperationException>(() => { logger.Start(); });
            Assert.Throws<ArgumentNullException>(() => { logger.LogMessage(null); });
            logger.Stop();
            Assert.Throws<InvalidOperationException>(() => { logger.LogMessage("0"); });
        }

        [Fact]
        public void NaiveLoggerHandsOnEveryMessageInOrder()
        {
            var sink = new ListLogger();
            var logger = new AsyncLoggerNaive(sink);
            logger.Start();
            var messages = Enumerable.Range(0, 1000).Select(i => i.ToString()).ToArray();
            foreach (var message in messages)
                logger.LogMessage(message);

            // The sink may receive messages after the LogMessage calls return, so the test polls
            // the count for up to ProgramRun.Bound (60 seconds) before comparing the whole list.
            Assert.True(SpinWait.SpinUntil(() => logger.MessagesLogged == messages.Length, ProgramRun.Bound));
            Assert.Equal(messages, sink.Messages);
        }
    }
}
