/*
 * Shared, settable slot for the WPF dispatcher that confirmation dialogs run on.
 */
using System.Windows.Threading;

namespace Torbetor.Multicam.Configuration.PluginUI
{
    public static class DispatcherHolder
    {
        public static Dispatcher Dispatcher { get; set; }
    }
}
