/*
 * Base dialog that places a bold title and a Save button on a fixed, centred window, and takes the
 * Save caption from the given resources.
 */
using System.Resources;
using System.Windows.Forms;
using alraRa.Attributes;

namespace BranoLix.UI.Forms
{
    /// <summary>
    /// Base of the dialogs: a title at the top and a Save button at the bottom. Its resource
    /// manager also serves every localized enum value that the dialog shows.
    /// </summary>
    public class DortaRexForm : Form
    {
        private const string BUTTON_SAVE = "ButtonSave";

        public DortaRexForm(ResourceManager resourceManager)
        {
            // This is set before the controls are built, so derived dialogs show enum texts from
            // this resource manager.
            LocalizedDisplayValueAttribute.SetResourceManager(resourceManager);
            InitializeComponent();
            btnSave.Text = resourceManager.GetString(BUTTON_SAVE);
        }

        #region WindowsFormsDesigner
        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(54, 120);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(60, 22);
            this.lblTitle.TabIndex = 15;
            this.lblTitle.Text = "lblTitle";
            // 
            // btnSave
            // 
            this.btnSave.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSave.Location = new System.Drawing.Point(369, 405);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(100, 30);
            this.btnSave.TabIndex = 7;
            this.btnSave.Text = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // DortaRexForm
            // 
            this.ClientSize = new System.Drawing.Size(530, 462);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DortaRexForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        protected System.Windows.Forms.Label lblTitle;
        protected System.Windows.Forms.Button btnSave;
    }
}
