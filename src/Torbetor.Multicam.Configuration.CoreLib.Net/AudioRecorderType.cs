/*
 * Recorder audio types coded 0 to 7. NotUsed is 0, the plain types are 1 to 4, and their paired
 * variants are 5 to 7.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public enum AudioRecorderType
    {
        NotUsed = 0,
        Analog = 1,
        Digital = 2,
        Embedded = 3,
        Madi = 4,
        DigitalDolby = 5,
        EmbeddedDolby = 6,
        MadiDolby = 7
    }
}
