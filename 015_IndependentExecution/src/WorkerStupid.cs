/*
 * Obtains one cruncher from an injected factory and calls its Crunch a hundred times in sequence.
 */
using System;

namespace IndependentExecution
{
    class WorkerStupid
    {
        private readonly INumberCruncherFactory _numberCruncherFactory;

        public WorkerStupid(INumberCruncherFactory numberCruncherFactory)
        {
            if (numberCruncherFactory == null)
            {
                throw new ArgumentNullException("numberCruncherFactory");
            }
            _numberCruncherFactory = numberCruncherFactory;
        }

        public void DoWork()
        {
            // Create runs once per DoWork, so all hundred calls share one instance.
            var numberCruncher = _numberCruncherFactory.Create();

            for (int i = 0; i < 100; i++)
            {
                numberCruncher.Crunch();
            }

        }

    }
}
