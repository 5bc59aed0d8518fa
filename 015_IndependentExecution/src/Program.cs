namespace IndependentExecution
{
    class Program
    {
        /// <summary>
        /// Empty entry point: no WorkerStupid is built, so running the program does nothing.
        /// </summary>
        static void Main(string[] args)
        {
        }
    }
}
