/*
 * User effect choices: None at 0, then six effects coded 1 to 6.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum FxUser
    {
        None = 0,
        MixWipe = 1,
        Paint = 2,
        Target = 3,
        Split = 4,
        Logo = 5,
        Ofsl = 6
    }
}
