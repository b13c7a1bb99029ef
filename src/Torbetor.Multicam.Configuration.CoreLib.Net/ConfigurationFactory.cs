/*
 * Hands out a new Configuration on each call, behind the IConfigurationFactory interface.
 */
namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
    public class ConfigurationFactory : IConfigurationFactory
    {        
        public IConfiguration CreateConfiguration()
        {
            return new Configuration();
        }
    }
}
