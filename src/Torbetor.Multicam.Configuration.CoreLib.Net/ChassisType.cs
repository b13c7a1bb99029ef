/*
 * Sixteen chassis types coded 0 to 15. Each code is explicit, and enum parameters are validated
 * against these exact integers.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum ChassisType
    {
        Xt26u = 0,
        Xt24u = 1,
        Xl26u = 2,
        Xs5u = 3,
        Xt2Plus6u = 4,
        XtNano4u = 5,
        Next4u = 6,
        Xt34u = 7,
        Xt36u = 8,
        Xs6u = 9,
        XsNano4u = 10,
        Xs4u = 11,
        Xs36u = 12,
        Xs34u = 13,
        Xt4k = 14,
        Xs4k = 15
    }
}
