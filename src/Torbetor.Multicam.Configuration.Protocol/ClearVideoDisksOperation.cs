namespace Torbetor.Multicam.Configuration.Protocol
{
    /// <summary>
    /// Clear operation performed by the server at the next start; sent to CfgWeb as its integer value.
    /// Unknown means that no operation is pending.
    /// </summary>
    public enum ClearVideoDisksOperation
    {
        Unknown = 0,
        Infrastructure = 1,
        ClearRecordTrains = 2,
        ClearIntraClips = 3,
        ClearLongGOPClips = 4
    }
}
