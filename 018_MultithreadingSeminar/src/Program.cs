/*
 * Entry point whose Main returns immediately without doing any work.
 */
using MultithreadingSeminar.System.Threading;
namespace MultithreadingSeminar
{
    class Program
    {
        static void Main(string[] args)
        {
           
        }
    }
}
