/*
 * Event signature that carries a sender and ParameterChangedEventArgs for parameter change
 * notifications.
 */
using Torbetor.Multicam.Configuration.CoreLib.Net.Parameters;

namespace Torbetor.Multicam.Configuration.CoreLib.Net
{
	public delegate void ParameterChangedEventHandler(object sender, ParameterChangedEventArgs e);
}
