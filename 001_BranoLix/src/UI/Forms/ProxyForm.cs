/*
 * Lets the user edit the proxy settings held in the ProxyCredentials singleton and writes the
 * choice into the application's config file. The constructor copies the singleton's current values
 * into readonly fields, fills the controls from them and sets which inputs are enabled. Every
 * checkbox change re-runs SetProxySettingsInputStatus to keep that enabled state in step. Save
 * runs the validation chain, writes the control values to the singleton, rewrites the defaultProxy
 * element of the config XML and closes with OK. Any close with DialogResult Cancel writes the
 * copied values back through SetOrigin.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Configuration;
using BranoLix.Exceptions;
using BranoLix.Proxy;
using System.Globalization;
using alraRa.Constants.Messages;
using BranoLix.Resources;
using System.Drawing;

namespace BranoLix.UI.Forms
{
    public class ProxyForm : DortaRexForm
    {
        /// <summary>
        /// Values taken from ProxyCredentials once in the constructor, before any control is
        /// touched; SetOrigin writes them back when the dialog closes with Cancel.
        /// </summary>
        private readonly bool _originUseProxy;
        private readonly bool _originAutoDetect;
        private readonly string _originProxyAddress;
        private readonly string _originProxyPort;
        private readonly string _originProxyUserName;
        private readonly string _originProxyPassword;

        /// <summary>
        /// XPath expressions for the config XML; DEFAULT_PROXY_TAG is also turned into a section
        /// name for RefreshSection by trimming its leading slashes, so "//system.net/defaultProxy"
        /// becomes "system.net/defaultProxy".
        /// </summary>
        private const string MODULE_TAG = "//system.net/defaultProxy/module";
        private const string DEFAULT_PROXY_TAG = "//system.net/defaultProxy";
        /// <summary>
        /// Written as the type attribute of the module element when a manual proxy is saved.
        /// </summary>
        private const string PROXYCLASS_AND_ASSEMBLY = "BranoLix.Proxy.Proxy, BranoLix";
        private const string ENABLED = "enabled";
        private const string MODULE = "module";
        private const string TYPE = "type";

        #region WindowsFormsDesigner

        private System.ComponentModel.IContainer components = null;

        #endregion  

        /// <summary>
        /// ctor, creates and initialized a new proxy form
        /// </summary>
        public ProxyForm() : base(UILabels.ResourceManager)
        {

            // Sets both the formatting culture and the UI culture of this thread, and the defaults
            // for new threads, to the current UI culture, and sets UILabels.Culture to it, so
            // every label text is looked up in that one culture.
            Thread.CurrentThread.CurrentCulture = CultureInfo.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentUICulture;

            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture;
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentUICulture;
            UILabels.Culture = CultureInfo.CurrentUICulture;

            // Must run before SetLabelTexts and the value assignments below, because the controls
            // they use are created here.
            InitializeComponent();

            SetLabelTexts();

            FormClosing += ProxyForm_FormClosing;

            // The copy is taken before the checkboxes are set, because setting them can raise
            // CheckedChanged and run the handlers below.
            _originUseProxy = ProxyCredentials.Instance.ProxyEnabled;
            _originAutoDetect = ProxyCredentials.Instance.ProxyAutoDetect;
            _originProxyAddress = ProxyCredentials.Instance.ProxyAddress;
            _originProxyPort = ProxyCredentials.Instance.ProxyPort;
            _originProxyUserName = ProxyCredentials.Instance.ProxyUserName;
            _originProxyPassword = ProxyCredentials.Instance.ProxyPassword;

            cbUseProxy.Checked = _originUseProxy;
            cbAutoDetect.Checked = _originAutoDetect;
            // Checked only when a user name is stored; a stored password with an empty user name
            // leaves it unchecked.
            cbProvideCredentials.Checked = !String.IsNullOrEmpty(ProxyCredentials.Instance.ProxyUserName);
            // These assignments replace the placeholder texts the designer gives the text boxes.
            tbProxyAddress.Text = _originProxyAddress;
            tbProxyPort.Text = _originProxyPort;
            tbProxyUserName.Text = _originProxyUserName;
            tbProxyPassword.Text = _originProxyPassword;

            // Called once more because CheckedChanged fires only when a value really changes; with
            // every box left unchecked, no handler would have set the enabled state.
            SetProxySettingsInputStatus();
        }

        private void cbUseProxy_CheckedChanged(object sender, EventArgs e)
        {
            SetProxySettingsInputStatus();
        }

        private void cbAutoDetect_CheckedChanged(object sender, EventArgs e)
        {
            SetProxySettingsInputStatus();
        }

        private void cbProvideCredentials_CheckedChanged(object sender, EventArgs e)
        {
            SetProxySettingsInputStatus();
            
            // Unchecking empties both fields, so a later Save stores empty credentials; checking
            // the box again does not bring the old values back.
            if (!cbProvideCredentials.Checked)
            {
                tbProxyUserName.Text = String.Empty;
                tbProxyPassword.Text = String.Empty;
            }
        }

        private void ProxyForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Save sets DialogResult to OK before it calls Close, so values it saved stay; only a
            // close that leaves DialogResult at Cancel restores the copied values.
            if (DialogResult == DialogResult.Cancel)
            {
                SetOrigin();
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            Save();
        }

        /// <summary>
        /// sets the labels texts according to resource files for most words
        /// </summary>
        private void SetLabelTexts()
        {
            lblTitle.Text = UILabels.LabelChangeProxy;
            lblProxyAddress.Text = UILabels.LabelProxyAddress;
            lblProxyPort.Text = UILabels.LabelPort;
            lblProxyUserName.Text = UILabels.LabelUser;
            lblProxyPassword.Text = UILabels.LabelPassword;
            // Clears the designer placeholder so no error shows until a validation check fails.
            lblError.Text = string.Empty;

            cbUseProxy.Text = UILabels.CheckBoxUseProxy;
            cbAutoDetect.Text = UILabels.CheckBoxAutoDetect;
            cbProvideCredentials.Text = UILabels.CheckBoxProvideCredentials;
        }
       
        private void SetOrigin()
        {
            ProxyCredentials.Instance.ProxyEnabled = _originUseProxy;
            ProxyCredentials.Instance.ProxyAutoDetect = _originAutoDetect;
            ProxyCredentials.Instance.ProxyAddress = _originProxyAddress;
            ProxyCredentials.Instance.ProxyPort = _originProxyPort;
            ProxyCredentials.Instance.ProxyUserName = _originProxyUserName;
            ProxyCredentials.Instance.ProxyPassword = _originProxyPassword;
        }

        private void Save()
        {
            // The finally block resets the cursor even when writing the config file throws; when
            // validation fails the form stays open, showing the message the failing check put in
            // lblError.
            try
            {
                Cursor = Cursors.WaitCursor;
                if (IsUserInputValid())
                {
                    ProxyCredentials.Instance.ProxyEnabled = cbUseProxy.Checked;
                    ProxyCredentials.Instance.ProxyAutoDetect = cbAutoDetect.Checked;
                    ProxyCredentials.Instance.ProxyAddress = tbProxyAddress.Text;
                    ProxyCredentials.Instance.ProxyPort = tbProxyPort.Text;
                    ProxyCredentials.Instance.ProxyUserName = tbProxyUserName.Text;
                    ProxyCredentials.Instance.ProxyPassword = tbProxyPassword.Text;

                    SetProxyAppConfigSettings();
                    
                    // Shown only after the config file has been written.
                    DortaRexExceptionService.MessageBoxService.Show(MessageType.Info, UILabels.ProxyRestart);
                    
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Checks run only for a manual proxy (use proxy on, auto detect off); any other
        /// combination is accepted. The &amp;&amp; chain stops at the first failing check, so
        /// lblError holds one message: an empty port field stops at AddressAndPortGiven, and
        /// address and port checks run before credential checks.
        /// </summary>
        private bool IsUserInputValid()
        {
            var saveAllowed = false;
            if (cbUseProxy.Checked && !cbAutoDetect.Checked)
            {
                if (AddressAndPortGiven() && IsProxyAddressValid() && IsProxyPortValid())
                {
                    if (cbProvideCredentials.Checked)
                    {
                        if (UserNameAndPasswordGiven())
                        {
                            saveAllowed = true;
                        }
                    }
                    else
                    {
                        saveAllowed = true;
                    }
                }
            }
            else
            {
                saveAllowed = true;
            }
            return saveAllowed;
        }

        private bool AddressAndPortGiven()
        {
            var valueCheck = true;
            // Both empty is tested first so the user gets one combined message rather than only
            // the port message.
            if (string.IsNullOrEmpty(tbProxyAddress.Text) && string.IsNullOrEmpty(tbProxyPort.Text))
            {
                lblError.Text = UILabels.ProvideProxyUrlAndPort;
                valueCheck = false;
            }
            else if (string.IsNullOrEmpty(tbProxyPort.Text))
            {
                lblError.Text = UILabels.ProvideProxyPort;
                valueCheck = false;
            }
            else if (string.IsNullOrEmpty(tbProxyAddress.Text))
            {
                lblError.Text = UILabels.ProvideProxyUrl;
                valueCheck = false;
            }
            return valueCheck;
        }

        private bool IsProxyAddressValid()
        {
            bool valueCheck = true;
            // The address fails only if it matches neither the IP address pattern nor the host
            // name pattern.
            if (!ProxyUtils.ValidIpAddressRegex.IsMatch(tbProxyAddress.Text) &&
                !ProxyUtils.ValidHostnameRegex.IsMatch(tbProxyAddress.Text))
            {
                lblError.Text = UILabels.ProvideValidProxyUrl;
                valueCheck = false;
            }
            return valueCheck;
        }

        private bool IsProxyPortValid()
        {
            var valueCheck = true;
            int port;
            // Accepts integers from 1 to 65535: "8080" passes, while "abc", "0" and "65536" each
            // show the invalid-port message.
            if (!Int32.TryParse(tbProxyPort.Text, out port) || port < 1 || port > 65535)
            {
                lblError.Text = UILabels.ProvideValidProxyPort;
                valueCheck = false;
            }
            return valueCheck;
        }

        private bool UserNameAndPasswordGiven()
        {
            var valueCheck = true;
            if (string.IsNullOrEmpty(tbProxyUserName.Text) && string.IsNullOrEmpty(tbProxyPassword.Text))
            {
                lblError.Text = UILabels.ProvideProxyUserNameAndPassword;
                valueCheck = false;
            }
            else if (string.IsNullOrEmpty(tbProxyUserName.Text))
            {
                lblError.Text = UILabels.ProvideProxyUserName;
                valueCheck = false;
            }
            else if (string.IsNullOrEmpty(tbProxyPassword.Text))
            {
                lblError.Text = UILabels.ProvideProxyPassword;
                valueCheck = false;
            }
            return valueCheck;
        }

        /// <summary>
        /// Sets or removes the proxy configuration entries in the applications config file
        /// </summary>
        private void SetProxyAppConfigSettings()
        {
            // Edits the raw XML of the app domain's configuration file, saves it, then opens and
            // saves the exe configuration and refreshes the defaultProxy section so later reads of
            // that section load it again from disk. If the file has no defaultProxy element, the
            // null-conditional calls in the helpers leave the document unchanged.
            var xmlDoc = new XmlDocument();
            xmlDoc.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);

            // edit module if needed
            if (cbUseProxy.Checked)
            {
                if (cbAutoDetect.Checked)
                {
                    SetXmlToProxyAutoDetect(xmlDoc);
                }
                else
                {
                    SetXmlToUseProxy(xmlDoc);
                }
            }
            else
            {
                SetXmlToNotUseProxy(xmlDoc);
            }
            xmlDoc.Save(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection(DEFAULT_PROXY_TAG.TrimStart('/'));
        }

        /// <summary>
        /// Removes any module element, then sets every attribute of defaultProxy to "true"
        /// (true.ToString() gives "True", lowered to "true").
        /// </summary>
        private void SetXmlToProxyAutoDetect(XmlDocument xmlDoc)
        {
            if (xmlDoc.SelectSingleNode(MODULE_TAG) != null)
            {
                var module = xmlDoc.SelectSingleNode(MODULE_TAG);
                xmlDoc.SelectSingleNode(DEFAULT_PROXY_TAG)?.RemoveChild(module);
            }
            if (xmlDoc.SelectSingleNode(DEFAULT_PROXY_TAG)?.Attributes != null)
                foreach (XmlAttribute attr in xmlDoc.SelectSingleNode(DEFAULT_PROXY_TAG)?.Attributes)
                {
                    attr.Value = true.ToString().ToLower();
                }
        }
        private void SetXmlToUseProxy(XmlDocument xmlDoc)
        {
            if (xmlDoc.SelectSingleNode(DEFAULT_PROXY_TAG)?.Attributes != null)
                foreach (XmlAttribute attr in xmlDoc.SelectSingleNode(DEFAULT_PROXY_TAG)?.Attributes)
                {
                    // The attribute named "enabled" becomes "true" and every other attribute of
                    // defaultProxy becomes "false".
                    attr.Value = attr.Name.Equals(ENABLED) ? true.ToString().ToLower() : false.ToString().ToLower();
                }
            if (xmlDoc.SelectSingleNode(MODULE_TAG) != null)
            {
                // An existing module element gets the type string in its first attribute, whatever
                // that attribute's name.
                xmlDoc.SelectSingleNode(MODULE_TAG).Attributes[0].Value = PROXYCLASS_AND_ASSEMBLY;
            }
            else
            {
                // With no module element, a new <module type="..."/> is created and added as a
                // child of defaultProxy.
                var module = xmlDoc.CreateElement(MODULE);
                module.SetAttribute(TYPE, PROXYCLASS_AND_ASSEMBLY);
                xmlDoc.SelectSingleNode(DEFAULT_PROXY_TAG)?.AppendChild(module);
            }
        }
        /// <summary>
        /// Sets every attribute of defaultProxy to "false"; any module element is left in place.
        /// </summary>
        private void SetXmlToNotUseProxy(XmlDocument xmlDoc)
        {
            if (xmlDoc.SelectSingleNode(DEFAULT_PROXY_TAG)?.Attributes != null)
                foreach (XmlAttribute attr in xmlDoc.SelectSingleNode(DEFAULT_PROXY_TAG)?.Attributes)
                {
                    attr.Value = false.ToString().ToLower();
                }
        }

        /// <summary>
        /// Four states: proxy off disables everything but cbUseProxy; proxy on with auto detect
        /// enables only cbAutoDetect; a manual proxy with credentials enables all; a manual proxy
        /// without credentials enables address and port but not the credential fields. Disabling a
        /// checkbox keeps its Checked value.
        /// </summary>
        private void SetProxySettingsInputStatus()
        {
            if (cbUseProxy.Checked)
            {
                if (cbAutoDetect.Checked)
                {
                    EnableAutoDetectCheckBox();
                }
                else
                {
                    if (cbProvideCredentials.Checked)
                    {
                        EnableAllElements(true, Color.Black);
                    }
                    else
                    {
                        DisableCredentialsElements();
                    }
                }
            }
            else
            {
                EnableAllElements(false, SystemColors.GrayText);
            }
        }

        /// <summary>
        /// Text boxes are disabled but not cleared, so their values are still written by Save.
        /// </summary>
        private void EnableAllElements(bool enabled, Color fontColor)
        {
            cbAutoDetect.Enabled = enabled;
            cbProvideCredentials.Enabled = enabled;
            tbProxyAddress.Enabled = enabled;
            tbProxyPort.Enabled = enabled;
            tbProxyUserName.Enabled = enabled;
            tbProxyPassword.Enabled = enabled;
            lblProxyAddress.ForeColor = fontColor;
            lblProxyPort.ForeColor = fontColor;
            lblProxyUserName.ForeColor = fontColor;
            lblProxyPassword.ForeColor = fontColor;
        }

        private void EnableAutoDetectCheckBox()
        {
            cbAutoDetect.Enabled = true;
            cbProvideCredentials.Enabled = false;
            tbProxyAddress.Enabled = false;
            tbProxyPort.Enabled = false;
            tbProxyUserName.Enabled = false;
            tbProxyPassword.Enabled = false;
            lblProxyAddress.ForeColor = SystemColors.GrayText;
            lblProxyPort.ForeColor = SystemColors.GrayText;
            lblProxyUserName.ForeColor = SystemColors.GrayText;
            lblProxyPassword.ForeColor = SystemColors.GrayText;
        }

        /// <summary>
        /// Gray labels mark the user name and password fields as unused while credentials are off.
        /// </summary>
        private void DisableCredentialsElements()
        {
            cbAutoDetect.Enabled = true;
            cbProvideCredentials.Enabled = true;
            tbProxyAddress.Enabled = true;
            tbProxyPort.Enabled = true;
            tbProxyUserName.Enabled = false;
            tbProxyPassword.Enabled = false;
            lblProxyAddress.ForeColor = Color.Black;
            lblProxyPort.ForeColor = Color.Black;
            lblProxyUserName.ForeColor = SystemColors.GrayText;
            lblProxyPassword.ForeColor = SystemColors.GrayText;
        }

        #region WindowsFormsDesigner
        /// <summary>
        /// Bereinigung aller verwendeten Ressourcen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbUseProxy = new System.Windows.Forms.CheckBox();
            this.cbAutoDetect = new System.Windows.Forms.CheckBox();
            this.tbProxyAddress = new System.Windows.Forms.TextBox();
            this.tbProxyPort = new System.Windows.Forms.TextBox();
            this.lblProxyAddress = new System.Windows.Forms.Label();
            this.lblProxyPort = new System.Windows.Forms.Label();
            this.tbProxyUserName = new System.Windows.Forms.TextBox();
            this.tbProxyPassword = new System.Windows.Forms.TextBox();
            this.lblProxyUserName = new System.Windows.Forms.Label();
            this.lblProxyPassword = new System.Windows.Forms.Label();
            this.cbProvideCredentials = new System.Windows.Forms.CheckBox();
            this.lblError = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnSave
            // 
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // cbUseProxy
            // 
            this.cbUseProxy.AutoSize = true;
            this.cbUseProxy.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbUseProxy.Location = new System.Drawing.Point(60, 174);
            this.cbUseProxy.Name = "cbUseProxy";
            this.cbUseProxy.Size = new System.Drawing.Size(91, 19);
            this.cbUseProxy.TabIndex = 0;
            this.cbUseProxy.Text = "cbUseProxy";
            this.cbUseProxy.UseVisualStyleBackColor = true;
            this.cbUseProxy.CheckedChanged += new System.EventHandler(this.cbUseProxy_CheckedChanged);
            // 
            // cbAutoDetect
            // 
            this.cbAutoDetect.AutoSize = true;
            this.cbAutoDetect.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbAutoDetect.Location = new System.Drawing.Point(60, 207);
            this.cbAutoDetect.Name = "cbAutoDetect";
            this.cbAutoDetect.Size = new System.Drawing.Size(98, 19);
            this.cbAutoDetect.TabIndex = 1;
            this.cbAutoDetect.Text = "cbAutoDetect";
            this.cbAutoDetect.UseVisualStyleBackColor = true;
            this.cbAutoDetect.CheckedChanged += new System.EventHandler(this.cbAutoDetect_CheckedChanged);
            // 
            // tbProxyAddress
            // 
            this.tbProxyAddress.Location = new System.Drawing.Point(57, 254);
            this.tbProxyAddress.Name = "tbProxyAddress";
            this.tbProxyAddress.Size = new System.Drawing.Size(200, 20);
            this.tbProxyAddress.TabIndex = 2;
            this.tbProxyAddress.Text = "tbProxyAddress";
            // 
            // tbProxyPort
            // 
            this.tbProxyPort.Location = new System.Drawing.Point(269, 254);
            this.tbProxyPort.Name = "tbProxyPort";
            this.tbProxyPort.Size = new System.Drawing.Size(200, 20);
            this.tbProxyPort.TabIndex = 3;
            this.tbProxyPort.Text = "tbProxyPort";
            // 
            // lblProxyAddress
            // 
            this.lblProxyAddress.AutoSize = true;
            this.lblProxyAddress.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProxyAddress.Location = new System.Drawing.Point(54, 234);
            this.lblProxyAddress.Name = "lblProxyAddress";
            this.lblProxyAddress.Size = new System.Drawing.Size(101, 15);
            this.lblProxyAddress.TabIndex = 8;
            this.lblProxyAddress.Text = "lblProxyAddress";
            // 
            // lblProxyPort
            // 
            this.lblProxyPort.AutoSize = true;
            this.lblProxyPort.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProxyPort.Location = new System.Drawing.Point(266, 234);
            this.lblProxyPort.Name = "lblProxyPort";
            this.lblProxyPort.Size = new System.Drawing.Size(77, 15);
            this.lblProxyPort.TabIndex = 9;
            this.lblProxyPort.Text = "lblProxyPort";
            // 
            // tbProxyUserName
            // 
            this.tbProxyUserName.Location = new System.Drawing.Point(57, 334);
            this.tbProxyUserName.Name = "tbProxyUserName";
            this.tbProxyUserName.Size = new System.Drawing.Size(201, 20);
            this.tbProxyUserName.TabIndex = 5;
            this.tbProxyUserName.Text = "tbProxyUserName";
            // 
            // tbProxyPassword
            // 
            this.tbProxyPassword.Location = new System.Drawing.Point(269, 334);
            this.tbProxyPassword.Name = "tbProxyPassword";
            this.tbProxyPassword.Size = new System.Drawing.Size(200, 20);
            this.tbProxyPassword.TabIndex = 6;
            this.tbProxyPassword.Text = "tbProxyPassword";
            this.tbProxyPassword.UseSystemPasswordChar = true;
            // 
            // lblProxyUserName
            // 
            this.lblProxyUserName.AutoSize = true;
            this.lblProxyUserName.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProxyUserName.Location = new System.Drawing.Point(57, 314);
            this.lblProxyUserName.Name = "lblProxyUserName";
            this.lblProxyUserName.Size = new System.Drawing.Size(113, 15);
            this.lblProxyUserName.TabIndex = 12;
            this.lblProxyUserName.Text = "lblProxyUserName";
            // 
            // lblProxyPassword
            // 
            this.lblProxyPassword.AutoSize = true;
            this.lblProxyPassword.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProxyPassword.Location = new System.Drawing.Point(266, 314);
            this.lblProxyPassword.Name = "lblProxyPassword";
            this.lblProxyPassword.Size = new System.Drawing.Size(111, 15);
            this.lblProxyPassword.TabIndex = 13;
            this.lblProxyPassword.Text = "lblProxyPassword";
            // 
            // cbProvideCredentials
            // 
            this.cbProvideCredentials.AutoSize = true;
            this.cbProvideCredentials.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbProvideCredentials.Location = new System.Drawing.Point(60, 287);
            this.cbProvideCredentials.Name = "cbProvideCredentials";
            this.cbProvideCredentials.Size = new System.Drawing.Size(144, 19);
            this.cbProvideCredentials.TabIndex = 4;
            this.cbProvideCredentials.Text = "cbProvideCredentials";
            this.cbProvideCredentials.UseVisualStyleBackColor = true;
            this.cbProvideCredentials.CheckedChanged += new System.EventHandler(this.cbProvideCredentials_CheckedChanged);
            // 
            // lblError
            // 
            this.lblError.AutoSize = true;
            this.lblError.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(57, 367);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(49, 15);
            this.lblError.TabIndex = 14;
            this.lblError.Text = "lblError";
            // 
            // ProxyForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(530, 462);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.cbProvideCredentials);
            this.Controls.Add(this.lblProxyPassword);
            this.Controls.Add(this.lblProxyUserName);
            this.Controls.Add(this.tbProxyPassword);
            this.Controls.Add(this.tbProxyUserName);
            this.Controls.Add(this.lblProxyPort);
            this.Controls.Add(this.lblProxyAddress);
            this.Controls.Add(this.tbProxyPort);
            this.Controls.Add(this.tbProxyAddress);
            this.Controls.Add(this.cbAutoDetect);
            this.Controls.Add(this.cbUseProxy);
            this.Name = "ProxyForm";
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.cbUseProxy, 0);
            this.Controls.SetChildIndex(this.cbAutoDetect, 0);
            this.Controls.SetChildIndex(this.tbProxyAddress, 0);
            this.Controls.SetChildIndex(this.tbProxyPort, 0);
            this.Controls.SetChildIndex(this.lblProxyAddress, 0);
            this.Controls.SetChildIndex(this.lblProxyPort, 0);
            this.Controls.SetChildIndex(this.tbProxyUserName, 0);
            this.Controls.SetChildIndex(this.tbProxyPassword, 0);
            this.Controls.SetChildIndex(this.lblProxyUserName, 0);
            this.Controls.SetChildIndex(this.lblProxyPassword, 0);
            this.Controls.SetChildIndex(this.cbProvideCredentials, 0);
            this.Controls.SetChildIndex(this.lblError, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.CheckBox cbUseProxy;
        private System.Windows.Forms.CheckBox cbAutoDetect;
        private System.Windows.Forms.TextBox tbProxyAddress;
        private System.Windows.Forms.TextBox tbProxyPort;
        private System.Windows.Forms.Label lblProxyAddress;
        private System.Windows.Forms.Label lblProxyPort;
        private System.Windows.Forms.TextBox tbProxyUserName;
        private System.Windows.Forms.TextBox tbProxyPassword;
        private System.Windows.Forms.Label lblProxyUserName;
        private System.Windows.Forms.Label lblProxyPassword;
        private System.Windows.Forms.CheckBox cbProvideCredentials;
        /// <summary>
        /// Shows the message of the most recent failed check in red; it is cleared only in
        /// SetLabelTexts, so an earlier message stays until a later failure overwrites it.
        /// </summary>
        private System.Windows.Forms.Label lblError;
    }
}
