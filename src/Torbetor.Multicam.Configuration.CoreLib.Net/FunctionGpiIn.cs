/*
 * Functions assignable to a GPI input, coded 0 to 13 with NotDefined at 0. Transport choices come
 * first, and the mark and loop-exit choices start at 9.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum FunctionGpiIn
    {
        NotDefined = 0,
        Play = 1,
        Pause = 2,
        Recue = 3,
        Previous = 4,
        Next = 5,
        Skip = 6,
        Tally = 7,
        UsedByProtocol = 8,
        MarkIn = 9,
        MarkOut = 10,
        MarkInTally = 11,
        ExitLoopAsap = 12,
        ExitLoopOnSo = 13
    }
}
