using System;
using System.Threading;

namespace TimerSample
{
    /// <summary>
    /// Owns one System.Threading.Timer; Dispose stops further ticks, and a tick already running
    /// when Dispose is called is tolerated.
    /// </summary>
    internal class TimedMonitor:
        IDisposable
    {
        private Timer _timer;

        // Метод Start настраивает объект Timer для запуска своего ответного метода
        public void Start()
        {
            this._timer = new Timer(_ =>
            {
                Console.WriteLine("Таймер сработал.");
                Thread.Sleep(TimeSpan.FromSeconds(0.5));
                try
                {
                    // Re-arms one second after the half-second pause, with an infinite period, so
                    // ticks never overlap; throws ObjectDisposedException if Dispose ran
                    // meanwhile.
                    this._timer.Change(TimeSpan.FromSeconds(1), Timeout.InfiniteTimeSpan);
                }
                catch (ObjectDisposedException)
                {
                    // Перехватываем и игнорируем исключение ObjectDisposedException, которое может возникнуть, если таймер уже освобождён.
                }
            }, null, TimeSpan.FromSeconds(1), Timeout.InfiniteTimeSpan);
        }

        // Занимаемся освобождением ресурсов внутренним образом.
        public void Dispose()
        {
            // Null when Start was never called.
            if (this._timer != null)
            {
                this._timer.Dispose();
            }
        }
    }

    internal class Program
    {
        private static void Main(string[] args)
        {
            var t = new TimedMonitor();
            t.Start();
            // Ticks run on thread-pool threads until Enter is pressed.
            Console.ReadLine();
            t.Dispose();
        }
    }
}
