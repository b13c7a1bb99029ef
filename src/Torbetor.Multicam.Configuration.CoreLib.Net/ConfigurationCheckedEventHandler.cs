/*
 * Handler signature for the ConfigurationChecked event that IConfiguration declares.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public delegate void ConfigurationCheckedEventHandler(object sender, ConfigurationCheckedEventArgs e);
}
