/*
 * Asks the user, through a Yes/No warning box, whether pending configuration changes may be
 * overwritten, and returns true only for Yes. Both public confirmations build a box-showing
 * delegate and hand it to a shared dispatch step. That step runs the delegate directly when the
 * caller owns DispatcherHolder's dispatcher, and otherwise marshals it onto that dispatcher from a
 * temporary STA thread.
 */
using System;
using System.Threading;
using System.Windows;

namespace Torbetor.Multicam.Configuration.PluginUI
{
    internal static class OverwritePendingChangesMessageBox
    {
        public static bool ConfirmOverwritePendingChangesWithConfigLineChange()
        {
            Func<bool> messageBox = () =>
            {
                var messageBoxResult = MessageBox.Show(
                    "The selected configuration line will overwrite your current configuration. Continue ?",
                    "Warning",
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Warning);

                return messageBoxResult == MessageBoxResult.Yes;
            };

            return DispatchAction(messageBox);
        }

        public static bool ConfirmOverwritePendingChangesWithImport()
        {
            Func<bool> messageBox = () =>
            {
                var messageBoxResult = MessageBox.Show(
                    "Importing this configuration will overwrite your current configuration. Continue ?",
                    "Warning",
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Warning);

                return messageBoxResult == MessageBoxResult.Yes;
            };

            return DispatchAction(messageBox);
        }

        private static bool DispatchAction(Func<bool> action)
        {
            // CheckAccess is true only on the dispatcher's own thread, so there the delegate runs
            // inline.
            if (DispatcherHolder.Dispatcher.CheckAccess())
            {
                return action();
            }
            else
            {
                return ExecuteInUIThreadFromSTAThread(action);
            }
        }

        private static bool ExecuteInUIThreadFromSTAThread(Func<bool> action)
        {
            // Captured locals carry the answer and any exception out of the worker thread, whose
            // delegate cannot return a value.
            Exception caughtException = null;

            var result = false;

            var thread = new Thread(() =>
            {
                try
                {
                    result = ExecuteInUIThread(action);
                }
                catch (Exception ex)
                {
                    caughtException = ex;
                }
            });

            // Apartment state must be set before Start.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Join blocks the caller until the box is answered, so result is read only after the
            // worker wrote it.
            thread.Join();

            if (caughtException != null)
            {
                throw caughtException;
            }

            return result;
        }

        private static bool ExecuteInUIThread(Func<bool> action)
        {
            // Invoke blocks until the delegate finishes on the dispatcher's thread and returns its
            // value.
            return DispatcherHolder.Dispatcher.Invoke(action);
        }
    }
}
