using System;
using System.Numerics;

namespace IndependentExecution
{
    /// <summary>
    /// Each run multiplies out 2999! and writes it on one console line, its only report.
    /// </summary>
    class NumberCruncher : INumberCruncher
    {
        public void Crunch()
        {
            BigInteger result = 1;
            for (int i = 2; i < 3000; i++)
                result *= i;
            Console.WriteLine(result);
        }
    }
}
