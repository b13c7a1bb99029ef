/*
 * Audio chassis variants coded 0 to 14, with None at 0. A raw enum parameter supplies one of these
 * integer codes, never a member name.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum AudioChassis
    {
        None = 0,
        _16xlra = 1,
        _16xlrd = 2,
        _16xlra8xlrd = 3,
        _16xlra16bncd = 4,
        _16xlra4db15d = 5,
        _4db15a16bncd = 6,
        _4db15a4db15d = 7,
        _16xlrd4db15a = 8,
        _4db15d = 9,
        Madi16bncd2db15a = 10,
        Madi4db15d2db15a = 11,
        _4bncmadi2db15a = 12,
        Madi16bncd4db15a = 13,
        Madi4db15d4db15a = 14
    }
}
