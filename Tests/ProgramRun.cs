using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

// Several demos compare a sleep with a timeout and others load both cores, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// One built program started as its own process, its output collected line by line; Dispose
    /// kills it with its whole tree.
    /// </summary>
    sealed class ProgramRun : IDisposable
    {
        public static readonly TimeSpan Bound = TimeSpan.FromSeconds(60);

        private readonly Process _process;
        private readonly List<string> _lines = new List<string>();
        private readonly Task<string> _errors;
        private readonly Task _reading;

        public ProgramRun(string program) : this(AppContext.BaseDirectory, "dotnet", program + ".dll")
        {
        }

        public ProgramRun(string folder, params string[] command)
        {
            var startInfo = new ProcessStartInfo(command[0])
            {
                WorkingDirectory = folder,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
                StandardErrorEncoding = Encoding.UTF8,
            };
            foreach (var argument in command.Skip(1))
                startInfo.ArgumentList.Add(argument);

            _process = Process.Start(startInfo);
            _errors = _process.StandardError.ReadToEndAsync();
            _reading = Task.Run(() =>
            {
                string line;
                while ((line = _process.StandardOutput.ReadLine()) != null)
                    lock (_lines) _lines.Add(line);
            });
        }

        public string[] Lines { get { lock (_lines) return _lines.ToArray(); } }

        public bool HasExited => _process.HasExited;

        public void Enter()
        {
            _process.StandardInput.WriteLine();
            _process.StandardInput.Flush();
        }

        public string[] WaitFor(Func<string[], bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition(Lines))
            {
                Assert.True(watch.Elapsed < Bound, "no such output: " + string.Join(" | ", Lines.Take(20)));
                Thread.Sleep(100);
            }
            return Lines;
        }

        /// <summary>Waits, within the bound, for the end and for all of its output; gives the exit code.</summary>
        public int WaitForExit()
        {
            Assert.True(_process.WaitForExit(Bound) && _reading.Wait(Bound), "still running");
            return _process.ExitCode;
        }

        public string Errors => _errors.Wait(Bound) ? _errors.Result : null;

        public void Dispose()
        {
            if (!_process.HasExited)
                _process.Kill(entireProcessTree: true);
            _process.WaitForExit(Bound);
            _process.Dispose();
        }
    }
}
