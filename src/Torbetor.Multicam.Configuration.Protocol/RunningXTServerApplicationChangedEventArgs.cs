/*
 * Event data holding the XT server application state that is now running. It is assigned only in
 * the constructor and cannot be changed afterwards.
 */
using System;

namespace Torbetor.Multicam.Configuration.Protocol
{
    public class RunningXTServerApplicationChangedEventArgs : EventArgs
    {
        public RunningXTServerApplicationChangedEventArgs(XTServerApplicationState newRunningApplication)
        {
            NewRunningApplication = newRunningApplication;
        }

        public XTServerApplicationState NewRunningApplication { get; private set; }
    }
}
