/*
 * Drives the proxy settings form through its named controls and checks three things: the
 * validation texts, what a save stores in ProxyCredentials.Instance and in the
 * system.net/defaultProxy element of the test process's config file, and how the Proxy class
 * follows the stored settings. The test class acts as the message service, so shown messages are
 * recorded instead of opening boxes. The singleton and the config file outlive a test. The
 * constructor therefore copies the config and seeds an enabled manual proxy with credentials, and
 * Dispose writes the config back and restores a real message box service.
 */
using alraRa.Constants.Messages;
using alraRa.Utils.Message;
using BranoLix.Exceptions;
using BranoLix.Proxy;
using BranoLix.Resources;
using BranoLix.UI.Forms;
using System;
using System.Collections.Generic;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace Tests
{
    public class ProxyFormTests : IMessageService, IDisposable
    {
        /// <summary>
        /// Holds each shown message as "Type: text"; tests check it to count notices or to prove
        /// that none appeared.
        /// </summary>
        private readonly List<string> shown = new List<string>();
        /// <summary>
        /// The config file of the test host; saving the form rewrites its defaultProxy element.
        /// </summary>
        private readonly string configFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
        private readonly string originalConfig;

        public ProxyFormTests()
        {
            originalConfig = System.IO.File.ReadAllText(configFile);
            DortaRexExceptionService.MessageBoxService = this;
            // Every test starts from the same stored settings: proxy enabled, no auto-detect, a
            // manual address, port 3128 and credentials.
            Saved(true, false, "proxy.example", "3128", "bob", "pw");
        }

        public DialogResult Show(MessageType type, string message)
        {
            shown.Add(type + ": " + message);
            // Returning OK lets any caller that waits on the answer carry on.
            return DialogResult.OK;
        }

        public void Dispose()
        {
            System.IO.File.WriteAllText(configFile, originalConfig);
            DortaRexExceptionService.MessageBoxService = new MessageBoxService();
        }

        [Fact]
        public void OpensWithTheSavedSettings()
        {
            using (ProxyForm form = Open())
            {
                // The fields are filled from the stored settings when the form is shown.
                Assert.Equal("proxy.example", Control<TextBox>(form, "tbProxyAddress").Text);
                Assert.Equal("pw", Control<TextBox>(form, "tbProxyPassword").Text);
                Assert.True(Control<CheckBox>(form, "cbProvideCredentials").Checked);
                Assert.True(Control<TextBox>(form, "tbProxyUserName").Enabled);

                // Unchecking credentials clears and disables the user name but leaves the manual
                // address usable.
                Control<CheckBox>(form, "cbProvideCredentials").Checked = false;
                Assert.Equal(string.Empty, Control<TextBox>(form, "tbProxyUserName").Text);
                Assert.False(Control<TextBox>(form, "tbProxyUserName").Enabled);
                Assert.True(Control<TextBox>(form, "tbProxyAddress").Enabled);

                // Auto-detect disables the manual address field.
                Control<CheckBox>(form, "cbAutoDetect").Checked = true;
                Assert.False(Control<TextBox>(form, "tbProxyAddress").Enabled);
                Assert.True(Control<CheckBox>(form, "cbAutoDetect").Enabled);

                // Turning the proxy off disables the auto-detect box too.
                Control<CheckBox>(form, "cbUseProxy").Checked = false;
                Assert.False(Control<CheckBox>(form, "cbAutoDetect").Enabled);
            }
        }

        /// <summary>
        /// Ports 0 and 65536 fall outside 1 to 65535, and an underscore makes the address invalid.
        /// </summary>
        [Theory]
        [InlineData("", "", false, "ProvideProxyUrlAndPort")]
        [InlineData("proxy.example", "", false, "ProvideProxyPort")]
        [InlineData("", "3128", false, "ProvideProxyUrl")]
        [InlineData("proxy_example", "3128", false, "ProvideValidProxyUrl")]
        [InlineData("10.0.0.1", "0", false, "ProvideValidProxyPort")]
        [InlineData("10.0.0.1", "65536", false, "ProvideValidProxyPort")]
        [InlineData("10.0.0.1", "3128", true, "ProvideProxyUserNameAndPassword")]
        public void InvalidManualSettingsAreNotSaved(string address, string port, bool credentialsChecked, string messageKey)
        {
            using (ProxyForm form = Open())
            {
                Control<TextBox>(form, "tbProxyAddress").Text = address;
                Control<TextBox>(form, "tbProxyPort").Text = port;
                // Unchecking first clears the user name from its field, as
                // OpensWithTheSavedSettings shows, so the last row rechecks the box with the user
                // name empty.
                Control<CheckBox>(form, "cbProvideCredentials").Checked = false;
                Control<CheckBox>(form, "cbProvideCredentials").Checked = credentialsChecked;

                Control<Button>(form, "btnSave").PerformClick();

                // A rejected save only fills the error label: no message is shown, and the stored
                // address keeps its seeded value.
                Assert.Equal(UILabels.ResourceManager.GetString(messageKey), Control<Label>(form, "lblError").Text);
                Assert.Empty(shown);
                Assert.Equal("proxy.example", ProxyCredentials.Instance.ProxyAddress);
            }
        }

        /// <summary>
        /// With credentials checked, one missing value gives a message that names just that value.
        /// </summary>
        [Theory]
        [InlineData("", "pw", "ProvideProxyUserName")]
        [InlineData("bob", "", "ProvideProxyPassword")]
        public void CheckedCredentialsNeedBothValues(string userName, string password, string messageKey)
        {
            using (ProxyForm form = Open())
            {
                Control<TextBox>(form, "tbProxyUserName").Text = userName;
                Control<TextBox>(form, "tbProxyPassword").Text = password;

                Control<Button>(form, "btnSave").PerformClick();

                Assert.Equal(UILabels.ResourceManager.GetString(messageKey), Control<Label>(form, "lblError").Text);
            }
        }

        [Fact]
        public void SaveStoresTheManualProxyAndNamesItsModule()
        {
            using (ProxyForm form = Open())
            {
                Control<TextBox>(form, "tbProxyAddress").Text = "10.1.2.3";
                Control<TextBox>(form, "tbProxyPort").Text = "8080";

                Control<Button>(form, "btnSave").PerformClick();

                // A valid manual save closes the form with OK and stores the address and port. It
                // also shows the restart notice once and enables defaultProxy without default
                // credentials, through a module whose type is the Proxy class.
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal("10.1.2.3", ProxyCredentials.Instance.ProxyAddress);
                Assert.Equal("8080", ProxyCredentials.Instance.ProxyPort);
                Assert.Equal(new[] { "Info: " + UILabels.ProxyRestart }, shown);
                XmlElement defaultProxy = DefaultProxy();
                Assert.Equal("true", defaultProxy.GetAttribute("enabled"));
                Assert.Equal("false", defaultProxy.GetAttribute("useDefaultCredentials"));
                Assert.Equal("BranoLix.Proxy.Proxy, BranoLix", ((XmlElement)defaultProxy.SelectSingleNode("module")).GetAttribute("type"));
            }
        }

        [Fact]
        public void AutoDetectAndOffRewriteTheConfig()
        {
            // Saving auto-detect with the proxy enabled sets useDefaultCredentials to true.
            Saved(true, true, "10.1.2.3", "8080", "", "");
            using (ProxyForm form = Open())
            {
                Control<Button>(form, "btnSave").PerformClick();
            }
            Assert.Equal("true", DefaultProxy().GetAttribute("useDefaultCredentials"));

            // Saving with the proxy disabled sets enabled to false; each of the two saves shows
            // one notice.
            Saved(false, false, "", "", "", "");
            using (ProxyForm form = Open())
            {
                Control<Button>(form, "btnSave").PerformClick();
            }
            Assert.Equal("false", DefaultProxy().GetAttribute("enabled"));
            Assert.Equal(2, shown.Count);
        }

        [Fact]
        public void CancelRestoresTheSavedSettings()
        {
            using (ProxyForm form = Open())
            {
                // The port is changed on the singleton while the form is open; closing with Cancel
                // puts back what was stored when the form opened.
                ProxyCredentials.Instance.ProxyPort = "1";
                form.DialogResult = DialogResult.Cancel;
                form.Close();
            }
            Assert.Equal("3128", ProxyCredentials.Instance.ProxyPort);
        }

        [Fact]
        public void ProxyFollowsTheSavedSettings()
        {
            // Proxy reads the stored settings on each call, so the port change below shows up on
            // the same instance.
            Proxy proxy = new Proxy();
            Uri destination = new Uri("http://127.0.0.1/");
            Assert.Equal(new Uri("http://proxy.example:3128/"), proxy.GetProxy(destination));
            Assert.Equal("bob", proxy.Credentials.GetCredential(destination, "Basic").UserName);

            ProxyCredentials.Instance.ProxyPort = "8080";
            ProxyCredentials.Instance.ProxyUserName = string.Empty;

            Assert.Equal(new Uri("http://proxy.example:8080/"), proxy.GetProxy(destination));
            // An empty user name leaves no credentials, and even a loopback destination is not
            // bypassed.
            Assert.Null(proxy.Credentials);
            Assert.False(proxy.IsBypassed(destination));
        }

        /// <summary>
        /// Sets all six stored values at once.
        /// </summary>
        private static void Saved(bool enabled, bool autoDetect, string address, string port, string userName, string password)
        {
            ProxyCredentials.Instance.ProxyEnabled = enabled;
            ProxyCredentials.Instance.ProxyAutoDetect = autoDetect;
            ProxyCredentials.Instance.ProxyAddress = address;
            ProxyCredentials.Instance.ProxyPort = port;
            ProxyCredentials.Instance.ProxyUserName = userName;
            ProxyCredentials.Instance.ProxyPassword = password;
        }

        private static ProxyForm Open()
        {
            // Show, unlike ShowDialog, returns at once so the test can work the controls; callers
            // dispose of the form.
            ProxyForm form = new ProxyForm();
            form.Show();
            return form;
        }

        private static T Control<T>(Form form, string name) where T : Control
        {
            // Looks up the control by name among the form's direct children only.
            return (T)form.Controls[name];
        }

        private XmlElement DefaultProxy()
        {
            XmlDocument config = new XmlDocument();
            config.Load(configFile);
            // The XPath finds the element at any depth of the config.
            return (XmlElement)config.SelectSingleNode("//system.net/defaultProxy");
        }
    }
}
