using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    /// <summary>
    /// Defines HDR profile values.
    /// </summary>
    public enum HdrProfile
    {
        /// <summary>
        /// Values are fixed explicitly so stored numbers keep their meaning; an unset HdrProfile
        /// defaults to Sdr.
        /// </summary>
        Sdr = 0,    // 0x00 – no HDR
        Hlg = 1,    // 0x01 – HLG HDR
        Pq = 2,     // 0x02 – PQ HDR
        Sl = 3,     // 0x03
        Vl = 4      // 0x04
    }

    /// <summary>
    /// Defines the UHD/SHV sample mapping.
    /// </summary>
    public enum UhdShvFormat
    {
        /// <summary>
        /// The leading underscore is needed because C# identifiers cannot start with a digit.
        /// </summary>
        _2SampleInterleave = 0, // 2-sample interleave
        SquareDivision = 1    // Square division
    }

    /// <summary>
    /// Specifies the color gamut of the video signal.
    /// </summary>
    public enum ColorGamut
    {
        Rec709 = 0,
        Rec2020 = 1
    }

    /// <summary>
    /// Specifies the audio slow motion mode.
    /// </summary>
    public enum AudioSlowMotion
    {
        /// <summary>
        /// On is 0, so an unset AudioSlowMotion defaults to On, unlike MakeLocalAuto where an unset
        /// value means Disable.
        /// </summary>
        On = 0,
        Off = 1,
        MonitoringOnly = 2
    }

    /// <summary>
    /// Specifies the local auto mode.
    /// </summary>
    public enum MakeLocalAuto
    {
        Disable = 0,
        Enable = 1
    }
}
