/*
 * Gigabit interface choices coded 0 to 4, with None last at 4 rather than at 0.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum GigabitPhicalInterface
    {
        H3xGbe = 0,
        PcGateway = 1,
        Tge1gbe = 2,
        Tge10gbe = 3,
        None = 4
    }
}
