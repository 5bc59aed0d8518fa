/*
 * Declares how a caller obtains an INumberCruncher instance, through Create.
 */
namespace IndependentExecution
{
    interface INumberCruncherFactory
    {
        INumberCruncher Create();
    }
}
