/*
 * Builds the lists of clear-video-disks commands in two sets: one for the plugin itself and one
 * for setup, whose command names carry a Global prefix. Both lists are rebuilt on every call and
 * check the configuration's chassis type. The Intra-only and LongGOP-only entries therefore appear
 * or disappear with the configuration as it is at that moment.
 */
using Torbetor.Multicam.Configuration.CoreLib.Net;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Truck.Configuration.IPlugin;

namespace Torbetor.Multicam.Configuration.PluginCore
{
  internal class CustomCommands
  {
    IConfiguration _configuration;

    public CustomCommands(IConfiguration configuration)
    {
      _configuration = configuration;
    }

    public ReadOnlyCollection<CustomCommand> GetPluginCustomCommands()
    {
      var commands = new List<CustomCommand>();

      AddPluginClearVideoDisksCommands(commands);

      return commands.AsReadOnly();
    }

    public ReadOnlyCollection<CustomCommand> GetSetupCustomCommands()
    {
      var commands = new List<CustomCommand>();

      AddSetupClearVideoDisksCommands(commands);

      return commands.AsReadOnly();
    }

    public bool IsCommandAvailable(CustomCommand command)
    {
      // Rebuilds both lists and compares only the Command string, so display text does not matter.
      // A command counts as available when exactly one entry in either list matches; for example,
      // "ClearIntraClips" on an Xt26u chassis matches nothing and returns false.
      return GetPluginCustomCommands().Where(x => x.Command == command.Command).Count() == 1
             || GetSetupCustomCommands().Where(x => x.Command == command.Command).Count() == 1;
    }

    /// <summary>
    /// The order is fixed: the full clear first, then the optional Intra and LongGOP entries, then
    /// record trains, and cancel last.
    /// </summary>
    private void AddPluginClearVideoDisksCommands(List<CustomCommand> commands)
    {
      commands.Add(new CustomCommand("ClearVideoDisks", "Clear video disks"));
      
      if (AreLongGopClearVideoDisksAvailable())
      {
        commands.Add(new CustomCommand("ClearIntraClips", "Clear only Intra clips"));
        commands.Add(new CustomCommand("ClearLongGOPClips", "Clear only LongGOP clips"));
      }
      
      commands.Add(new CustomCommand("ClearRecordTrains", "Clear only record trains"));
      commands.Add(new CustomCommand("CancelClearVideoDisks", "Cancel clear video disks"));
    }

    /// <summary>
    /// Mirrors the plugin list entry for entry, with each command name prefixed by Global and the
    /// same display texts.
    /// </summary>
    private void AddSetupClearVideoDisksCommands(List<CustomCommand> commands)
    {
      commands.Add(new CustomCommand("GlobalClearVideoDisks", "Clear video disks"));
      
      if (AreLongGopClearVideoDisksAvailable())
      {
        commands.Add(new CustomCommand("GlobalClearIntraClips", "Clear only Intra clips"));
        commands.Add(new CustomCommand("GlobalClearLongGOPClips", "Clear only LongGOP clips"));
      }
      
      commands.Add(new CustomCommand("GlobalClearRecordTrains", "Clear only record trains"));
      commands.Add(new CustomCommand("GlobalCancelClearVideoDisks", "Cancel clear video disks"));
    }

    /// <summary>
    /// The chassis types listed explicitly return false. Any other type returns true.
    /// </summary>
    private bool AreLongGopClearVideoDisksAvailable()
    {
      // Read on each call, so a changed chassis in the configuration changes the command lists at
      // once.
      var chassisType = _configuration.GetParameterValue<ChassisType>("/chassis");

      switch (chassisType)
      {
        case ChassisType.Xt26u:
        case ChassisType.Xt24u:
        case ChassisType.Xl26u:
          return false;

        default:
          return true;
      }
    }
  }
}
