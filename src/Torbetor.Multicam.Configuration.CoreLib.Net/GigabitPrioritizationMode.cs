/*
 * Prioritization mode, coded Disabled 0, Beta 1 and Enabled 2.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum GigabitPrioritizationMode
    {
        Disabled = 0,
        Beta = 1,
        Enabled = 2
    }
}
