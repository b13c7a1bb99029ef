/*
 * GPI input device choices coded 0 to 29. Rec1 to Rec6 are 17 to 22, but NotDefined sits at 23, so
 * Rec7 to Rec12 resume at 24. No single formula maps a Rec number to its code.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum DeviceGpiIn
    {
        Pgm1 = 0,
        Pgm2 = 1,
        Pgm3 = 2,
        Pgm4 = 3,
        Pgm5 = 4,
        Pgm6 = 5,
        Rmt1 = 6,
        Rmt2 = 7,
        Rmt3 = 8,
        Rmt4 = 9,
        SonyBvw75 = 10,
        XtenDd35 = 11,
        Odetics = 12,
        Avsp = 13,
        Ipdp = 14,
        Vdcp = 15,
        EditRec = 16,
        Rec1 = 17,
        Rec2 = 18,
        Rec3 = 19,
        Rec4 = 20,
        Rec5 = 21,
        Rec6 = 22,
        NotDefined = 23,
        Rec7 = 24,
        Rec8 = 25,
        Rec9 = 26,
        Rec10 = 27,
        Rec11 = 28,
        Rec12 = 29
    }
}
