/*
 * Turns configuration notifications into one ParameterChanged event for a single parameter. An
 * update that includes the watched identifier raises it, and so does any whole-configuration
 * change. Updates to other parameters are ignored.
 */
using System;
using System.Linq;

namespace Torbetor.Multicam.Configuration.UIEngine.Models
{
    public class ParameterObserver
    {
        private string _parameterId;

        public event EventHandler ParameterChanged = delegate { };

        public ParameterObserver(Services.Services services, string parameterId)
        {
            _parameterId = parameterId;
            services.Configuration.ParameterChanged += OnParameterChanged;
            services.Configuration.ConfigurationChanged += OnConfigurationChanged;
        }

        private void OnConfigurationChanged(object sender, EventArgs e)
        {
            // Raised without checking the identifier, because a configuration change may alter
            // every parameter.
            ParameterChanged(this, new EventArgs());
        }

        private void OnParameterChanged(object sender, CoreLib.Net.ParameterChangedEventArgs e)
        {
            if (e.Update.Contains(_parameterId))
            {
                ParameterChanged(this, new EventArgs());
            }
        }
    }
}
