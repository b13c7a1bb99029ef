using System;

namespace Torbetor.Multicam.Configuration.Protocol
{
    /// <summary>
    /// Connection state of a configuration service client; an event is raised each time the state flips.
    /// The connection is taken as up until a request fails.
    /// </summary>
    public class ConfigurationServiceConnectionStatus
    {
        private bool _isUp = true;

        public event Action ConnectionUp = delegate { };
        public event Action ConnectionDown = delegate { };

        internal void Update(bool isUp)
        {
            if (isUp == _isUp)
            {
                return;
            }

            _isUp = isUp;
            if (isUp)
            {
                ConnectionUp();
            }
            else
            {
                ConnectionDown();
            }
        }
    }
}
