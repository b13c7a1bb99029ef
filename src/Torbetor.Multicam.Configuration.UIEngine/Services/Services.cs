/*
 * Bundles the configuration with one instance of each UI service, all created together in the
 * constructor. Models that receive the same Services object share its validation registry,
 * networks list and volatile-parameter set.
 */
using Torbetor.Multicam.Configuration.CoreLib.Net;

namespace Torbetor.Multicam.Configuration.UIEngine.Services
{
    public class Services
    {
        public IConfiguration Configuration { get; private set; }
        public ValidationService UIValidationService { get; private set; }
        public NetworksService NetworksService { get; private set; }
        public VolatileParametersService VolatileParametersService { get; private set; }

        public Services(IConfiguration configuration)
        {
            Configuration = configuration;
            UIValidationService = new ValidationService();
            NetworksService = new NetworksService();
            VolatileParametersService = new VolatileParametersService();
        }
    }
}
