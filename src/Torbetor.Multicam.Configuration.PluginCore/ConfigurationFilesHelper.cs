/*
 * Splits one configuration file path into directory, base name and extension at construction, and
 * derives the paths of companion files beside it from those parts. The stored parts never change
 * afterwards, so each helper describes exactly one configuration file.
 */
using System.IO;

namespace Torbetor.Multicam.Configuration.PluginCore
{
  public class ConfigurationFilesHelper
  {
    public string ConfigurationFilePath { get; private set; }
    /// <summary>
    /// Built on each read and keeps the configuration file's own extension: for a file line.xml in
    /// folder cfg this gives cfg/line_metadata.xml, while the summary path below gives cfg/line.sm.
    /// </summary>
    public string PluginConfigurationMetadataFilePath { get { return Path.Combine(DirectoryPath, FileNameWithoutExtension + "_metadata" + FileExtension); } }
    public string ConfigurationSummaryFilePath { get { return Path.Combine(DirectoryPath, FileNameWithoutExtension + ".sm"); } }

    public string DirectoryPath { get; private set; }
    public string FileNameWithoutExtension { get; private set; }
    public string FileExtension { get; private set; }

    public ConfigurationFilesHelper(string configurationFile)
    {
      ConfigurationFilePath        = configurationFile;
      DirectoryPath                = Path.GetDirectoryName(ConfigurationFilePath);
      FileNameWithoutExtension     = Path.GetFileNameWithoutExtension(ConfigurationFilePath);
      FileExtension                = Path.GetExtension(ConfigurationFilePath);
    }
  }
}
