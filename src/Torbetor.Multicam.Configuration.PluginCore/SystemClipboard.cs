using System;
using System.Threading;
using System.Windows;

namespace Torbetor.Multicam.Configuration.PluginCore
{
    /// <summary>
    /// Class providing concret implementation of system clipboard.
    /// </summary>
    internal class SystemClipboard : IClipboard
    {
        /// <summary>
        /// Gets the text saved in clipboard
        /// </summary>
        /// <returns>Text saved in clipboard.</returns>
        public string GetText()
        {
            Exception caughtException = null;
            // Stays empty when the clipboard holds no text.
            string clipboardText = "";
            Thread thread = new Thread(() =>
                {
                    try
                    {
                        if (Clipboard.ContainsText())
                        {
                            clipboardText = System.Windows.Clipboard.GetText();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catch exception to rethrow outside of thread;
                        caughtException = ex;
                    }
                });

            // The WPF clipboard requires an STA thread. A dedicated one lets this method run from
            // any caller thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Blocks until the read finishes, so the captured text and exception are final before
            // use.
            thread.Join();

            if (caughtException != null)
            {
                throw caughtException; // Throw within this thread's context.
            }
            return clipboardText;
        }
    }
}
