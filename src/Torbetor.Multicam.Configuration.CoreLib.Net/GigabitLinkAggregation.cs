/*
 * Gigabit link aggregation modes: None at 0, then Lacp and two fault-tolerance modes.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum GigabitLinkAggregation
    {
        None = 0,
        Lacp = 1,
        AdapterFaultTolerance = 2,
        SwitchFaultTolerance = 3
    }
}
