namespace IndependentExecution
{
    class Program
    {
        /// <summary>
        /// Builds a WorkerStupid over a NumberCruncherFactory and runs its hundred crunches.
        /// </summary>
        static void Main(string[] args)
        {
            new WorkerStupid(new NumberCruncherFactory()).DoWork();
        }
    }
}
