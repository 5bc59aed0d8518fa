/*
 * Each Create call returns a new NumberCruncher, and the instances share no state.
 */
namespace IndependentExecution
{
    class NumberCruncherFactory : INumberCruncherFactory
    {
        public INumberCruncher Create()
        {
            return new NumberCruncher();
        }
    }
}
