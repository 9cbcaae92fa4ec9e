/*
 * Runs a fixed sequence of setup steps while showing each one's status: removing older installs,
 * installing and then configuring a driver, updating panel firmware, configuring jumbo packets,
 * installing the main software, updating configuration folders and validating the result. The
 * constructor starts a 10 ms timer, and its first tick runs every step on the UI thread. Each step
 * launches an external executable and polls it while pumping messages with Application.DoEvents,
 * so the form keeps repainting and the Cancel button stays clickable. Which steps run comes from
 * static InstallationOptions fields, and each step's log path lives in a static Program field. The
 * doCancel flag is checked between steps, and every exit path of the tick ends by calling
 * finishedInstall.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Setup
{
    public class SetupStatus : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set by the Cancel button, or by a "No" answer to a failure prompt. It is read only
        /// between steps, so a cancel never interrupts a child process that is already running; it
        /// takes effect at the next check.
        /// </summary>
        private bool doCancel = false;
        /// <summary>
        /// Owns the timer so that Dispose releases it along with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// label2 through label8 and label15 are fixed captions. The named labels beside them hold
        /// the per-step status text and colour that the tick and finishedInstall rewrite.
        /// </summary>
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label InstallDriverLabel;
        private System.Windows.Forms.Label UnistallVCPStatusLabel;
        private System.Windows.Forms.Label ConfigureDriverLabel;
        private System.Windows.Forms.Label FirmwareLabel;
        private System.Windows.Forms.Label InstallVCPLabel;
        private System.Windows.Forms.Label UpdateImagersLabel;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label ValidateLabel;
        /// <summary>
        /// Hidden until finishedInstall runs, so its designer text is never seen before the run
        /// ends.
        /// </summary>
        private System.Windows.Forms.Label finalStatusLabel;
        private System.Windows.Forms.Button closeButton;
        /// <summary>
        /// Fires once after the form starts pumping messages, which lets the constructor return and
        /// the window appear before the long-running work begins.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button cancelButton;
        private Label jumboPacketLabel;
        private Label label8;

        /// <summary>
        /// Puts the form into its running state: the final status is hidden, Close is disabled and
        /// Cancel is enabled. The timer then triggers the actual work.
        /// </summary>
        public SetupStatus()
        {
            InitializeComponent();

            finalStatusLabel.Visible = false;
            closeButton.Enabled = false;
            cancelButton.Enabled = true;
            // A WinForms timer only raises Tick from the message loop, so the install starts after
            // the form has been shown rather than inside the constructor.
            timer1.Start();
        }

        /// <summary>
        /// Drives the whole installation in one pass, step by step in a fixed order, returning
        /// early through finishedInstall whenever doCancel is set or the user declines to continue
        /// after an error.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the body run only once. Without it, the DoEvents calls inside
            // the wait loops would process later timer ticks and start the whole sequence again
            // re-entrantly.
            timer1.Stop();

            // Both paths are built on every machine. On a 32-bit OS "ProgramFiles(x86)" is
            // normally unset, so programsPath_x86 becomes just "\Peltetec".
            string programsPath_x86 = Environment.GetEnvironmentVariable("ProgramFiles(x86)") + "\\Peltetec";
            // Used both to look for older installs and to build the file-association and
            // validation paths later on.
            string programsPath = Environment.GetEnvironmentVariable("ProgramFiles") + "\\Peltetec";

            finalStatusLabel.Visible = false;
            closeButton.Enabled = false;
            cancelButton.Enabled = true;

            // display input options and labels
            if (InstallationOptions.doUninstall)
            {
                UnistallVCPStatusLabel.Text = "In Progress";
                UnistallVCPStatusLabel.ForeColor = Color.Black;
            }
            else
            {
                UnistallVCPStatusLabel.Text = "Skipped";
                UnistallVCPStatusLabel.ForeColor = Color.Gray;
            }

            if (InstallationOptions.installEBUS)
            {
                InstallDriverLabel.Text = "Pending";
                InstallDriverLabel.ForeColor = Color.Teal;
            }
            else
            {
                InstallDriverLabel.Text = "Skipped";
                InstallDriverLabel.ForeColor = Color.Gray;
            }

            if (InstallationOptions.configureEBUS)
            {
                ConfigureDriverLabel.Text = "Pending";
                ConfigureDriverLabel.ForeColor = Color.Teal;
            }
            else
            {
                ConfigureDriverLabel.Text = "Skipped";
                ConfigureDriverLabel.ForeColor = Color.Gray;
            }

            if (InstallationOptions.updateFW)
            {
                FirmwareLabel.Text = "Pending";
                FirmwareLabel.ForeColor = Color.Teal;
            }
            else
            {
                FirmwareLabel.Text = "Skipped";
                FirmwareLabel.ForeColor = Color.Gray;
            }

            if (InstallationOptions.doJumboPackets)
            {
                jumboPacketLabel.Text = "Pending";
                jumboPacketLabel.ForeColor = Color.Teal;
            }
            else
            {
                jumboPacketLabel.Text = "Skipped";
                jumboPacketLabel.ForeColor = Color.Gray;
            }

            if (InstallationOptions.installVCP)
            {
                InstallVCPLabel.Text = "Pending";
                InstallVCPLabel.ForeColor = Color.Teal;
            }
            else
            {
                InstallVCPLabel.Text = "Skipped";
                InstallVCPLabel.ForeColor = Color.Gray;
            }

            if (InstallationOptions.updateINI)
            {
                UpdateImagersLabel.Text = "Pending";
                UpdateImagersLabel.ForeColor = Color.Teal;
            }
            else
            {
                UpdateImagersLabel.Text = "Skipped";
                UpdateImagersLabel.ForeColor = Color.Gray;
            }

            if (InstallationOptions.doValidate)
            {
                ValidateLabel.Text = "Pending";
                ValidateLabel.ForeColor = Color.Teal;
            }
            else
            {
                ValidateLabel.Text = "Skipped";
                ValidateLabel.ForeColor = Color.Gray;
            }
            
            // uninstall previous versions of vCP
            if (doCancel)
            {
                finalStatusLabel.Text = "Installation Cancelled";
                finishedInstall();
                return;
            }
            if (InstallationOptions.doUninstall)
            {
                // Invalidate followed by Update forces a synchronous repaint, so the new status
                // text is drawn before the blocking work begins.
                Invalidate();
                Update();

                // uninstall paxscan vcp L05
                bool foundPrevI = false;
                bool errorFoundPrevI = false;
                string uninstallId = null;
                // This single test covers six Uninstall.exe locations: three older version folders
                // under each of the two program-files roots. If any one of them exists, a single
                // run of PSUninstall.exe is made to handle the removal.
                if (File.Exists(programsPath_x86 + @"\PaxscanL05\Uninstall.exe")
                    || File.Exists(programsPath + @"\PaxscanL05\Uninstall.exe")
                    || File.Exists(programsPath_x86 + @"\PaxscanL06\Uninstall.exe")
                    || File.Exists(programsPath + @"\PaxscanL06\Uninstall.exe")
                    || File.Exists(programsPath_x86 + @"\PaxscanL07\Uninstall.exe")
                    || File.Exists(programsPath + @"\PaxscanL07\Uninstall.exe"))
                {
                    // This defaulting pattern repeats for every step. The Program log field is
                    // filled from InstallationOptions.logPath only when it is empty, so a path
                    // that was set elsewhere is kept.
                    if (Program.uninstallOldVCPLogFile.Length == 0)
                    {
                        Program.uninstallOldVCPLogFile = InstallationOptions.logPath;
                    }
                    // The whole token is quoted, so the tool receives "-log" and the path joined
                    // as one argument. For example, a path of C:\logs\setup.txt becomes
                    // "-logC:\logs\setup.txt".
                    Process uninstallProcess = Process.Start("PSUninstall.exe", "\"-log" + Program.uninstallOldVCPLogFile + "\"");
                    // This polling pattern is used for every child process. It waits 5 ms at a
                    // time, pumps window messages so that repainting and Cancel clicks are
                    // handled, and then yields briefly.
                    while (!uninstallProcess.WaitForExit(5))
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(1);
                    }

                    // A non-zero exit code asks the user whether to go on. "No" stops the run at
                    // once. "Yes" only records the error and moves on to the next removal check.
                    if (uninstallProcess.ExitCode != 0)
                    {
                        UnistallVCPStatusLabel.Text = "Failed";
                        UnistallVCPStatusLabel.ForeColor = Color.Red;

                        if (MessageBox.Show("Received Error " + uninstallProcess.ExitCode.ToString() + " when trying to uninstall of previous installations." + "  Continue with installation?", "Setup for " + LicenseForm.VersionName, MessageBoxButtons.YesNo) == DialogResult.No)
                        {
                            finalStatusLabel.Text = "Installation Stopped";
                            doCancel = true;
                            finishedInstall();
                            return;
                        }
                        else
                            errorFoundPrevI = true;
                    }

                    // Set whether or not the removal succeeded, so the summary further down can
                    // tell "nothing found" apart from "found but failed".
                    foundPrevI = true;
                }

                // uninstall paxscan vcp L09
                if (checkInstalled("Paxscan Virtual CP L09", out uninstallId))
                {
                    Process uninstallProcess = Process.Start(@"C:\Windows\System32\msiexec.exe", @"/q /x " + uninstallId);
                    while (!uninstallProcess.WaitForExit(5))
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(1);
                    }

                    if (uninstallProcess.ExitCode != 0)
                    {
                        UnistallVCPStatusLabel.Text = "Failed";
                        UnistallVCPStatusLabel.ForeColor = Color.Red;

                        if (MessageBox.Show("Received Error " + uninstallProcess.ExitCode.ToString() + " when trying to uninstall of previous installations." + "  Continue with installation?", "Setup for " + LicenseForm.VersionName, MessageBoxButtons.YesNo) == DialogResult.No)
                        {
                            finalStatusLabel.Text = "Installation Stopped";
                            doCancel = true;
                            finishedInstall();
                            return;
                        }
                        else
                            errorFoundPrevI = true;
                    }

                    foundPrevI = true;
                }

                // uninstall paxscanGigESupport64
                if (checkInstalled("PaxscanGigESupport64", out uninstallId))
                {
                    Process uninstallProcess = Process.Start(@"C:\Windows\System32\msiexec.exe", @"/q /x " + uninstallId);
                    while (!uninstallProcess.WaitForExit(5))
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(1);
                    }

                    if (uninstallProcess.ExitCode != 0)
                    {
                        UnistallVCPStatusLabel.Text = "Failed";
                        UnistallVCPStatusLabel.ForeColor = Color.Red;

                        if (MessageBox.Show("Received Error " + uninstallProcess.ExitCode.ToString() + " when trying to uninstall of previous installations." + "  Continue with installation?", "Setup for " + LicenseForm.VersionName, MessageBoxButtons.YesNo) == DialogResult.No)
                        {
                            finalStatusLabel.Text = "Installation Stopped";
                            doCancel = true;
                            finishedInstall();
                            return;
                        }
                        else
                            errorFoundPrevI = true;
                    }

                    foundPrevI = true;
                }

                // uninstall paxscanGigESupport
                if (checkInstalled("PaxscanGigESupport", out uninstallId))
                {
                    Process uninstallProcess = Process.Start(@"C:\Windows\System32\msiexec.exe", @"/q /x " + uninstallId);
                    while (!uninstallProcess.WaitForExit(5))
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(1);
                    }

                    if (uninstallProcess.ExitCode != 0)
                    {
                        UnistallVCPStatusLabel.Text = "Failed";
                        UnistallVCPStatusLabel.ForeColor = Color.Red;

                        if (MessageBox.Show("Received Error " + uninstallProcess.ExitCode.ToString() + " when trying to uninstall of previous installations." + "  Continue with installation?", "Setup for " + LicenseForm.VersionName, MessageBoxButtons.YesNo) == DialogResult.No)
                        {
                            finalStatusLabel.Text = "Installation Stopped";
                            doCancel = true;
                            finishedInstall();
                            return;
                        }
                        else
                            errorFoundPrevI = true;
                    }

                    foundPrevI = true;
                }

                // set final status
                if (foundPrevI)
                {
                    if (errorFoundPrevI)
                    {
                        UnistallVCPStatusLabel.Text = "Failed";
                        UnistallVCPStatusLabel.ForeColor = Color.Red;
                    }
                    else
                    {
                        UnistallVCPStatusLabel.Text = "Success";
                        UnistallVCPStatusLabel.ForeColor = Color.Green;
                    }
                }
                else
                {
                    UnistallVCPStatusLabel.Text = "No Installs Found";
                    UnistallVCPStatusLabel.ForeColor = Color.Gray;
                }
            }

            // install ebus
            if (doCancel)
            {
                finalStatusLabel.Text = "Installation Cancelled";
                finishedInstall();
                return;
            }
            if (InstallationOptions.installEBUS)
            {
                InstallDriverLabel.Text = "In Progress";
                InstallDriverLabel.ForeColor = Color.Black;
                Invalidate();
                Update();

                // EBUPinstall.exe
                if (Program.installEBUSLogFile.Length == 0)
                {
                    Program.installEBUSLogFile = InstallationOptions.logPath;
                }
                // Unlike the uninstall call, only the path is quoted here. For example,
                // C:\logs\a.txt yields -log"C:\logs\a.txt".
                string ebusInstallArgs = "-log\"" + Program.installEBUSLogFile + "\"";
                Process ebupInstall = Process.Start("EBUPInstall.exe", ebusInstallArgs);
                while (!ebupInstall.WaitForExit(5))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(1);
                }

                // On failure the user can stop the run or continue. Continuing leaves the label at
                // "Failed" and goes on to the configure step.
                if (ebupInstall.ExitCode == 0)
                {
                    InstallDriverLabel.Text = "Success";
                    InstallDriverLabel.ForeColor = Color.Green;
                }
                else
                {
                    InstallDriverLabel.Text = "Failed";
                    InstallDriverLabel.ForeColor = Color.Red;

                    if (MessageBox.Show("Received Error " + ebupInstall.ExitCode.ToString() + " when trying to install of EBus Universal Pro." + "  Continue with installation?", "Setup for " + LicenseForm.VersionName, MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        finalStatusLabel.Text = "Installation Stopped";
                        doCancel = true;
                        finishedInstall();
                        return;
                    }

                }
            }

            // Configure drivers
            if (doCancel)
            {
                finalStatusLabel.Text = "Installation Cancelled";
                finishedInstall();
                return;
            }
            if (InstallationOptions.configureEBUS)
            {
                ConfigureDriverLabel.Text = "In Progress";
                ConfigureDriverLabel.ForeColor = Color.Black;
                Invalidate();
                Update();

                Process ebupConfigure;

                // EBUPconfigure.exe
                if (Program.configureDriverLogFile.Length == 0)
                {
                    Program.configureDriverLogFile = InstallationOptions.logPath;
                }
                string ebusConfigureArgs = "-log\"" + Program.configureDriverLogFile + "\"";
                // The configurator binary is chosen by the bitness of the operating system, not by
                // the bitness of this process.
                if (Environment.Is64BitOperatingSystem)
                {
                    ebupConfigure = Process.Start("EBUPConfigure64.exe", ebusConfigureArgs);
                }
                else
                {
                    ebupConfigure = Process.Start("EBUPConfigure.exe", ebusConfigureArgs);
                }

                while (!ebupConfigure.WaitForExit(5))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(1);
                }

                if (ebupConfigure.ExitCode == 0)
                {
                    ConfigureDriverLabel.Text = "Success";
                    ConfigureDriverLabel.ForeColor = Color.Green;
                }
                else
                {
                    // Exit code -10 leads to the "configured, reboot required" prompt. Whatever
                    // the answer, the run is marked cancelled and ends here, so no later step runs
                    // in this session.
                    if (ebupConfigure.ExitCode == -10)
                    {
                        ConfigureDriverLabel.Text = "Reboot Required";
                        ConfigureDriverLabel.ForeColor = Color.Blue;
                        Invalidate();
                        Update();

                        if (MessageBox.Show("Successfully configured EBus Universal Pro Driver, however, a reboot is now required. "
                            + "Restart Now?\r\nChoosing yes will restart your computer and restart this "
                            + "installation.", "Setup for " + LicenseForm.VersionName, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            // The Wow6432Node Run key is tried first, with the native Run key as
                            // the fallback. Windows launches the values under a Run key at logon,
                            // which is how this setup starts again after the restart.
                            RegistryKey runKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                            if (runKey == null)
                            {
                                runKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                            }
                            // The AppCompatFlags\Layers entries mark Program.exePath as "RUNASADMIN"
                            // for the machine and for the current user, so the relaunched setup
                            // runs elevated. The Layers key is created if only its parent exists.
                            RegistryKey compatKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers", true);
                            if (compatKey == null)
                            {
                                compatKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AppCompatFlags", true);
                                if (compatKey != null)
                                {
                                    compatKey = compatKey.CreateSubKey("Layers");
                                }
                            }
                            RegistryKey compatKeyCurrentUser = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers", true);
                            if (compatKeyCurrentUser == null)
                            {
                                compatKeyCurrentUser = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AppCompatFlags", true);
                                if (compatKeyCurrentUser != null)
                                {
                                    compatKeyCurrentUser = compatKeyCurrentUser.CreateSubKey("Layers");
                                }
                            }
                            // The relaunch entry and the elevation flags are written only if all
                            // three keys could be opened. Otherwise the restart below still
                            // happens, but without the relaunch entry.
                            if (runKey != null && compatKey != null && compatKeyCurrentUser != null)
                            {
                                // The relaunch command is Program.quotedExePath plus an argument.
                                // The argument is " 3" in this branch and " 2" in the -5 branch.
                                runKey.SetValue("L09Setup.exe", Program.quotedExePath + " 3");
                                compatKey.SetValue(Program.exePath, "RUNASADMIN");
                                compatKeyCurrentUser.SetValue(Program.exePath, "RUNASADMIN");
                            }
                            // shutdown -r -t 0 requests an immediate restart. It is issued even
                            // when the registry entries could not be written.
                            Process.Start("shutdown.exe", "-r -t 0");
                        }
                        // Reached whether the user answered Yes or No. With doCancel set,
                        // finishedInstall marks every later step that is still "Pending" as
                        // "Cancelled".
                        doCancel = true;
                        finalStatusLabel.Text = "Installation Stopped";
                        finishedInstall();
                        return;
                    }
                    else if (ebupConfigure.ExitCode == -5)
                    {
                        ConfigureDriverLabel.Text = "Reboot Required";
                        ConfigureDriverLabel.ForeColor = Color.Blue;
                        Invalidate();
                        Update();

                        if (MessageBox.Show("Failed to configure EBus Universal Pro Driver. A reboot is now required before it can be configured. "
                            + "Restart Now?\r\nChoosing yes will restart your computer and restart this "
                            + "installation.", "Setup for " + LicenseForm.VersionName, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            RegistryKey runKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                            if (runKey == null)
                            {
                                runKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                            }
                            RegistryKey compatKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers", true);
                            if (compatKey == null)
                            {
                                compatKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AppCompatFlags", true);
                                if (compatKey != null)
                                {
                                    compatKey = compatKey.CreateSubKey("Layers");
                                }
                            }
                            RegistryKey compatKeyCurrentUser = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers", true);
                            if (compatKeyCurrentUser == null)
                            {
                                compatKeyCurrentUser = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AppCompatFlags", true);
                                if (compatKeyCurrentUser != null)
                                {
                                    compatKeyCurrentUser = compatKeyCurrentUser.CreateSubKey("Layers");
                                }
                            }
                            if (runKey != null && compatKey != null && compatKeyCurrentUser != null)
                            {
                                runKey.SetValue("L09Setup.exe", Program.quotedExePath + " 2");
                                compatKey.SetValue(Program.exePath, "RUNASADMIN");
                                compatKeyCurrentUser.SetValue(Program.exePath, "RUNASADMIN");
                            }
                            Process.Start("shutdown.exe", "-r -t 0");
                        }
                        doCancel = true;
                        finalStatusLabel.Text = "Installation Stopped";
                        finishedInstall();
                        return;

                    }
                    else
                    {
                        // Any other non-zero code follows the usual pattern of offering to
                        // continue.
                        ConfigureDriverLabel.Text = "Failed";
                        ConfigureDriverLabel.ForeColor = Color.Red;

                        if (MessageBox.Show("Received Error " + ebupConfigure.ExitCode.ToString() + " when trying to configure of EBus Universal Pro." + "  Continue with installation?", "Setup for " + LicenseForm.VersionName, MessageBoxButtons.YesNo) == DialogResult.No)
                        {
                            finalStatusLabel.Text = "Installation Stopped";
                            doCancel = true;
                            finishedInstall();
                            return;
                        }
                    }
                }
            }

            // UpdateFirmware
            if (doCancel)
            {
                finalStatusLabel.Text = "Installation Cancelled";
                finishedInstall();
                return;
            }
            if (InstallationOptions.updateFW)
            {
                FirmwareLabel.Text = "In Progress";
                FirmwareLabel.ForeColor = Color.Black;
                Invalidate();
                Update();
                
                if (Program.updateFWLogFile.Length == 0)
                {
                    Program.updateFWLogFile = InstallationOptions.logPath;
                }
                // Passes the NIC address, subnet and panel address with their prefixes, plus the
                // log path, all taken from InstallationOptions.
                string panelUpdateArgs = "–n" + InstallationOptions.nicIPAddress + " –s" + InstallationOptions.subNetIPAddress
                                        + " –i" + InstallationOptions.panelIPAddress
                                        + " -log\"" + Program.updateFWLogFile + "\"";
                Process updateFW = Process.Start("PanelUpdate.exe", panelUpdateArgs);
                
                while (!updateFW.WaitForExit(5))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(1);
                }
                
                // Exit code 3 brings up the "Receptor Not Found" prompt, which repeats for as long
                // as the updater keeps returning 3. "Yes" retries with a command line that drops
                // the log argument and adds -t30. "No" marks the step skipped and leaves the loop
                // with ExitCode still 3. "Cancel" stops the installation.
                while (updateFW.ExitCode == 3)
                {
                    DialogResult result = MessageBox.Show("Receptor Not Found - Please check cables." + "\r\n"
                        + "Choose Yes to try again" + "\r\n"
                        + "Choose No to skip and conintue with installation" + "\r\n"
                        + "Choose Cancel to stop installation",
                        "Setup for " + LicenseForm.VersionName, MessageBoxButtons.YesNoCancel);

                    if (result == DialogResult.No)
                    {
                        FirmwareLabel.Text = "Skipped";
                        FirmwareLabel.ForeColor = Color.Gray;
                        break;
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        FirmwareLabel.Text = "Failed";
                        FirmwareLabel.ForeColor = Color.Red;
                        finalStatusLabel.Text = "Installation Stopped";
                        doCancel = true;
                        finishedInstall();
                        return;
                    }

                    updateFW = Process.Start("PanelUpdate.exe", "–n" + InstallationOptions.nicIPAddress + " –s" + InstallationOptions.subNetIPAddress + " –i" + InstallationOptions.panelIPAddress + " -t30");
                    while (!updateFW.WaitForExit(5))
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(1);
                    }
                }
                
                // Exit code 6 shows "already configured" in gray, 16 shows a black informational
                // text, and 0 shows "Success" followed by a manual power-cycle prompt. The final
                // branch excludes 3, so a "No" from the retry loop keeps its "Skipped" label and
                // does not show an error prompt.
                if (updateFW.ExitCode == 6)
                {
                    FirmwareLabel.Text = "Skipped - Panel Already Configured";
                    FirmwareLabel.ForeColor = Color.Gray;
                }
                else if (updateFW.ExitCode == 16)
                {
                    FirmwareLabel.Text = "Panel Up To Date, NIC IP Updated";
                    FirmwareLabel.ForeColor = Color.Black;
                }
                else if (updateFW.ExitCode == 0)
                {
                    FirmwareLabel.Text = "Success";
                    FirmwareLabel.ForeColor = Color.Green;

                    MessageBox.Show("Manual Step Required: Please power cycle panel now." + "\r\n"
                        + "Unplug for 5 seconds and then plug back in. Press OK to continue installation.",
                        "Setup for " + LicenseForm.VersionName, MessageBoxButtons.OK);

                }
                else if (updateFW.ExitCode != 3)
                {
                    FirmwareLabel.Text = "Failed";
                    FirmwareLabel.ForeColor = Color.Red;

                    if (MessageBox.Show("Received Error " + updateFW.ExitCode.ToString() + " when trying to update the Pleora Firmware." + "  Continue with installation?", "Setup for " + LicenseForm.VersionName, MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        finalStatusLabel.Text = "Installation Stopped";
                        doCancel = true;
                        finishedInstall();
                        return;
                    }
                }
            }

            // configure jumbo packets (must be done after firmware)
            if (doCancel)
            {
                finalStatusLabel.Text = "Installation Stopped";
                finishedInstall();
                return;
            }
            // Failure here never stops the run. The user is told to configure jumbo packets by
            // hand, and after OK the sequence continues.
            if (InstallationOptions.doJumboPackets)
            {
                jumboPacketLabel.Text = "In Progress";
                jumboPacketLabel.ForeColor = Color.Black;
                Invalidate();
                Update();

                if (Program.jumboPacketLogFile.Length == 0)
                {
                    Program.jumboPacketLogFile = InstallationOptions.logPath;
                }
                // The NIC address comes first as a bare argument, followed by -log"path".
                string jumboArgs = InstallationOptions.nicIPAddress + " -log\"" + Program.jumboPacketLogFile + "\"";
                Process jumboPackets = Process.Start("JumboPacketConfig.exe", jumboArgs);

                while (!jumboPackets.WaitForExit(5))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(1);
                }

                if (jumboPackets.ExitCode == 0)
                {
                    jumboPacketLabel.Text = "Success";
                    jumboPacketLabel.ForeColor = Color.Green;
                }
                else
                {
                    jumboPacketLabel.Text = "Failed";
                    jumboPacketLabel.ForeColor = Color.Red;

                    MessageBox.Show("Failed to automatically configure jumbo packets." + "\r\n"
                        + "Manual Step Required: Please configure jumbo packets now." + "\r\n"
                        + "Refer to installation guide for instructions." + "\r\n"
                        + "When finished, press OK to continue installation.",
                        "Setup for " + LicenseForm.VersionName, MessageBoxButtons.OK);

                }
            }

            // install L09 software
            if (doCancel)
            {
                finalStatusLabel.Text = "Installation Cancelled";
                finishedInstall();
                return;
            }
            if (InstallationOptions.installVCP)
            {
                // install vcp
                InstallVCPLabel.Text = "In Progress";
                InstallVCPLabel.ForeColor = Color.Black;
                Invalidate();
                Update();

                // Records whether the 32-bit build was requested on a 64-bit OS. The
                // file-association block below uses it to pick the matching executable path.
                bool installed32 = false;

                // install vcp command line options
                if (Program.l09InstallLogFile.Length == 0)
                {
                    Program.l09InstallLogFile = InstallationOptions.logPath;
                }
                string installCommandLine;
                // Worked cases: a 64-bit OS with install32 and without installDev gives
                // "-install32 -noDev". A 32-bit OS ignores install32, so installDev gives "" and
                // no installDev gives "-noDev". The log argument is always appended, which can
                // leave a leading space.
                if (Environment.Is64BitOperatingSystem && InstallationOptions.install32)
                {
                    if (InstallationOptions.installDev)
                    {
                        installCommandLine = "-install32";
                    }
                    else
                    {
                        installCommandLine = "-install32 -noDev";
                    }
                    installed32 = true;
                }
                else if (InstallationOptions.installDev)
                {
                    installCommandLine = "";
                }
                else
                {
                    installCommandLine = "-noDev";
                }
                installCommandLine = installCommandLine + " -log\"" + Program.l09InstallLogFile + "\"";

                // L09Install.exe
                Process vcpInstall = Process.Start("L09Install.exe", installCommandLine);
                while (!vcpInstall.WaitForExit(5))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(1);
                }

                if (vcpInstall.ExitCode == 0)
                {
                    InstallVCPLabel.Text = "Success";
                    InstallVCPLabel.ForeColor = Color.Green;
                }
                else
                {
                    InstallVCPLabel.Text = "Failed";
                    InstallVCPLabel.ForeColor = Color.Red;

                    if (MessageBox.Show("Received Error " + vcpInstall.ExitCode.ToString() + " when installing L09 Software." + "  Continue with installation?", "Setup for " + LicenseForm.VersionName, MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        finalStatusLabel.Text = "Installation Stopped";
                        doCancel = true;
                        finishedInstall();
                        return;
                    }
                }

                // set vcpl09 file association
                Process assocProcess = new Process();
                System.Diagnostics.ProcessStartInfo psInfo = new System.Diagnostics.ProcessStartInfo();
                psInfo.WindowStyle = ProcessWindowStyle.Hidden;
                psInfo.FileName = "cmd.exe";
                // assoc maps both extensions to one file type name. The ftype commands below then
                // give that type its open command, with "%1" standing for the opened file's path.
                psInfo.Arguments = @"/C assoc .viv=ViVAL09";
                assocProcess.StartInfo = psInfo;
                assocProcess.Start();
                psInfo.Arguments = @"/C assoc .seq=ViVAL09";
                assocProcess.StartInfo = psInfo;
                assocProcess.Start();

                // Picks the executable that matches what was installed. A 32-bit build on a 64-bit
                // OS uses viva.exe under the x86 root, a 64-bit install uses viva64.exe under
                // ProgramFiles, and a 32-bit OS uses viva.exe under ProgramFiles.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (installed32)
                    {
                        psInfo.Arguments = @"/C ftype ViVAL09=""" + programsPath_x86 + @"\PaxscanL09\ViVA\viva.exe"" ""%1""";
                        assocProcess.StartInfo = psInfo;
                        assocProcess.Start();
                    }
                    else
                    {
                        psInfo.Arguments = @"/C ftype ViVAL09=""" + programsPath + @"\PaxscanL09\ViVA\viva64.exe"" ""%1""";
                        assocProcess.StartInfo = psInfo;
                        assocProcess.Start();
                    }
                }
                else
                {
                    psInfo.Arguments = @"/C ftype ViVAL09=""" + programsPath + @"\PaxscanL09\ViVA\viva.exe"" ""%1""";
                    assocProcess.StartInfo = psInfo;
                    assocProcess.Start();
                }
            }

            // Update Imagers files
            if (doCancel)
            {
                finalStatusLabel.Text = "Installation Stopped";
                finishedInstall();
                return;
            }
            if (InstallationOptions.updateINI)
            {
                UpdateImagersLabel.Text = "In Progress";
                UpdateImagersLabel.ForeColor = Color.Black;
                Invalidate();
                Update();

                // IniUpdater.exe
                if (Program.iniUpdatesLogFile.Length == 0)
                {
                    Program.iniUpdatesLogFile = InstallationOptions.logPath;
                }
                // Every listed folder is attempted. A failing folder shows its own message and
                // sets fail, but the loop carries on, so one label ends up summarising all the
                // folders.
                bool fail = false;
                // Folders in the list that do not exist are skipped without notice. If none exist
                // the step still reports "Success".
                foreach (String file in InstallationOptions.iniFileList)
                {
                    if (Directory.Exists(file))
                    {
                        // The three fixed leading tokens come before the quoted folder path. The
                        // log argument is quoted as one token, as in the uninstall call.
                        string iniUpdaterArgs = "ReceptorControl FgDll HcpFgExGigE \"" + file + "\" \"-log" + Program.iniUpdatesLogFile + "\"";
                        Process iniUpdater = Process.Start("IniUpdater.exe", iniUpdaterArgs);
                        while (!iniUpdater.WaitForExit(5))
                        {
                            Application.DoEvents();
                            System.Threading.Thread.Sleep(1);
                        }

                        if (iniUpdater.ExitCode != 0)
                        {
                            MessageBox.Show("Unable to update " + file);
                            fail = true;
                        }
                    }
                }
                if (!fail)
                {
                    UpdateImagersLabel.Text = "Success";
                    UpdateImagersLabel.ForeColor = Color.Green;
                }
                else
                {
                    UpdateImagersLabel.Text = "Failed";
                    UpdateImagersLabel.ForeColor = Color.Red;
                }
            }

            // Validate install
            if (doCancel)
            {
                finalStatusLabel.Text = "Installation Cancelled";
                finishedInstall();
                return;
            }
            else
            {
                if (InstallationOptions.doValidate)
                {
                    ValidateLabel.Text = "In Progress";
                    ValidateLabel.ForeColor = Color.Black;
                    Invalidate();
                    Update();

                    // The working directory is captured here so that the validator can be found in
                    // a sibling folder relative to it, and so that it can be reset afterwards.
                    string validatePath = Directory.GetCurrentDirectory();

                    string datadirectory = programsPath;
                    // Uses the x86 root when a 32-bit install was requested on a 64-bit OS. This
                    // condition uses InstallationOptions.install32 directly, not installed32, so
                    // it holds even if the install step was skipped.
                    if (Environment.Is64BitOperatingSystem && InstallationOptions.install32)
                    {
                        datadirectory = programsPath_x86;
                    }

                    datadirectory = datadirectory + @"\PaxscanL09\ViVA";
                    // Validation runs only if the install folder exists. If it does not, nothing
                    // is launched and the label keeps its "In Progress" text.
                    if (Directory.Exists(datadirectory))
                    {
                        if (Program.validateInstallLogFile.Length == 0)
                        {
                            Program.validateInstallLogFile = InstallationOptions.logPath;
                        }
                        // The validation string is quoted, followed by modeVal as text and the
                        // quoted -log token.
                        string validateInstallArgs = "\"" + InstallationOptions.validationString + "\" " + InstallationOptions.modeVal.ToString()
                                                + " \"-log" + Program.validateInstallLogFile + "\"";
                        Process validateProcess;
                        // This is the inverse of the test at 838, so the 32-bit validator is
                        // paired with the x86 folder and the 64-bit one with the native folder.
                        if (!Environment.Is64BitOperatingSystem || InstallationOptions.install32)
                        {
                            validateProcess = Process.Start(validatePath + "\\..\\InstallationFiles2\\ValidateInstall.exe", validateInstallArgs);
                        }
                        else
                        {
                            validateProcess = Process.Start(validatePath + "\\..\\InstallationFiles2\\ValidateInstall64.exe", validateInstallArgs);
                        }

                        while (!validateProcess.WaitForExit(5))
                        {
                            Application.DoEvents();
                            System.Threading.Thread.Sleep(1);
                        }
                       
                        if (validateProcess.ExitCode == 0)
                        {
                            ValidateLabel.Text = "Success";
                            ValidateLabel.ForeColor = Color.Green;
                        }
                        else
                        {
                            MessageBox.Show("Validate install failed with Exit Code: " + validateProcess.ExitCode.ToString());
                            ValidateLabel.Text = "Failed";
                            ValidateLabel.ForeColor = Color.Red;
                        }

                        // Resets the working directory to the value read at 835.
                        Directory.SetCurrentDirectory(validatePath);
                    }
                }

                // Reported whenever the run reaches this point without a cancel, even if some
                // steps failed and the user chose to continue.
                finalStatusLabel.Text = "Installation Complete";
                finishedInstall();
            }
        }
        /// <summary>
        /// Enables close and cancel buttons, updates labels and shows the final status
        /// </summary>
        public void finishedInstall()
        {
            finalStatusLabel.Visible = true;
            closeButton.Enabled = true;
            cancelButton.Enabled = false;

            // Only labels still reading "Pending" are changed to "Cancelled". Steps that already
            // finished keep their Success, Failed or Skipped result.
            if (doCancel)
            {
                if (UnistallVCPStatusLabel.Text.Equals("Pending"))
                {
                    UnistallVCPStatusLabel.Text = "Cancelled";
                    UnistallVCPStatusLabel.ForeColor = Color.OrangeRed;
                }
                if (InstallDriverLabel.Text.Equals("Pending"))
                {
                    InstallDriverLabel.Text = "Cancelled";
                    InstallDriverLabel.ForeColor = Color.OrangeRed;
                }
                if (ConfigureDriverLabel.Text.Equals("Pending"))
                {
                    ConfigureDriverLabel.Text = "Cancelled";
                    ConfigureDriverLabel.ForeColor = Color.OrangeRed;
                }
                if (FirmwareLabel.Text.Equals("Pending"))
                {
                    FirmwareLabel.Text = "Cancelled";
                    FirmwareLabel.ForeColor = Color.OrangeRed;
                }
                if (jumboPacketLabel.Text.Equals("Pending"))
                {
                    jumboPacketLabel.Text = "Cancelled";
                    jumboPacketLabel.ForeColor = Color.OrangeRed;
                }
                if (InstallVCPLabel.Text.Equals("Pending"))
                {
                    InstallVCPLabel.Text = "Cancelled";
                    InstallVCPLabel.ForeColor = Color.OrangeRed;
                }
                if (UpdateImagersLabel.Text.Equals("Pending"))
                {
                    UpdateImagersLabel.Text = "Cancelled";
                    UpdateImagersLabel.ForeColor = Color.OrangeRed;
                }
                if (ValidateLabel.Text.Equals("Pending"))
                {
                    ValidateLabel.Text = "Cancelled";
                    ValidateLabel.ForeColor = Color.OrangeRed;
                }
            }

            // Forces an immediate repaint, since the caller may still be inside the timer tick.
            Invalidate();
            Update();
        }

        //Checks the registry uninstall entries for a product whose display name contains the given name
        public static bool checkInstalled(string c_name, out string guid)
        {
            guid = null;
            string displayName;
            string registryPath = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";

            RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(registryPath);
            if (registryKey != null)
            {
                foreach (string sk_name in registryKey.GetSubKeyNames())
                {
                    RegistryKey appKey = registryKey.OpenSubKey(sk_name);
                    // A DisplayName that is missing or not a string gives null, and that entry is
                    // skipped.
                    displayName = appKey.GetValue("DisplayName") as string;
                    // String.Contains is an ordinal, case-sensitive match, so the name must appear
                    // with exactly this casing somewhere in the display name.
                    if ((displayName != null) && (displayName.Contains(c_name)))
                    {
                        guid = appKey.GetValue("UninstallString") as string;
                        // Both keys are closed before returning, because the early return skips
                        // the Close calls at the end of the loop.
                        appKey.Close();
                        registryKey.Close();
                        guid = guid.Substring(guid.LastIndexOf('{'));
                        return true;
                    }
                    appKey.Close();
                }
                registryKey.Close();
            }

            // Searches the 32-bit registry view only when the native key held no match.
            registryPath = "SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall";
            registryKey = Registry.LocalMachine.OpenSubKey(registryPath);
            if (registryKey != null)
            {
                foreach (string sk_name in registryKey.GetSubKeyNames())
                {
                    RegistryKey appKey = registryKey.OpenSubKey(sk_name);
                    displayName = appKey.GetValue("DisplayName") as string;
                    if ((displayName != null) && (displayName.Contains(c_name)))
                    {
                        guid = appKey.GetValue("UninstallString") as string;
                        appKey.Close();
                        registryKey.Close();
                        // If the UninstallString is missing or has no '{', it is returned
                        // unchanged (possibly null), and the method still reports true.
                        if (guid != null && guid.LastIndexOf('{') >= 0)
                        {
                            guid = guid.Substring(guid.LastIndexOf('{'));
                        }
                        return true;
                    }
                    appKey.Close();
                }
                registryKey.Close();
            }
            return false;
        }

        // close button
        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        // cancel button
        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("Are you sure you want to cancel the install of " + LicenseForm.VersionName + "?",
                          LicenseForm.VersionName,
                          MessageBoxButtons.YesNo,
                          MessageBoxIcon.Warning);

            if (result == DialogResult.Yes)
            {
                doCancel = true;
                cancelButton.Enabled = false;
            }

        }
        #region "auto generated wizard methods"
        /// <summary>
        /// Releases the components container, which holds timer1, before the base form disposes its
        /// controls.
        /// </summary>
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
            this.components = new System.ComponentModel.Container();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.InstallDriverLabel = new System.Windows.Forms.Label();
            this.UnistallVCPStatusLabel = new System.Windows.Forms.Label();
            this.ConfigureDriverLabel = new System.Windows.Forms.Label();
            this.FirmwareLabel = new System.Windows.Forms.Label();
            this.InstallVCPLabel = new System.Windows.Forms.Label();
            this.UpdateImagersLabel = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.ValidateLabel = new System.Windows.Forms.Label();
            this.finalStatusLabel = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.cancelButton = new System.Windows.Forms.Button();
            this.jumboPacketLabel = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(60, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(287, 20);
            this.label2.TabIndex = 1;
            this.label2.Text = "Uninstall previous versions of Virtual CP";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(163, 54);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(184, 20);
            this.label3.TabIndex = 2;
            this.label3.Text = "Install Pleora eBUS SDK";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(31, 90);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(316, 20);
            this.label4.TabIndex = 3;
            this.label4.Text = "Configure Pleora eBUS Universal Pro Driver";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(87, 126);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(260, 20);
            this.label5.TabIndex = 4;
            this.label5.Text = "Check and Update Pleora Firmware";
            this.label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(191, 198);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(156, 20);
            this.label6.TabIndex = 5;
            this.label6.Text = "Install Virtual CP L09";
            this.label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(165, 234);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(182, 20);
            this.label7.TabIndex = 6;
            this.label7.Text = "Upgrade Imagers Folder";
            this.label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // InstallDriverLabel
            // 
            this.InstallDriverLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InstallDriverLabel.Location = new System.Drawing.Point(380, 54);
            this.InstallDriverLabel.Name = "InstallDriverLabel";
            this.InstallDriverLabel.Size = new System.Drawing.Size(180, 20);
            this.InstallDriverLabel.TabIndex = 8;
            this.InstallDriverLabel.Text = "In Progress";
            // 
            // UnistallVCPStatusLabel
            // 
            this.UnistallVCPStatusLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.UnistallVCPStatusLabel.ForeColor = System.Drawing.Color.Red;
            this.UnistallVCPStatusLabel.Location = new System.Drawing.Point(380, 18);
            this.UnistallVCPStatusLabel.Name = "UnistallVCPStatusLabel";
            this.UnistallVCPStatusLabel.Size = new System.Drawing.Size(180, 20);
            this.UnistallVCPStatusLabel.TabIndex = 9;
            this.UnistallVCPStatusLabel.Text = "Failed";
            // 
            // ConfigureDriverLabel
            // 
            this.ConfigureDriverLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ConfigureDriverLabel.ForeColor = System.Drawing.Color.Teal;
            this.ConfigureDriverLabel.Location = new System.Drawing.Point(380, 90);
            this.ConfigureDriverLabel.Name = "ConfigureDriverLabel";
            this.ConfigureDriverLabel.Size = new System.Drawing.Size(180, 20);
            this.ConfigureDriverLabel.TabIndex = 10;
            this.ConfigureDriverLabel.Text = "Pending";
            // 
            // FirmwareLabel
            // 
            this.FirmwareLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FirmwareLabel.Location = new System.Drawing.Point(380, 126);
            this.FirmwareLabel.Name = "FirmwareLabel";
            this.FirmwareLabel.Size = new System.Drawing.Size(295, 20);
            this.FirmwareLabel.TabIndex = 11;
            this.FirmwareLabel.Text = "Skipped - Panel Already Configured";
            // 
            // InstallVCPLabel
            // 
            this.InstallVCPLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.InstallVCPLabel.Location = new System.Drawing.Point(380, 198);
            this.InstallVCPLabel.Name = "InstallVCPLabel";
            this.InstallVCPLabel.Size = new System.Drawing.Size(180, 20);
            this.InstallVCPLabel.TabIndex = 12;
            this.InstallVCPLabel.Text = "In Progress";
            // 
            // UpdateImagersLabel
            // 
            this.UpdateImagersLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.UpdateImagersLabel.Location = new System.Drawing.Point(380, 234);
            this.UpdateImagersLabel.Name = "UpdateImagersLabel";
            this.UpdateImagersLabel.Size = new System.Drawing.Size(180, 20);
            this.UpdateImagersLabel.TabIndex = 13;
            this.UpdateImagersLabel.Text = "In Progress";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label15.Location = new System.Drawing.Point(234, 270);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(113, 20);
            this.label15.TabIndex = 14;
            this.label15.Text = "Validate Install";
            this.label15.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ValidateLabel
            // 
            this.ValidateLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ValidateLabel.Location = new System.Drawing.Point(380, 270);
            this.ValidateLabel.Name = "ValidateLabel";
            this.ValidateLabel.Size = new System.Drawing.Size(180, 20);
            this.ValidateLabel.TabIndex = 15;
            this.ValidateLabel.Text = "In Progress";
            // 
            // finalStatusLabel
            // 
            this.finalStatusLabel.AutoSize = true;
            this.finalStatusLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.finalStatusLabel.Location = new System.Drawing.Point(223, 308);
            this.finalStatusLabel.Name = "finalStatusLabel";
            this.finalStatusLabel.Size = new System.Drawing.Size(238, 29);
            this.finalStatusLabel.TabIndex = 16;
            this.finalStatusLabel.Text = "Installation Complete";
            this.finalStatusLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // closeButton
            // 
            this.closeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.closeButton.Location = new System.Drawing.Point(355, 352);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 33);
            this.closeButton.TabIndex = 17;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 10;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // cancelButton
            // 
            this.cancelButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelButton.Location = new System.Drawing.Point(255, 352);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 33);
            this.cancelButton.TabIndex = 19;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // jumboPacketLabel
            // 
            this.jumboPacketLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.jumboPacketLabel.Location = new System.Drawing.Point(380, 162);
            this.jumboPacketLabel.Name = "jumboPacketLabel";
            this.jumboPacketLabel.Size = new System.Drawing.Size(180, 20);
            this.jumboPacketLabel.TabIndex = 21;
            this.jumboPacketLabel.Text = "In Progress";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(156, 162);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(191, 20);
            this.label8.TabIndex = 20;
            this.label8.Text = "Configure Jumbo Packets";
            this.label8.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // SetupStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(684, 412);
            this.Controls.Add(this.jumboPacketLabel);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.finalStatusLabel);
            this.Controls.Add(this.ValidateLabel);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.UpdateImagersLabel);
            this.Controls.Add(this.InstallVCPLabel);
            this.Controls.Add(this.FirmwareLabel);
            this.Controls.Add(this.ConfigureDriverLabel);
            this.Controls.Add(this.UnistallVCPStatusLabel);
            this.Controls.Add(this.InstallDriverLabel);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Name = "SetupStatus";
            this.Text = "L09 Installation Status";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
