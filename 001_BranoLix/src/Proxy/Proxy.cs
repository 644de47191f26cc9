using System;
using System.Net;

namespace BranoLix.Proxy
{
    /// <summary>
    /// The manual proxy that the program's config names as its defaultProxy module: requests go
    /// to http://ProxyAddress:ProxyPort of the saved settings, with the saved credentials when a
    /// user name is given.
    /// </summary>
    public class Proxy : IWebProxy
    {
        private Uri _proxyUri;

        public Proxy()
        {
            ProxyCredentials.Instance.CredentialsChanged += (sender, e) => Load();
            Load();
        }

        public ICredentials Credentials { get; set; }

        public Uri GetProxy(Uri destination)
        {
            return _proxyUri;
        }

        /// <summary>
        /// Only settings that do not make an address, such as an empty one, let requests go
        /// direct.
        /// </summary>
        public bool IsBypassed(Uri host)
        {
            return _proxyUri == null;
        }

        private void Load()
        {
            IProxyCredentials settings = ProxyCredentials.Instance;
            int port;
            _proxyUri = null;
            if (int.TryParse(settings.ProxyPort, out port))
            {
                Uri.TryCreate("http://" + settings.ProxyAddress + ":" + port, UriKind.Absolute, out _proxyUri);
            }
            Credentials = string.IsNullOrEmpty(settings.ProxyUserName) ? null : new NetworkCredential(settings.ProxyUserName, settings.ProxyPassword);
        }
    }
}
