/*
 * Carries the ClearVideoDisksOperation given at construction to handlers of a pending-operation
 * change; handlers can read the operation but cannot replace it.
 */
using Torbetor.Multicam.Configuration.Protocol;

namespace Torbetor.Multicam.Configuration.PluginCore.Events
{
    public class PendingClearVideoDisksOperationChangedEventArgs
    {
        public ClearVideoDisksOperation Operation { get; private set; }

        public PendingClearVideoDisksOperationChangedEventArgs(ClearVideoDisksOperation operation)
        {
            Operation = operation;
        }
    }
}
