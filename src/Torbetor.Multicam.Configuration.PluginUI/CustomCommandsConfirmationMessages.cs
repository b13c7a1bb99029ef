/*
 * Picks the warning text that confirms a custom command, chosen by its Command string. Four
 * commands warn of erasing or resetting at the next start, and one warns of cancelling a pending
 * disk clear.
 */
using Truck.Configuration.IPlugin;

namespace Torbetor.Multicam.Configuration.PluginUI
{
    static class CustomCommandsConfirmationMessages
    {
        public static string GetMessage(CustomCommand command)
        {
            // The switch uses exact, case-sensitive string equality, so a differently cased name
            // falls through.
            switch (command.Command)
            {
                case "ClearVideoDisks":
                    return "At the next start all recorded material will be erased. Are you sure ?";
                    
                case "ClearIntraClips":
                    return "At the next start all Intra material will be erased. Are you sure ?";
                    
                case "ClearLongGOPClips":
                    return "At the next start all XDCAM material will be erased. Are you sure ?";
                    
                case "ClearRecordTrains":
                    return "At the next start all record trains will be reset. Are you sure ?";

                case "CancelClearVideoDisks":
                    return "Pending clear video disks will be canceled. Are you sure ?";
            }

            // Unmatched names yield an empty string, not null.
            return "";
        }
    }
}
