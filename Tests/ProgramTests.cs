/*
 * Runs each sample program as its own process through ProgramRun and checks its exit code and its
 * standard output or error. Most programs wait for one Enter, so LinesAfterEnter bundles the
 * start, an optional pause, the Enter and the wait for a zero exit. Output that depends on thread
 * timing is checked by range or pattern rather than by exact text. The factorials two samples
 * print are recomputed here with BigInteger.
 */
using System;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// This multiplies 2 through n inclusive, so Factorial(2999) matches NumberCruncher's loop
        /// bounded by i &lt; 3000. An n of 0 or 1 gives "1".
        /// </summary>
        private static string Factorial(int n)
        {
            BigInteger result = 1;
            for (int i = 2; i <= n; i++)
                result *= i;
            return result.ToString();
        }

        /// <summary>Runs the program, presses Enter after the given hold, and gives its lines once it ends with 0.</summary>
        private static string[] LinesAfterEnter(string program, int holdMilliseconds = 0)
        {
            using var run = new ProgramRun(program);
            // With a hold of zero, Enter is written at once and stays in the redirected input
            // until the program reads it.
            Thread.Sleep(holdMilliseconds);
            run.Enter();
            Assert.Equal(0, run.WaitForExit());
            return run.Lines;
        }

        /// <summary>
        /// When only a program name is given, expected is an empty array, so that program must
        /// print nothing at all.
        /// </summary>
        [Theory]
        [InlineData("002_RaceConditionIncrementCorrectedA", "2000000", "2000000")]
        [InlineData("004_RaceConditionIncrementCorrected1", "2000000", "2000000")]
        [InlineData("005_RaceConditionIncrementCorrectedS", "2000000", "2000000")]
        [InlineData("013_RaceConditionIncrementCorrected3", "2000000", "2000000")]
        [InlineData("021_RaceConditionIncrementCorrected2", "2000000", "2000000")]
        [InlineData("007_ThreadSafeWrapper", "Работа закончена")]
        [InlineData("009_ManualResetEventDemo", "Получил.", "Получил.")]
        [InlineData("014_AutoResetEventDemo", "Получил.", "Ждал 5 секунд, ничего не получил.")]
        [InlineData("011_ImmutabilityIntroduction")]
        [InlineData("018_MultithreadingSeminar")]
        public void ProgramPrintsItsResultAndEndsAfterEnter(string program, params string[] expected)
        {
            Assert.Equal(expected, LinesAfterEnter(program));
        }

        [Fact]
        public void DeadlockSampleStopsPrintingButKeepsRunning()
        {
            using var run = new ProgramRun("001_DeadlockSample");
            int seen = -1;
            // Each check sleeps two seconds. The wait ends once some output exists and the line
            // count has not changed between two checks, which is taken as printing having stopped.
            run.WaitFor(lines =>
            {
                if (lines.Length > 0 && lines.Length == seen)
                    return true;
                seen = lines.Length;
                Thread.Sleep(2000);
                return false;
            });
            Assert.All(run.Lines, line => Assert.Equal("OK", line));
            // The process must still be alive here; disposing the run kills it with its whole
            // tree.
            Assert.False(run.HasExited);
        }

        [Fact]
        public void ThreadPoolDemoGetsSignalOrTimeout()
        {
            Assert.Contains(Assert.Single(LinesAfterEnter("003_ThreadPoolDemo", 1000)), new[] { "Получили сигнал", "Тайм-аут" });
        }

        [Fact]
        public void MutualExclusionSampleRefusesSecondCopyWhileFirstRuns()
        {
            const string program = "006_MutualExclusionSample";
            using (var first = new ProgramRun(program))
            {
                // Two seconds give the first copy time to start before the second one is launched.
                Thread.Sleep(2000);
                using (var second = new ProgramRun(program))
                {
                    Assert.Equal(0, second.WaitForExit());
                    Assert.Equal(new[] { "Программа уже запущена." }, second.Lines);
                }
                first.Enter();
                Assert.Equal(0, first.WaitForExit());
            }
            // Once the first copy has exited, a new copy must run normally and print nothing.
            using var third = new ProgramRun(program);
            third.Enter();
            Assert.Equal(0, third.WaitForExit());
            Assert.Empty(third.Lines);
        }

        [Fact]
        public void NoFullStackCommitSampleCountsThreadsUntilRefused()
        {
            const string program = "008_NoFullStackCommitForThreadsSampl";
            // Made with the usual umask, so that nobody may read it.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            try
            {
                foreach (var file in new[] { program + ".dll", program + ".runtimeconfig.json" })
                    File.Copy(Path.Combine(AppContext.BaseDirectory, file), Path.Combine(folder.FullName, file));
                // The cap on processes bounds the threads; root ignores it, so root runs the program as nobody.
                var command = new[] { "prlimit", "--nproc=64" }
                    .Concat(Environment.IsPrivilegedProcess ? new[] { "setpriv", "--reuid=65534", "--regid=65534", "--clear-groups" } : new string[0])
                    .Concat(new[] { "dotnet", program + ".dll" }).ToArray();
                using var run = new ProgramRun(folder.FullName, command);
                // The lines before the first "Out of memory" must count 1, 2, 3 and upward without
                // a gap, and there must be at least one.
                var counts = run.WaitFor(lines => lines.Contains("Out of memory")).TakeWhile(line => line != "Out of memory").ToArray();
                Assert.NotEmpty(counts);
                Assert.Equal(Enumerable.Range(1, counts.Length).Select(i => i.ToString()), counts);
            }
            finally
            {
                // The run is declared inside try, so its process is killed and disposed before the
                // folder is deleted, even when an assertion fails.
                folder.Delete(true);
            }
        }

        [Fact]
        public void AsyncLoggerSampleWritesEveryMessageInOrderThenRate()
        {
            var lines = LinesAfterEnter("010_AsyncLoggerSample");
            Assert.True(lines.Length > 1);
            // The last line carries the rate. Every line before it must equal its own index, which
            // shows the messages arrived complete and in order.
            Assert.StartsWith("Скорость (сообщения/сек.): ", lines[^1]);
            for (int i = 0; i < lines.Length - 1; i++)
                Assert.Equal(i.ToString(), lines[i]);
        }

        [Fact]
        public void RaceConditionIncrementLosesNoMoreThanItCounts()
        {
            using var run = new ProgramRun("012_RaceConditionIncrement");
            // Both Enters are queued before any output is read, and the program must end with
            // exactly three lines.
            run.Enter();
            run.Enter();
            Assert.Equal(0, run.WaitForExit());
            var lines = run.Lines;
            Assert.Equal(3, lines.Length);
            Assert.Equal("Hit Enter", lines[0]);
            // The middle count is only bounded, from 0 to 2000000, while the final line must be
            // exactly 2000000.
            Assert.InRange(int.Parse(lines[1]), 0, 2000000);
            Assert.Equal("2000000", lines[2]);
        }

        [Fact]
        public void IndependentExecutionPrintsHundredFactorials()
        {
            using var run = new ProgramRun("015_IndependentExecution");
            Assert.Equal(0, run.WaitForExit());
            // The program must exit on its own, with no Enter, and print 2999! exactly 100 times.
            Assert.Equal(Enumerable.Repeat(Factorial(2999), 100), run.Lines);
        }

        [Fact]
        public void ThreadPoolThrottlingStartsWorkUntilEnter()
        {
            // After two seconds and an Enter, at least one line must match the pattern with a
            // thread number.
            Assert.Contains(LinesAfterEnter("016_ThreadPoolThrottling", 2000), line => Regex.IsMatch(line, @"^Начинаю работу на потоке \d+$"));
        }

        [Fact]
        public void ExceptionsRethrowsWorkerFailureOnMainThread()
        {
            using var run = new ProgramRun("017_Exceptions");
            // The run must fail with a nonzero exit code. Standard error must show an
            // InvalidOperationException with a NotImplementedException as its inner exception,
            // which " ---> " marks.
            Assert.NotEqual(0, run.WaitForExit());
            Assert.Matches(@"System\.InvalidOperationException: Ошибка асинхронного задания\s+---> System\.NotImplementedException", run.Errors);
        }

        [Fact]
        public void TimerSampleTicksUntilEnter()
        {
            // A 3.5 second hold before Enter must let the timer print at least twice, with every
            // line the same text.
            var lines = LinesAfterEnter("019_TimerSample", 3500);
            Assert.True(lines.Length >= 2);
            Assert.All(lines, line => Assert.Equal("Таймер сработал.", line));
        }

        [Fact]
        public void CreatingThreadsPrintsSameFactorialFromEachWay()
        {
            using var run = new ProgramRun("020_CreatingThreads");
            Assert.Equal(0, run.WaitForExit());
            var lines = run.Lines;
            var expected = Factorial(14999);
            // There must be at least two lines, and every one must equal 14999!.
            Assert.True(lines.Length >= 2);
            Assert.All(lines, line => Assert.Equal(expected, line));
        }

        [Fact]
        public void SemaphoreDemoLetsAllTwelveThreadsThrough()
        {
            using var run = new ProgramRun("022_SemaphoreDemo");
            Assert.Equal(0, run.WaitForExit());
            // Every line must match the pattern, there must be exactly twelve, and the captured
            // thread numbers must all differ.
            var threads = run.Lines.Select(line => Regex.Match(line, @"^Поток (\d+) добрался до семафора\.$")).ToArray();
            Assert.Equal(12, threads.Length);
            Assert.All(threads, match => Assert.True(match.Success));
            Assert.Equal(12, threads.Select(match => match.Groups[1].Value).Distinct().Count());
        }
    }
}
