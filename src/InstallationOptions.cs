/*
 * Holds every setup switch, address and path as a static field that other setup code reads and
 * writes, plus a window for editing the switches and addresses. The constructor copies the statics
 * into the controls, so the window shows whatever the script or level has set before it is built.
 * Install checks the addresses if the firmware box is ticked, copies the controls back into the
 * statics, and closes the window with OK. Cancel carries DialogResult.Cancel, so the window closes
 * without any static being written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace Setup
{
    /// <summary>
    /// Options window and the options themselves. The statics start at their defaults, are set by
    /// the install script and the command-line level, and are read by SetupStatus. The window shows
    /// them as they stand and writes them back when Install is pressed.
    /// </summary>
    public class InstallationOptions : System.Windows.Forms.Form
    {
        /// <summary>
        /// One switch for each step of the status window, all on by default.
        /// </summary>
        public static bool doUninstall = true;
        public static bool installEBUS = true;
        public static bool configureEBUS = true;
        /// <summary>
        /// updateFW also decides whether installButton_Click checks the three addresses: while this
        /// box is unticked, they are stored without any check.
        /// </summary>
        public static bool updateFW = true;
        public static bool doJumboPackets = true;
        public static bool installVCP = true;
        public static bool updateINI = true;
        public static bool doValidate = true;

        /// <summary>
        /// The software install adds -noDev when installDev is off, and -install32 when install32
        /// is on and the OS is 64-bit.
        /// </summary>
        public static bool installDev = true;
        /// <summary>
        /// install32 is off by default, unlike the other switches here. The window has no box for
        /// installDev or install32, so only code outside this window sets them.
        /// </summary>
        public static bool install32 = false;

        /// <summary>
        /// The main log file. Main sets a default when the script names none.
        /// </summary>
        public static String logPath = "";
        /// <summary>
        /// The addresses start empty and are shown as they are. An empty string fails validateIP,
        /// because Split gives one part, so with the firmware box ticked Install is refused until
        /// all three are filled in.
        /// </summary>
        public static String nicIPAddress = "";
        public static String subNetIPAddress = "";
        public static String panelIPAddress = "";

        /// <summary>
        /// Folder holding HcpConfig.ini, and the mode, both passed to ValidateInstall.
        /// </summary>
        public static String validationString = "";
        public static int modeVal = 0;

        /// <summary>
        /// Folders whose INI files IniUpdater updates, from the script's IniUpdates Path.
        /// </summary>
        public static Queue<String> iniFileList = new Queue<String>();

        /// <summary>
        /// InitializeComponent never assigns components, so it stays null and the null check in
        /// Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox uninstallCheckBox;
        private System.Windows.Forms.CheckBox installEBUSCheckBox;
        private System.Windows.Forms.CheckBox configureEBUSCheckBox;
        private System.Windows.Forms.CheckBox updateFWCheckBox;
        private System.Windows.Forms.CheckBox jumboPacketsCheckBox;
        private System.Windows.Forms.CheckBox installVCPCheckBox;
        private System.Windows.Forms.CheckBox updateINICheckBox;
        private System.Windows.Forms.CheckBox validateCheckBox;
        private System.Windows.Forms.Label nicIPLabel;
        private System.Windows.Forms.TextBox nicIPTextBox;
        private System.Windows.Forms.Label subNetLabel;
        private System.Windows.Forms.TextBox subNetTextBox;
        private System.Windows.Forms.Label panelIPLabel;
        private System.Windows.Forms.TextBox panelIPTextBox;
        private System.Windows.Forms.Button installButton;
        private System.Windows.Forms.Button cancelButton;

        public InstallationOptions()
        {
            // The controls are created here, so this call must come before the lines below that
            // set their values.
            InitializeComponent();

            uninstallCheckBox.Checked = doUninstall;
            installEBUSCheckBox.Checked = installEBUS;
            configureEBUSCheckBox.Checked = configureEBUS;
            updateFWCheckBox.Checked = updateFW;
            jumboPacketsCheckBox.Checked = doJumboPackets;
            installVCPCheckBox.Checked = installVCP;
            updateINICheckBox.Checked = updateINI;
            validateCheckBox.Checked = doValidate;
            nicIPTextBox.Text = nicIPAddress;
            subNetTextBox.Text = subNetIPAddress;
            panelIPTextBox.Text = panelIPAddress;
        }

        /// <summary>
        /// True only for a dotted IPv4 address: four numbers from 0 to 255, digits alone.
        /// </summary>
        public static bool validateIP(String ip)
        {
            // Split keeps empty parts. "1.2.3" gives three parts and fails the length check.
            // "1..2.3" gives four parts, one of them empty, and TryParse then rejects the empty
            // one.
            String[] parts = ip.Split('.');

            if (parts.Length != 4)
            {
                return false;
            }

            foreach (String part in parts)
            {
                int value;

                // NumberStyles.None allows no sign, spaces or separators, so "-1", "+1" and " 1"
                // all fail. "010" passes as 10. A part too large for int fails TryParse, and "256"
                // parses but fails the range check.
                if (!int.TryParse(part, NumberStyles.None, CultureInfo.InvariantCulture, out value) || value > 255)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Names a bad address in a message and returns false.
        /// </summary>
        private static bool checkIP(System.Windows.Forms.TextBox box, String name)
        {
            if (validateIP(box.Text))
            {
                return true;
            }

            MessageBox.Show("Invalid " + name + " of " + box.Text, "Setup for " + LicenseForm.VersionName);
            return false;
        }

        // install button
        private void installButton_Click(object sender, EventArgs e)
        {
            // The addresses are only used by the firmware step, so they are checked only when it
            // is on. A bad one keeps the window open.
            if (updateFWCheckBox.Checked && !(checkIP(nicIPTextBox, "NIC IP") && checkIP(subNetTextBox, "SubNet") && checkIP(panelIPTextBox, "Panel IP")))
            {
                // Because && stops at the first false check, only the first bad address gets a
                // message. Returning here skips both the write-back and the DialogResult, so the
                // statics stay unchanged and the window stays open.
                return;
            }

            // This point is reached only when the firmware box is off or all three addresses are
            // valid.
            doUninstall = uninstallCheckBox.Checked;
            installEBUS = installEBUSCheckBox.Checked;
            configureEBUS = configureEBUSCheckBox.Checked;
            updateFW = updateFWCheckBox.Checked;
            doJumboPackets = jumboPacketsCheckBox.Checked;
            installVCP = installVCPCheckBox.Checked;
            updateINI = updateINICheckBox.Checked;
            doValidate = validateCheckBox.Checked;
            nicIPAddress = nicIPTextBox.Text;
            subNetIPAddress = subNetTextBox.Text;
            panelIPAddress = panelIPTextBox.Text;

            // Setting DialogResult on a form opened with ShowDialog closes it, and ShowDialog
            // returns OK.
            this.DialogResult = DialogResult.OK;
        }
        #region "auto generated wizard methods"
        protected override void Dispose(bool disposing)
        {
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
            this.uninstallCheckBox = new System.Windows.Forms.CheckBox();
            this.installEBUSCheckBox = new System.Windows.Forms.CheckBox();
            this.configureEBUSCheckBox = new System.Windows.Forms.CheckBox();
            this.updateFWCheckBox = new System.Windows.Forms.CheckBox();
            this.jumboPacketsCheckBox = new System.Windows.Forms.CheckBox();
            this.installVCPCheckBox = new System.Windows.Forms.CheckBox();
            this.updateINICheckBox = new System.Windows.Forms.CheckBox();
            this.validateCheckBox = new System.Windows.Forms.CheckBox();
            this.nicIPLabel = new System.Windows.Forms.Label();
            this.nicIPTextBox = new System.Windows.Forms.TextBox();
            this.subNetLabel = new System.Windows.Forms.Label();
            this.subNetTextBox = new System.Windows.Forms.TextBox();
            this.panelIPLabel = new System.Windows.Forms.Label();
            this.panelIPTextBox = new System.Windows.Forms.TextBox();
            this.installButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // uninstallCheckBox
            // 
            this.uninstallCheckBox.AutoSize = true;
            this.uninstallCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uninstallCheckBox.Location = new System.Drawing.Point(31, 18);
            this.uninstallCheckBox.Name = "uninstallCheckBox";
            this.uninstallCheckBox.Size = new System.Drawing.Size(330, 24);
            this.uninstallCheckBox.TabIndex = 1;
            this.uninstallCheckBox.Text = "Uninstall previous versions of Virtual CP";
            this.uninstallCheckBox.UseVisualStyleBackColor = true;
            // 
            // installEBUSCheckBox
            // 
            this.installEBUSCheckBox.AutoSize = true;
            this.installEBUSCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.installEBUSCheckBox.Location = new System.Drawing.Point(31, 54);
            this.installEBUSCheckBox.Name = "installEBUSCheckBox";
            this.installEBUSCheckBox.Size = new System.Drawing.Size(330, 24);
            this.installEBUSCheckBox.TabIndex = 2;
            this.installEBUSCheckBox.Text = "Install Pleora eBUS SDK";
            this.installEBUSCheckBox.UseVisualStyleBackColor = true;
            // 
            // configureEBUSCheckBox
            // 
            this.configureEBUSCheckBox.AutoSize = true;
            this.configureEBUSCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.configureEBUSCheckBox.Location = new System.Drawing.Point(31, 90);
            this.configureEBUSCheckBox.Name = "configureEBUSCheckBox";
            this.configureEBUSCheckBox.Size = new System.Drawing.Size(330, 24);
            this.configureEBUSCheckBox.TabIndex = 3;
            this.configureEBUSCheckBox.Text = "Configure Pleora eBUS Universal Pro Driver";
            this.configureEBUSCheckBox.UseVisualStyleBackColor = true;
            // 
            // updateFWCheckBox
            // 
            this.updateFWCheckBox.AutoSize = true;
            this.updateFWCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.updateFWCheckBox.Location = new System.Drawing.Point(31, 126);
            this.updateFWCheckBox.Name = "updateFWCheckBox";
            this.updateFWCheckBox.Size = new System.Drawing.Size(330, 24);
            this.updateFWCheckBox.TabIndex = 4;
            this.updateFWCheckBox.Text = "Check and Update Pleora Firmware";
            this.updateFWCheckBox.UseVisualStyleBackColor = true;
            // 
            // jumboPacketsCheckBox
            // 
            this.jumboPacketsCheckBox.AutoSize = true;
            this.jumboPacketsCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jumboPacketsCheckBox.Location = new System.Drawing.Point(31, 162);
            this.jumboPacketsCheckBox.Name = "jumboPacketsCheckBox";
            this.jumboPacketsCheckBox.Size = new System.Drawing.Size(330, 24);
            this.jumboPacketsCheckBox.TabIndex = 5;
            this.jumboPacketsCheckBox.Text = "Configure Jumbo Packets";
            this.jumboPacketsCheckBox.UseVisualStyleBackColor = true;
            // 
            // installVCPCheckBox
            // 
            this.installVCPCheckBox.AutoSize = true;
            this.installVCPCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.installVCPCheckBox.Location = new System.Drawing.Point(31, 198);
            this.installVCPCheckBox.Name = "installVCPCheckBox";
            this.installVCPCheckBox.Size = new System.Drawing.Size(330, 24);
            this.installVCPCheckBox.TabIndex = 6;
            this.installVCPCheckBox.Text = "Install Virtual CP L09";
            this.installVCPCheckBox.UseVisualStyleBackColor = true;
            // 
            // updateINICheckBox
            // 
            this.updateINICheckBox.AutoSize = true;
            this.updateINICheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.updateINICheckBox.Location = new System.Drawing.Point(31, 234);
            this.updateINICheckBox.Name = "updateINICheckBox";
            this.updateINICheckBox.Size = new System.Drawing.Size(330, 24);
            this.updateINICheckBox.TabIndex = 7;
            this.updateINICheckBox.Text = "Upgrade Imagers Folder";
            this.updateINICheckBox.UseVisualStyleBackColor = true;
            // 
            // validateCheckBox
            // 
            this.validateCheckBox.AutoSize = true;
            this.validateCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.validateCheckBox.Location = new System.Drawing.Point(31, 270);
            this.validateCheckBox.Name = "validateCheckBox";
            this.validateCheckBox.Size = new System.Drawing.Size(330, 24);
            this.validateCheckBox.TabIndex = 8;
            this.validateCheckBox.Text = "Validate Install";
            this.validateCheckBox.UseVisualStyleBackColor = true;
            // 
            // nicIPLabel
            // 
            this.nicIPLabel.AutoSize = true;
            this.nicIPLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nicIPLabel.Location = new System.Drawing.Point(400, 18);
            this.nicIPLabel.Name = "nicIPLabel";
            this.nicIPLabel.Size = new System.Drawing.Size(110, 20);
            this.nicIPLabel.TabIndex = 9;
            this.nicIPLabel.Text = "NIC IP";
            // 
            // nicIPTextBox
            // 
            this.nicIPTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nicIPTextBox.Location = new System.Drawing.Point(500, 18);
            this.nicIPTextBox.Name = "nicIPTextBox";
            this.nicIPTextBox.Size = new System.Drawing.Size(160, 26);
            this.nicIPTextBox.TabIndex = 10;
            // 
            // subNetLabel
            // 
            this.subNetLabel.AutoSize = true;
            this.subNetLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.subNetLabel.Location = new System.Drawing.Point(400, 54);
            this.subNetLabel.Name = "subNetLabel";
            this.subNetLabel.Size = new System.Drawing.Size(110, 20);
            this.subNetLabel.TabIndex = 11;
            this.subNetLabel.Text = "SubNet";
            // 
            // subNetTextBox
            // 
            this.subNetTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.subNetTextBox.Location = new System.Drawing.Point(500, 54);
            this.subNetTextBox.Name = "subNetTextBox";
            this.subNetTextBox.Size = new System.Drawing.Size(160, 26);
            this.subNetTextBox.TabIndex = 12;
            // 
            // panelIPLabel
            // 
            this.panelIPLabel.AutoSize = true;
            this.panelIPLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelIPLabel.Location = new System.Drawing.Point(400, 90);
            this.panelIPLabel.Name = "panelIPLabel";
            this.panelIPLabel.Size = new System.Drawing.Size(110, 20);
            this.panelIPLabel.TabIndex = 13;
            this.panelIPLabel.Text = "Panel IP";
            // 
            // panelIPTextBox
            // 
            this.panelIPTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelIPTextBox.Location = new System.Drawing.Point(500, 90);
            this.panelIPTextBox.Name = "panelIPTextBox";
            this.panelIPTextBox.Size = new System.Drawing.Size(160, 26);
            this.panelIPTextBox.TabIndex = 14;
            // 
            // installButton
            // 
            this.installButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.installButton.Location = new System.Drawing.Point(255, 352);
            this.installButton.Name = "installButton";
            this.installButton.Size = new System.Drawing.Size(75, 33);
            this.installButton.TabIndex = 15;
            this.installButton.Text = "Install";
            this.installButton.UseVisualStyleBackColor = true;
            this.installButton.Click += new System.EventHandler(this.installButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelButton.Location = new System.Drawing.Point(355, 352);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 33);
            this.cancelButton.TabIndex = 16;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // InstallationOptions
            // 
            this.AcceptButton = this.installButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(684, 412);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.installButton);
            this.Controls.Add(this.panelIPTextBox);
            this.Controls.Add(this.panelIPLabel);
            this.Controls.Add(this.subNetTextBox);
            this.Controls.Add(this.subNetLabel);
            this.Controls.Add(this.nicIPTextBox);
            this.Controls.Add(this.nicIPLabel);
            this.Controls.Add(this.validateCheckBox);
            this.Controls.Add(this.updateINICheckBox);
            this.Controls.Add(this.installVCPCheckBox);
            this.Controls.Add(this.jumboPacketsCheckBox);
            this.Controls.Add(this.updateFWCheckBox);
            this.Controls.Add(this.configureEBUSCheckBox);
            this.Controls.Add(this.installEBUSCheckBox);
            this.Controls.Add(this.uninstallCheckBox);
            this.Name = "InstallationOptions";
            this.Text = "Installation Options";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
