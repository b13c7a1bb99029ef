/*
 * Event data holding the targeted configuration line number passed to the constructor, which
 * handlers can read but not set.
 */
using System;

namespace Torbetor.Multicam.Configuration.PluginCore.Events
{
  public class TargetedConfigurationLineChangedEventArgs : EventArgs
  {
    public int TargetedConfigurationLine { get; private set; }

    public TargetedConfigurationLineChangedEventArgs(int targetedConfigurationLine)
  {
    TargetedConfigurationLine = targetedConfigurationLine;
  }
  }
}
