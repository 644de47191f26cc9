/*
 * Keeps the proxy settings as user-scoped application settings in one shared instance, so they
 * persist between runs. Each setter goes through Change, which writes the value, saves all
 * settings and then raises CredentialsChanged. The Proxy class listens to that event and rebuilds
 * its address and credentials from Instance, so it always reads values that are already stored.
 */
using System;
using System.Configuration;

namespace BranoLix.Proxy
{
    /// <summary>
    /// The proxy settings, kept as user-scoped application settings so that they survive a
    /// restart. Every change is saved at once and raises CredentialsChanged.
    /// </summary>
    public sealed class ProxyCredentials : ApplicationSettingsBase, IProxyCredentials
    {
        /// <summary>
        /// The constructor is private, so this is the instance the shown code uses, and Proxy
        /// subscribes to its event.
        /// </summary>
        public static ProxyCredentials Instance { get; } = new ProxyCredentials();

        public event EventHandler<EventArgs> CredentialsChanged;

        private ProxyCredentials()
        {
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ProxyUserName
        {
            get { return (string)this[nameof(ProxyUserName)]; }
            set { Change(nameof(ProxyUserName), value); }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ProxyPassword
        {
            get { return (string)this[nameof(ProxyPassword)]; }
            set { Change(nameof(ProxyPassword), value); }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ProxyAddress
        {
            get { return (string)this[nameof(ProxyAddress)]; }
            set { Change(nameof(ProxyAddress), value); }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ProxyPort
        {
            get { return (string)this[nameof(ProxyPort)]; }
            set { Change(nameof(ProxyPort), value); }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ProxyEnabled
        {
            get { return (bool)this[nameof(ProxyEnabled)]; }
            set { Change(nameof(ProxyEnabled), value); }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ProxyAutoDetect
        {
            get { return (bool)this[nameof(ProxyAutoDetect)]; }
            set { Change(nameof(ProxyAutoDetect), value); }
        }

        private void Change(string settingName, object value)
        {
            this[settingName] = value;
            // Saving comes before the event, so a handler that reloads sees the stored value; if
            // Save throws, no handler runs.
            Save();
            CredentialsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
