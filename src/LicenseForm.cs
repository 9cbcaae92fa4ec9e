/*
 * Shows the licence text and records whether the user agreed. The constructor builds the controls,
 * then fills the read-only text box from a file beside the executable. Agree sets the static agree
 * flag and then closes the window; decline only closes it, so agree keeps whatever value it
 * already had. IsUserAdministrator is a standalone check of the current Windows identity.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;

namespace Setup
{
    /// <summary>
    /// Licence window shown before the options. Agreeing sets agree and closes the window;
    /// declining closes it and leaves agree false, which makes Main end setup.
    /// </summary>
    public class LicenseForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Product name used in window and message titles.
        /// </summary>
        public static String VersionName = "Virtual CP L09";

        /// <summary>
        /// Set only by the agree button.
        /// </summary>
        public static bool agree = false;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox licenseTextBox;
        private System.Windows.Forms.Button agreeButton;
        private System.Windows.Forms.Button declineButton;

        /// <summary>
        /// The licence text is read from License.txt beside the executable.
        /// </summary>
        public LicenseForm()
        {
            // This must run first, because licenseTextBox is null until InitializeComponent
            // creates it.
            InitializeComponent();

            // The path comes from the base directory, not the working directory, so changing the
            // working folder does not affect it; if the file is missing, ReadAllText throws and
            // the form is never built.
            licenseTextBox.Text = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "License.txt"));
        }

        /// <summary>
        /// True when the current user is in the Administrators role.
        /// </summary>
        public static bool IsUserAdministrator()
        {
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());

            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

        // agree button
        private void agreeButton_Click(object sender, EventArgs e)
        {
            // The flag is set before Close, so it holds its value once the window is gone.
            agree = true;
            this.Close();
        }
        // decline button
        private void declineButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #region "auto generated wizard methods"
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so this null check skips disposing it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.licenseTextBox = new System.Windows.Forms.TextBox();
            this.agreeButton = new System.Windows.Forms.Button();
            this.declineButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // licenseTextBox
            // 
            this.licenseTextBox.BackColor = System.Drawing.Color.White;
            this.licenseTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.licenseTextBox.Location = new System.Drawing.Point(20, 18);
            this.licenseTextBox.Multiline = true;
            this.licenseTextBox.Name = "licenseTextBox";
            this.licenseTextBox.ReadOnly = true;
            this.licenseTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.licenseTextBox.Size = new System.Drawing.Size(644, 316);
            this.licenseTextBox.TabIndex = 3;
            // 
            // agreeButton
            // 
            this.agreeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.agreeButton.Location = new System.Drawing.Point(235, 352);
            this.agreeButton.Name = "agreeButton";
            this.agreeButton.Size = new System.Drawing.Size(95, 33);
            this.agreeButton.TabIndex = 1;
            this.agreeButton.Text = "I Agree";
            this.agreeButton.UseVisualStyleBackColor = true;
            this.agreeButton.Click += new System.EventHandler(this.agreeButton_Click);
            // 
            // declineButton
            // 
            this.declineButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.declineButton.Location = new System.Drawing.Point(355, 352);
            this.declineButton.Name = "declineButton";
            this.declineButton.Size = new System.Drawing.Size(95, 33);
            this.declineButton.TabIndex = 2;
            this.declineButton.Text = "Decline";
            this.declineButton.UseVisualStyleBackColor = true;
            this.declineButton.Click += new System.EventHandler(this.declineButton_Click);
            // 
            // LicenseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(684, 412);
            this.Controls.Add(this.declineButton);
            this.Controls.Add(this.agreeButton);
            this.Controls.Add(this.licenseTextBox);
            this.Name = "LicenseForm";
            this.Text = "Setup for " + VersionName;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
