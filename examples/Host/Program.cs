// The host's part and no more: creates the plug-in, switches it online to the server whose address is given on the
// command line and shows its configuration panel in a window.
using System;
using System.Net;
using System.Windows;
using Torbetor.Multicam.Configuration.PluginUI;

namespace Host
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            IPAddress server;
            if (args.Length != 1 || !IPAddress.TryParse(args[0], out server))
            {
                Console.Error.WriteLine("Usage: Host.exe <server IP address>");
                return 1;
            }

            var application = new Application();
            using (var plugin = new Plugin())
            {
                try
                {
                    plugin.SwitchToOnlineMode(server, IPAddress.None);
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, "Switch to online mode failed");
                }

                var window = new Window
                {
                    Title = plugin.GetProductType() + " " + plugin.GetProductVersion() + " - " + server,
                    Content = plugin.GetConfigurationPanel(),
                    Width = 900,
                    Height = 700
                };
                return application.Run(window);
            }
        }
    }
}
