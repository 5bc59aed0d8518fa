/*
 * Declares a single parameterless operation, Crunch, that returns nothing.
 */
namespace IndependentExecution
{
    interface INumberCruncher
    {
        void Crunch();
    }
}
