/*
 * Shows a Yes/No warning dialog on the stored dispatcher's thread and reports whether Yes was
 * chosen. Turning DisplayMessages off makes every request answer true.
 */
using TORBETOR.Controls;
using System;
using System.Windows;

namespace Torbetor.Multicam.Configuration.PluginUI
{
    static class ConfirmationMessageBoxProvider
    {
        public static bool DisplayMessages = true;

        public static bool ShowMessageBox(string message)
        {
            if (!DisplayMessages)
            {
                return true;
            }

            Func<MessageBoxResult> action = () => TORBETOR.Controls.MessageBox.Show(message, "Warning", MessageBoxButton.YesNo, MessageBoxImage.Warning);

            return ShowMessageBox(action) == MessageBoxResult.Yes;
        }

        static MessageBoxResult ShowMessageBox(Func<MessageBoxResult> action)
        {
            // Invoke blocks the caller until the dialog closes, and DispatcherHolder.Dispatcher
            // must be set beforehand.
            return DispatcherHolder.Dispatcher
                                   .Invoke(action);
        }
    }
}
