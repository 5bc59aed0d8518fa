/*
 * Starts twelve threads that each take one of five semaphore slots, print their managed thread id,
 * hold the slot ten seconds, then release it.
 */
using System;
using System.Threading;

namespace SemaphoreDemo
{
	class Program
	{
		static void Main(string[] args)
		{
			var semaphore = new Semaphore(5, 5);
			for (int i = 0; i < 12; i++)
				new Thread(Go).Start();

			void Go()
			{
				try
				{
					semaphore.WaitOne();
					Console.WriteLine(string.Format("Поток {0} добрался до семафора.", Thread.CurrentThread.ManagedThreadId));
					Thread.Sleep(TimeSpan.FromSeconds(10));
				}
				finally
				{
					// Freeing the slot lets one of the waiting threads go on.
					semaphore.Release();
				}
			}
		}
	}
}
