/*
 * Keeps starting threads that block on one shared unsignaled event, each with a 256,000-byte
 * maximum stack, printing a running count until thread creation throws OutOfMemoryException.
 */
namespace NoFullStackCommitForThreadsSample
{
  using System;
  using System.Threading;

  internal class Program
  {
    private static void Main(string[] args)
    {
      // It is never set, so every thread stays blocked and alive.
      WaitHandle dummyHandle = new ManualResetEvent(false);
      try
      {
        int i = 0;
        while (true)
        {
          // Small solution: reduce the max stack size
          new Thread(() => dummyHandle.WaitOne(), 256 * 1000).Start();
          i++;
          Console.WriteLine(i);
        }
      }
      catch (OutOfMemoryException)
      {
        Console.WriteLine("Out of memory");
      }
    }
  }
}
