using System;
using Truck.Configuration.IPlugin;

namespace Torbetor.Multicam.Configuration.PluginCore
{
    /// <summary>
    /// Define a reporter class to monitor the progress of a configuration being applied.
    /// </summary>
    public class ConfigurationApplyProgressReporter
    {
        /// <summary>
        /// May be null; reporting then does nothing.
        /// </summary>
        private IProgress<ConfigurationApplyProgressState> _progress;

        /// <summary>
        /// Constructor class.
        /// </summary>
        /// <param name="progress">The progress interface passed to monitor the applying of a configuration.</param>
        public ConfigurationApplyProgressReporter(IProgress<ConfigurationApplyProgressState> progress)
        {
            _progress = progress;
        }

        /// <summary>
        /// Report the progress to the progress interface instance.
        /// </summary>
        /// <param name="progressPercentage">The percentage of the progression of the configuration applied</param>
        /// <param name="state">The current step of the configuration applying.</param>
        public void ReportProgress(int progressPercentage, string state)
        {
            // A null progress sink turns every report into a no-op, so callers can report steps
            // without checking whether anyone is listening.
            if (_progress!=null)
            {
                _progress.Report(new ConfigurationApplyProgressState(progressPercentage, state));
            }
        }
    }
}
