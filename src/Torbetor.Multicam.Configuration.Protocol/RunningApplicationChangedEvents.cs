/*
 * Declares the handler type for RunningApplicationChanged, taking a sender and event arguments.
 */
namespace Torbetor.Multicam.Configuration.Protocol
{
    public delegate void RuningXTServerApplicationChangedEventHandler(object sender, RunningXTServerApplicationChangedEventArgs e);
}
