/*
 * Holds proxy address, port, login and enable flags, with an event for reporting credential
 * changes.
 */
using System;

namespace BranoLix.Proxy
{
    public interface IProxyCredentials
    {
        event EventHandler<EventArgs> CredentialsChanged;

        string ProxyUserName { get; set; }

        string ProxyPassword { get; set; }

        string ProxyAddress { get; set; }

        /// <summary>
        /// Port is stored as text, not a number.
        /// </summary>
        string ProxyPort { get; set; }

        bool ProxyEnabled { get; set; }

        bool ProxyAutoDetect { get; set; }
    }
}
