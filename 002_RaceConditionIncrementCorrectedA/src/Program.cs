/*
 * Twenty threads each increment a shared counter 100000 times, using an AutoResetEvent as a lock
 * so only one thread at a time runs the increment. A CountdownEvent holds the threads until all
 * have started, so they contend at once. Main then joins every thread and prints the counter
 * beside the expected total, 2,000,000, and the two should match.
 */
using System.Collections.Generic;
using System.Threading;

namespace RaceConditionIncrementCorrectedAutoResetEvent
{
    class Program
    {
        const int threadCount = 20, repetitionCount = 100000;

        static void Main( string[] args )
        {
            var calculationThreads = new List<Thread>( threadCount );
            for( int threadIdx = 0; threadIdx < threadCount; ++threadIdx )
            {
                var thread = new Thread( () =>
                {
                    SignalAndWaitUntilRaceConditionChancesAreHigh();
                    for( int repetitionIdx = 0; repetitionIdx < repetitionCount; ++repetitionIdx )
                    {
                        // WaitOne admits one waiter and resets the event, and Set admits the next,
                        // so no two read-modify-write steps on _x interleave.
                        _autoResetEvent.WaitOne();
                        ++_x;
                        _autoResetEvent.Set();
                    }
                } );

                thread.Start();
                calculationThreads.Add( thread );
            }

            BlockUntilAllThreadsQuit( calculationThreads );

            // Disposing is done only after every join, when no thread can still wait on or set the
            // event.
            _autoResetEvent.Dispose();
            System.Console.WriteLine( _x );
            System.Console.WriteLine( threadCount * repetitionCount );
            System.Console.ReadLine();
        }

        static void BlockUntilAllThreadsQuit( IEnumerable<Thread> threadsToWaitFor )
        {
            foreach( var thread in threadsToWaitFor )
                thread.Join();
        }

        static void SignalAndWaitUntilRaceConditionChancesAreHigh()
        {
            _allThreadsStartedEvent.Signal();
            // Each thread signals and then blocks until all 20 signals bring the count to zero.
            _allThreadsStartedEvent.Wait();
        }

        static readonly CountdownEvent _allThreadsStartedEvent = new CountdownEvent( threadCount );

        static readonly CountdownEvent _allThreadsQuitEvent = new CountdownEvent( threadCount );

        /// <summary>
        /// It starts signaled so the first WaitOne passes; unsignaled, every thread would block
        /// forever.
        /// </summary>
        static readonly AutoResetEvent _autoResetEvent = new AutoResetEvent( true );

        static int _x;
    }
}
