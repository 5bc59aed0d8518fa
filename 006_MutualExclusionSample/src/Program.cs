using System;
using System.Threading;

namespace MutualExclusionSample
{
	class Program
	{
		static void Main(string[] args)
		{
			//Мьютекс позволяет ограничить монопольное владение разделённым ресурсом
			//Это системный объект: может быть использован для взаимной блокировки процессов
			//Mutex (от mutual exclusion) - взаимное исключение
			const string myMutexName = "D9C87FF8-495D-48DE-A447-2D78FA05BE7E";
			// Passing false means the constructor does not take ownership; only WaitOne acquires
			// it.
			using (var mtx = new Mutex (false, myMutexName)) {
				try{

					// Zero timeout returns at once; false means another process holds the mutex,
					// so this copy exits.
					if (!mtx.WaitOne (0)) {
						Console.WriteLine ("Программа уже запущена.");
						return;
					}
				}
				catch (AbandonedMutexException) {
					//Исключение может возбуждаться при попытке захватить освобождённый мьютекс
					//Например, если ранее выполняющаяся программа имела в своём потоке
					//захваченныё мьютекс, но завершилась, не успев его освободить
					//В таком случае мьютекс считается освобождённым
				}

				Console.ReadLine ();
			}
		}
	}
}
