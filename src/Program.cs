/*
 * Runs a Windows installer from start to finish, one instance at a time, and only as an
 * administrator on OS major version 6 or later. Main reads an optional InstallScript.xml through
 * ReadDataSet into static options, then lets a numeric command-line argument turn steps off. It
 * installs the runtime redistributable and may uninstall an older SDK, which needs a reboot.
 * Before that reboot it writes a Run value and RUNASADMIN compatibility values so setup starts
 * again elevated. DeleteRegKeySetup and DeleteRegKeyRunasAdmin remove those values on the next
 * launch. After that come the license form, the options dialog and the status form, in that order.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Diagnostics;
using System.Xml;
using Microsoft.Win32;

namespace Setup
{
    /// <summary>
    /// Holds the entry point and the settings parsed from the script as static state. Each field
    /// keeps its value for the whole run, so anything set by ReadDataSet is still in force when the
    /// later forms open.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Full path of the running executable. It sets the working directory, and it is the value
        /// name used in the compatibility keys.
        /// </summary>
        public static String exePath = Application.ExecutablePath;
        /// <summary>
        /// Wrapped in double quotes because a Run entry is a command line, and a path with spaces
        /// would otherwise be split at the first space.
        /// </summary>
        public static String quotedExePath = "\"" + exePath + "\"";

        /// <summary>
        /// A named mutex created without a Global\ prefix, so it lives in the session namespace and
        /// blocks a second copy within the same logon session. Created unowned, so Main's WaitOne
        /// is what claims it.
        /// </summary>
        private static System.Threading.Mutex mutex = new System.Threading.Mutex(false, "L09Setup-Mutex");

        /// <summary>
        /// Four states for the old-SDK uninstall step, filled by ReadDataSet from the
        /// PleoraUninstallOldSDK table or set by Main when the script is missing or rejected.
        /// </summary>
        enum InstallSDK
        {
            /// <summary>
            /// Still the value after ReadDataSet when the PleoraUninstallOldSDK table is missing,
            /// has more than one row, or has an Execute value other than yes, no or query.
            /// ReadDataSet treats that as an invalid script.
            /// </summary>
            UNSET = -1,
            NO = 0,
            YES = 1,
            /// <summary>
            /// Ask the user before uninstalling. This is the fallback whenever the script is absent
            /// or rejected.
            /// </summary>
            QUERY = 2
        };

        /// <summary>
        /// Starts UNSET so that ReadDataSet can tell whether the script gave an Execute value for
        /// this step.
        /// </summary>
        private static InstallSDK uninstallOldSDK = InstallSDK.UNSET;
        /// <summary>
        /// Log file for the uninstaller, taken from the script. When it stays empty, Main uses
        /// InstallationOptions.logPath instead just before the uninstaller runs.
        /// </summary>
        private static String uninstallOldSDKLogFile = "";

        /// <summary>
        /// These log paths come from each step table's LogFile column and stay empty when the
        /// script gives none. They are public and static, so they outlive the method that sets
        /// them.
        /// </summary>
        public static String uninstallOldVCPLogFile = "";
        public static String installEBUSLogFile = "";
        public static String configureDriverLogFile = "";
        public static String updateFWLogFile = "";
        public static String jumboPacketLogFile = "";
        public static String l09InstallLogFile = "";
        public static String iniUpdatesLogFile = "";
        public static String validateInstallLogFile = "";

        /// <summary>
        /// Defaults to showing the license. Only a DisplayLicense value of "no" in the script turns
        /// it off.
        /// </summary>
        private static bool displayLicense = true;
        /// <summary>
        /// Defaults to showing the options dialog. Only ShowOptionsWindow "no" sets this, and then
        /// setup goes from the license straight to the status form.
        /// </summary>
        private static bool skipInstallWindow = false;


        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

            //mutex can be claimed by only one app instance

            if (!mutex.WaitOne(TimeSpan.FromSeconds(2), false))
            {
                // A second instance waits up to two seconds for the mutex, then quits. It returns
                // before the try, so the finally that releases the mutex never runs for a copy
                // that doesn't own it.
                MessageBox.Show("L09Setup already started!", "", MessageBoxButtons.OK);
                return;
            }

            // Everything from here on runs under one catch that shows the exception message. The
            // finally releases the mutex on every path, including the early returns.
            try
            {

                if (exePath.LastIndexOf('\\') != -1)
                {
                    // Sets the working directory to the executable's folder. InstallScript.xml,
                    // the redistributable installers and PDUninstall.exe are all opened by
                    // relative name, so they must sit beside the executable. For example,
                    // C:\Setup\x.exe gives C:\Setup.
                    Directory.SetCurrentDirectory(exePath.Substring(0, exePath.LastIndexOf('\\')));
                }

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                bool loopControl = false;

                // Major version 6 and above passes; anything lower stops before any registry or
                // process work.
                if (Environment.OSVersion.Version.Major < 6)
                {
                    MessageBox.Show("This installation is not valid on this operating system.", "Setup for " + LicenseForm.VersionName);
                    return;
                }

                //Check for administrative privleges
                if (!LicenseForm.IsUserAdministrator())
                {
                    MessageBox.Show("Please run again with administrative privledges", "Setup for " + LicenseForm.VersionName);
                    return;
                }

                //Open "InstallScript.xml"
                if (File.Exists("InstallScript.xml"))
                {
                    // ReadXml turns each repeated element into a DataTable and its children into
                    // columns. ReadDataSet then walks those tables by name.
                    DataSet ds = new DataSet();

                    // Any exception from reading the XML or from ReadDataSet is reported here with
                    // one message, and setup goes on with the defaults. ReadDataSet shows its own
                    // specific message before it throws.
                    try
                    {
                        // With DTDs prohibited, a script that contains a DOCTYPE makes XmlReader
                        // throw. It lands in the catch below, so setup goes on with the defaults.
                        // A null resolver means no external resource is loaded while reading.
                        XmlReaderSettings settings = new XmlReaderSettings();
                        settings.DtdProcessing = DtdProcessing.Prohibit;
                        settings.XmlResolver = null;

                        using (XmlReader reader = XmlReader.Create("InstallScript.xml", settings))
                        {
                            ds.ReadXml(reader);
                        }

                        // Runs only after the whole file has parsed. Any setting it assigns before
                        // it throws is kept, because static fields are not rolled back.
                        ReadDataSet(ds);
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Invalid script file. Using Defaults.", "Setup for " + LicenseForm.VersionName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Only the old-SDK choice is reset here; QUERY makes the user decide. The
                        // other options keep their current values, whether those are initial
                        // values or ones ReadDataSet had already set.
                        uninstallOldSDK = InstallSDK.QUERY;
                    }

                }
                else
                {

                    // Without a script the user is asked about the old SDK, and the license and
                    // options dialogs are shown as usual.
                    uninstallOldSDK = InstallSDK.QUERY;
                }



                int filterLevel;

                //Check for commandline options
                if ((args.Length > 0) && (args[0].Length <= 2))
                {
                    // Only an argument of one or two characters is looked at; a longer one is
                    // ignored. The filter is cumulative, so level N turns off the first N steps in
                    // the order below. For example, "3" clears doUninstall, installEBUS and
                    // configureEBUS, and "7" clears all seven. It runs after the script and so
                    // overrides a script's "yes".
                    try
                    {
                        // A non-numeric argument such as "x" makes Convert throw, which leads to
                        // the generic invalid-parameter message in the catch.
                        filterLevel = Convert.ToInt32(args[0]);

                        // Two-character values still get through the length check, such as "-1",
                        // "0" or "10", so this range check rejects them and setup exits.
                        if ((filterLevel < 1) || (filterLevel > 7))
                        {
                            MessageBox.Show("Invalid input parameter: " + args[0] + " must be between 1 & 7", "Setup for " + LicenseForm.VersionName,
                                       MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        if (filterLevel >= 1)
                        {
                            InstallationOptions.doUninstall = false;
                        }

                        if (filterLevel >= 2)
                        {
                            InstallationOptions.installEBUS = false;
                        }

                        if (filterLevel >= 3)
                        {
                            InstallationOptions.configureEBUS = false;
                        }

                        if (filterLevel >= 4)
                        {
                            InstallationOptions.updateFW = false;
                        }

                        if (filterLevel >= 5)
                        {
                            InstallationOptions.doJumboPackets = false;
                        }

                        if (filterLevel >= 6)
                        {
                            InstallationOptions.installVCP = false;

                        }

                        // Only level 7 reaches this step, so this test is the same as the >= tests
                        // above it. doValidate is not covered by any level.
                        if (filterLevel == 7)
                        {
                            InstallationOptions.updateINI = false;
                        }
                    }
                    catch
                    {
                        // Reached only on a conversion failure. Setup then stops rather than
                        // running with a partly applied filter.
                        MessageBox.Show("Invalid input parameter: " + args[0], "Setup for " + LicenseForm.VersionName,
                                       MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }



                // Used only when no SystemLogFile came from the script. The default becomes
                // %APPDATA%\VCPInstall\Install.log, and its folder is created first.
                if (InstallationOptions.logPath.Length == 0)
                {
                    // If APPDATA is unset, the null concatenates as empty and the path becomes
                    // relative to the working directory set above.
                    String appDataPath = System.Environment.GetEnvironmentVariable("APPDATA");
                    String outputPath = appDataPath + "\\VCPInstall\\";

                    if (!Directory.Exists(outputPath))
                    {
                        Directory.CreateDirectory(outputPath);
                    }

                    InstallationOptions.logPath = outputPath + "Install.log";
                }

                //Remove from Auto Startup, if exists
                if (!Program.DeleteRegKeySetup("SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Run"))  //check for 64bit machine and see if exists in 32bit registry
                {
                    // Removes the Run value left by an earlier run that rebooted to finish
                    // uninstalling. The 32-bit view under Wow6432Node is tried first, and the
                    // native path only when that one had no match.
                    Program.DeleteRegKeySetup("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");    // if not found or not 64 bit machine, check 32bit respistry
                }

                // Removes the RUNASADMIN compatibility flag for this executable, checking HKLM
                // first and HKCU only when HKLM had no match. Only the native path is checked
                // here, while the error path further down tries Wow6432Node first.
                Program.DeleteRegKeyRunasAdmin("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\AppCompatFlags\\Layers", exePath);


              

                Process cmdProc;

                //Install Microsoft Redistributables, a prerequisite for eBUS SDK
                if (Environment.Is64BitOperatingSystem)
                {
                    // Installs the runtime redistributable quietly for the OS bitness. If the file
                    // is missing, Process.Start throws and the outer catch shows the message.
                    cmdProc = Process.Start("vcredist_x64_VS2010.exe", "/q");
                }
                else
                {
                    cmdProc = Process.Start("vcredist_x86_VS2010.exe", "/q");
                }

                // Setup blocks until the redistributable finishes. Any non-zero exit code,
                // including the codes installers use to ask for a restart, stops setup here.
                cmdProc.WaitForExit();

                if (cmdProc.ExitCode != 0)
                {
                    MessageBox.Show("Unable to install Microsoft Redistributables, Error Code: " + cmdProc.ExitCode.ToString(), LicenseForm.VersionName + "Installation", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }




                // Covers YES and QUERY. UNSET cannot reach this point, because ReadDataSet rejects
                // it and both fallbacks set QUERY.
                if (uninstallOldSDK != InstallSDK.NO)
                {
                    DialogResult result;


                    // The uninstaller logs to the main install log unless the script named its own
                    // file.
                    if (uninstallOldSDKLogFile.Length == 0)
                    {
                        uninstallOldSDKLogFile = InstallationOptions.logPath;
                    }

                    //Check for previous eBUS SDK installation
                    cmdProc = Process.Start("PDUninstall.exe", "-query " + "\"" + "-log" + uninstallOldSDKLogFile.Replace("\"", "") + "\"");
                    cmdProc.WaitForExit();

                    if (cmdProc.ExitCode == 1)
                    {
                        // Loops until the user declines the uninstall, accepts an error, or setup
                        // returns. A Cancel that the user does not confirm comes back here and
                        // asks again.
                        while (!loopControl)
                        {
                            // With YES from the script, no question is asked and the uninstall
                            // goes ahead. A later Cancel on the reboot warning switches to QUERY,
                            // so the next pass does ask.
                            result = DialogResult.Yes;

                            //If query value is TRUE, display query message box
                            if (uninstallOldSDK == InstallSDK.QUERY)
                            { result = MessageBox.Show("Uninstall Pleora Vision SDK Drivers? Saying no may prevent installation of eBUS SDK drivers", LicenseForm.VersionName + "Installation", MessageBoxButtons.YesNoCancel); }

                            // No leaves the loop and setup goes on without uninstalling. Cancel
                            // asks to confirm: Yes exits setup, No starts the loop again.
                            if (result != DialogResult.Yes)
                            {
                                //If they don't want to uninstal, skip the step, but warn them
                                if (result == DialogResult.Cancel)
                                {
                                    if (MessageBox.Show("Are you sure you want to cancel the install of " + LicenseForm.VersionName + "?", LicenseForm.VersionName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                                    {
                                        return;
                                    }
                                }

                                if (result == DialogResult.No)
                                {
                                    loopControl = true;
                                }

                            }
                            else if (result == DialogResult.Yes)
                            {
                                //restart required after uninstall, warn user
                                if (MessageBox.Show("System will reboot after drivers are uninstalled." + "\r\n" + "Installation of " + LicenseForm.VersionName + " should resume after next login",
                                    "Uninstall Pleora Vision SDK Drivers", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                                {
                                    // Backing out of the reboot warning turns the script's YES
                                    // into QUERY, so the continue shows the Yes/No/Cancel question
                                    // instead of going straight back to this warning.
                                    uninstallOldSDK = InstallSDK.QUERY;
                                    continue;
                                }

                                //Uninstall previous eBUS SDK installation
                                cmdProc = Process.Start("PDUninstall.exe", "-log" + '"' + uninstallOldSDKLogFile.Replace("\"", "") + '"');

                                //Add to automatic running process at startup, required when restart needed for uninstall steps
                                //admin privledges are required to setup this key
                                RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                                // All three keys are opened writable under HKLM or HKCU, and any
                                // of them can be null if it does not exist. The Run key under
                                // Wow6432Node is tried first, and the native Run path is the
                                // fallback when it is null.
                                RegistryKey compatKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\AppCompatFlags\\Layers", true);    // added to fix GUI running as non admin
                                RegistryKey compatKeyCurrentUser = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\AppCompatFlags\\Layers", true);    // added to fix GUI running as non admin when running for first time

                                // check if key is null. Key is expected to be null for 32 bit machines
                                if (key == null)
                                {                                   // for 32 bit machines
                                    //if `null` it's a 32-bit machine
                                    key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                                }

                                // The Run value and the compatibility flags are written only when
                                // both HKLM keys exist. The HKCU flag is optional. With both
                                // present, the next login runs setup with the quoted path and asks
                                // for elevation.
                                if (key != null && compatKey != null)
                                {
                                    // The value name here must match the one DeleteRegKeySetup
                                    // searches for, or the next launch will not remove this entry.
                                    key.SetValue("L09Setup.exe", quotedExePath);


                                    // The compatibility value is named by the unquoted exePath.
                                    // DeleteRegKeyRunasAdmin is passed that same string.
                                    compatKey.SetValue(exePath, "RUNASADMIN");

                                    if (compatKeyCurrentUser != null)
                                    {
                                        compatKeyCurrentUser.SetValue(exePath, "RUNASADMIN");
                                    }
                                }
                                // Closed with ?. because the fallback open or either compatibility
                                // open may have returned null.
                                key?.Close();
                                compatKey?.Close();
                                compatKeyCurrentUser?.Close();

                                // The registry values are written while the uninstaller is already
                                // running, and its exit code is read only after they are in place.
                                cmdProc.WaitForExit();

                                // A failed uninstall means no reboot-resume is needed, so the Run
                                // value and RUNASADMIN values written above are removed again,
                                // each trying Wow6432Node first.
                                if (cmdProc.ExitCode != 0)
                                {

                                    if (!Program.DeleteRegKeySetup("SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Run"))     //check for 64bit machine and see if exists in 32bit registry
                                    {
                                        Program.DeleteRegKeySetup("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run");    // if not found or not 64 bit machine, check 32bit respistry
                                    }

                                    // Each DeleteRegKeyRunasAdmin call checks HKLM and then HKCU,
                                    // and stops after one deletion. If both hives held the flag,
                                    // one of them is left in place.
                                    if (!Program.DeleteRegKeyRunasAdmin("SOFTWARE\\Wow6432Node\\Microsoft\\Windows NT\\CurrentVersion\\AppCompatFlags\\Layers", exePath))     //check for 64bit machine and see if exists in 32bit registry
                                    {
                                        Program.DeleteRegKeyRunasAdmin("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion\\AppCompatFlags\\Layers", exePath);
                                    }


                                    //If error non-zero, warn user
                                    if (MessageBox.Show("Received Error " + cmdProc.ExitCode.ToString() + " when trying to uninstall Pleora Vision SDK Drivers.  Continue with installation?",
                                    "Uninstall Pleora Vision SDK Drivers", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                                    {
                                        // Going on after an error ends the loop without another
                                        // query or uninstall attempt.
                                        loopControl = true;
                                    }
                                    else
                                    {
                                        return;
                                    }
                                }
                            }
                        }
                    }

                }

                if (displayLicense)
                {
                    Application.Run(new LicenseForm());

                    // agree is read after the license form's message loop ends. Closing the form
                    // without agreeing leaves setup with nothing installed beyond the
                    // redistributable and any uninstall.
                    if (!LicenseForm.agree)
                        return;
                }

                if (!skipInstallWindow)
                {

                    // One dialog instance is reused, so a dialog reopened after the user declines
                    // to cancel keeps the choices already made.
                    InstallationOptions iOptions = new InstallationOptions();

                    loopControl = false;
                    // Only an OK result from the dialog moves on. Any other result asks for
                    // confirmation, and No reopens the dialog.
                    while (!loopControl)
                    {
                        //check if user click on install button, if not ask for confirmation on cancel
                        if (iOptions.ShowDialog() != DialogResult.OK)
                        {
                            if (MessageBox.Show("Are you sure you want to cancel the install of " + LicenseForm.VersionName + "?",
                                LicenseForm.VersionName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                            {
                                return;
                            }
                        }
                        else
                        {
                            loopControl = true;
                        }
                    }
                }

                // Starts the status form's message loop. It runs only after the license and
                // options steps were passed or skipped.
                Application.Run(new SetupStatus());

            }
            catch (Exception ex)
            {
                // Shows only the message text, with no stack trace, for anything thrown in Main
                // that was not caught earlier. Examples are a missing installer, a registry
                // failure or a directory that could not be created.
                MessageBox.Show("Exception thrown: " + ex.Message, LicenseForm.VersionName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                //release the mutex at end of app..is owned by the creating thread

                mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Deletes the Run value named L09Setup.exe under HKLM at the given path. It returns true
        /// only when that value was found and deleted, and false when the key can't be opened or
        /// holds no such value. Main uses the result to pick between the Wow6432Node and native
        /// paths.
        /// </summary>
        private static bool DeleteRegKeySetup(String path)
        {
            RegistryKey key = Registry.LocalMachine.OpenSubKey(path, true);

            if (key != null)
            {
                string[] keyNames = key.GetValueNames();

                foreach (string keyValue in keyNames)
                {
                    // Value names are matched without regard to case. The delete then uses the
                    // literal name, which Windows also resolves without regard to case.
                    if (keyValue.Equals("L09Setup.exe", StringComparison.InvariantCultureIgnoreCase))
                    {
                        key.DeleteValue("L09Setup.exe");
                        // Returns right away, so later values in the array are not examined.
                        return true;
                    }
                }
            }

            // Reached when the key is missing or contains no matching value name.
            return false;
        }




        /// <summary>
        /// Removes the compatibility value named by value, but only if its data is RUNASADMIN. HKLM
        /// is checked first, then HKCU. It returns true after the first deletion, so one call
        /// removes at most one entry even if both hives hold one.
        /// </summary>
        private static bool DeleteRegKeyRunasAdmin(String path, String value)
        {

            RegistryKey key = Registry.LocalMachine.OpenSubKey(path, true);

            if (key != null)
            {
                string[] keyNames = key.GetValueNames();

                foreach (string keyValue in keyNames)
                {
                    if (keyValue.Equals(value, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The data is cast to string, since compatibility layer values are written
                        // as strings by Main.
                        String data = (string)key.GetValue(keyValue);

                        // Only data equal to RUNASADMIN, ignoring case, is removed. A value
                        // holding that flag together with other flags is left in place.
                        if (data.Equals("RUNASADMIN", StringComparison.InvariantCultureIgnoreCase))
                        {

                            key.DeleteValue(value);

                            return true;
                        }
                    }
                }

            }


            // The same search repeated in HKCU, run only when HKLM had no matching value or could
            // not be opened.
            key = Registry.CurrentUser.OpenSubKey(path, true);

            if (key != null)
            {
                string[] keyNames = key.GetValueNames();

                foreach (string keyValue in keyNames)
                {
                    if (keyValue.Equals(value, StringComparison.InvariantCultureIgnoreCase))
                    {
                        String data = (string)key.GetValue(keyValue);

                        if (data.Equals("RUNASADMIN", StringComparison.InvariantCultureIgnoreCase))
                        {

                            key.DeleteValue(value);

                            return true;
                        }
                    }
                }

            }





            // False means neither hive held a RUNASADMIN value for this name, or neither key could
            // be opened.
            return false;
        }



        /// <summary>
        /// Reads the install script into the static options. Each table counts only when it has
        /// exactly one row, and column order does not matter. Every step table must have an Execute
        /// of "yes" or "no" (PleoraUninstallOldSDK also accepts "query"). A missing table, a
        /// missing Execute or any other value shows a message and throws, which makes Main go on
        /// with the defaults.
        /// </summary>
        private static void ReadDataSet(DataSet ds)
        {
            // Each flag turns true only when its step table has exactly one row and an Execute
            // value of yes or no. The checks after the loop turn any false flag into a message and
            // an exception.
            bool eBUSOK = false;
            bool vcpUninstallOK = false;
            bool configureOK = false;
            bool updateFWOK = false;
            bool jumboOk = false;
            bool installOk = false;
            bool iniFilesOk = false;
            bool validateOk = false;

            // Table and column names are matched case-sensitively with Equals, and cell values
            // without regard to case. A step element repeated in the XML becomes one table with
            // two rows, fails the Rows.Count check and counts as missing.
            foreach (DataTable table in ds.Tables)
            {
                if (table.TableName.Equals("L09InstallSteps") && (table.Rows.Count == 1))
                {
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        if (table.Columns[i].ColumnName.Equals("DisplayLicense"))
                        {
                            String s = table.Rows[0][i].ToString();

                            // Any value but "no" leaves the license shown.
                            if (s.Equals("no", StringComparison.InvariantCultureIgnoreCase))
                            {
                                displayLicense = false;
                            }
                        }
                        else if (table.Columns[i].ColumnName.Equals("ShowOptionsWindow"))
                        {
                            String s = table.Rows[0][i].ToString();

                            if (s.Equals("no", StringComparison.InvariantCultureIgnoreCase))
                            {
                                skipInstallWindow = true;
                            }
                        }

                        else if (table.Columns[i].ColumnName.Equals("SystemLogFile"))
                        {
                            String s = table.Rows[0][i].ToString();

                            // An empty SystemLogFile is ignored, and Main later chooses the
                            // default APPDATA path.
                            if (s.Length > 0)
                            {
                                try
                                {
                                    int li = s.LastIndexOf("\\");

                                    // A path must contain a backslash after its first character.
                                    // "log.txt" gives -1 and "\log.txt" gives 0, and both are
                                    // rejected. "C:\Logs\a.log" gives the folder "C:\Logs".
                                    if (li <= 0)
                                    {
                                        throw new Exception();
                                    }

                                    String f = s.Substring(0, li);

                                    if (!Directory.Exists(f))
                                    {
                                        // The folder is created here, so a failed CreateDirectory
                                        // also ends up in the catch as an invalid path.
                                        Directory.CreateDirectory(f);
                                    }

                                    InstallationOptions.logPath = s;

                                }
                                catch (Exception)
                                {
                                    System.Windows.Forms.MessageBox.Show("Error in Script File, Invalid Path of " + s + " for SystemLogFile",
                                    "Setup for " + LicenseForm.VersionName);
                                    // A bare exception that carries no text. The message box above
                                    // has already told the user the cause, and Main's catch adds
                                    // the generic invalid-script message.
                                    throw new Exception();
                                }
                            }
                        }

                    }
                }

                // This step has no flag of its own. Its validity shows in uninstallOldSDK leaving
                // UNSET, and an unknown Execute value leaves it UNSET.
                if (table.TableName.Equals("PleoraUninstallOldSDK") && (table.Rows.Count == 1))
                {
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        if (table.Columns[i].ColumnName.Equals("Execute"))
                        {
                            String s = table.Rows[0][i].ToString();

                            if (s.Equals("no", StringComparison.InvariantCultureIgnoreCase))
                            {
                                uninstallOldSDK = InstallSDK.NO;
                            }
                            else if (s.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
                            {
                                uninstallOldSDK = InstallSDK.YES;
                            }

                            // Tested separately from the yes/no chain, but the three values are
                            // exclusive, so at most one assignment happens.
                            if (s.Equals("query", StringComparison.InvariantCultureIgnoreCase))
                            {
                                uninstallOldSDK = InstallSDK.QUERY;
                            }
                        }

                        // Kept even when Execute is invalid. The validation at the end then throws
                        // anyway.
                        if (table.Columns[i].ColumnName.Equals("LogFile"))
                        {
                            uninstallOldSDKLogFile = table.Rows[0][i].ToString();
                        }

                    }
                }

                if (table.TableName.Equals("VCPUninstall") && (table.Rows.Count == 1))
                {
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        if (table.Columns[i].ColumnName.Equals("Execute"))
                        {
                            // The flag is set first and cleared in the else, so only yes or no
                            // leaves it true. The same pattern repeats in the step tables below.
                            String s = table.Rows[0][i].ToString();

                            //was found in script
                            vcpUninstallOK = true;

                            if (s.Equals("no", StringComparison.InvariantCultureIgnoreCase))
                            {
                                InstallationOptions.doUninstall = false;
                            }
                            else if (s.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
                            {
                                InstallationOptions.doUninstall = true;
                            }
                            else
                            {
                                // The static option is left as it was, and vcpUninstallOK becomes
                                // false.
                                vcpUninstallOK = false;
                            }
                        }

                        if (table.Columns[i].ColumnName.Equals("LogFile"))
                        {
                            uninstallOldVCPLogFile = table.Rows[0][i].ToString();
                        }

                    }
                }

                //PleoraInstallNewSDK
                if (table.TableName.Equals("PleoraInstallNewSDK") && (table.Rows.Count == 1))
                {
                    // Same Execute/LogFile pattern as VCPUninstall, here driving installEBUS.
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        if (table.Columns[i].ColumnName.Equals("Execute"))
                        {
                            String s = table.Rows[0][i].ToString();

                            //was found in script
                            eBUSOK = true;

                            if (s.Equals("no", StringComparison.InvariantCultureIgnoreCase))
                            {
                                InstallationOptions.installEBUS = false;
                            }
                            else if (s.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
                            {
                                InstallationOptions.installEBUS = true;
                            }
                            else
                            {
                                eBUSOK = false;
                            }
                        }

                        if (table.Columns[i].ColumnName.Equals("LogFile"))
                        {
                            installEBUSLogFile = table.Rows[0][i].ToString();
                        }

                    }
                }

                if (table.TableName.Equals("ConfigureDriver") && (table.Rows.Count == 1))
                {
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        if (table.Columns[i].ColumnName.Equals("Execute"))
                        {
                            String s = table.Rows[0][i].ToString();

                            //was found in script
                            configureOK = true;

                            // Same pattern, driving configureEBUS.
                            if(s.Equals("no", StringComparison.InvariantCultureIgnoreCase))
                            {
                                InstallationOptions.configureEBUS = false;
                            }
                            else if(s.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
                            {
                                InstallationOptions.configureEBUS = true;
                            }
                            else
                            {
                                configureOK = false;
                            }
                        }

                        if (table.Columns[i].ColumnName.Equals("LogFile"))
                        {
                            configureDriverLogFile = table.Rows[0][i].ToString();
                        }

                    }
                }

                // Valid only when all four of these count: an Execute of yes or no, and NicIP,
                // SubNet and PanelIP that each pass validateIP. An invalid address throws at once.
                // A missing column or a bad Execute leaves the count at 3 or less, and the check
                // after the loop rejects it.
                if (table.TableName.Equals("PanelUpdate") && (table.Rows.Count == 1))
                {
                    int columnCount = 0;

                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        if (table.Columns[i].ColumnName.Equals("Execute"))
                        {
                            String s = table.Rows[0][i].ToString();

                            // Incremented before the test and taken back in the else. For example,
                            // Execute "maybe" adds nothing, so the final count is at most 3.
                            columnCount++;

                            if (s.Equals("no", StringComparison.InvariantCultureIgnoreCase))
                            {
                                InstallationOptions.updateFW = false;
                            }
                            else if (s.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
                            {
                                InstallationOptions.updateFW = true;
                            }
                            else
                            {
                                columnCount--;
                            }
                        }

                        if (table.Columns[i].ColumnName.Equals("NicIP"))
                        {
                            String s = table.Rows[0][i].ToString();

                            // A failed validateIP throws at once with its own message instead of
                            // just lowering the count.
                            if (InstallationOptions.validateIP(s))
                            {
                                InstallationOptions.nicIPAddress = s;
                                columnCount++;
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("Invalid Script File, Invalid NIC IP of " + s, "Setup for " + LicenseForm.VersionName);
                                throw new Exception();
                            }
                        }

                        if (table.Columns[i].ColumnName.Equals("SubNet"))
                        {
                            String s = table.Rows[0][i].ToString();

                            if (InstallationOptions.validateIP(s))
                            {
                                InstallationOptions.subNetIPAddress = s;
                                columnCount++;
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("Invalid Script File, Invalid SubNet of " + s, "Setup for " + LicenseForm.VersionName);
                                throw new Exception();
                            }

                        }


                        if (table.Columns[i].ColumnName.Equals("PanelIP"))
                        {
                            String s = table.Rows[0][i].ToString();

                            if (InstallationOptions.validateIP(s))
                            {
                                InstallationOptions.panelIPAddress = s;
                                columnCount++;
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("Invalid Script File, Invalid Panel IP of " + s, "Setup for " + LicenseForm.VersionName);
                                throw new Exception();
                            }
                        }

                        if (table.Columns[i].ColumnName.Equals("LogFile"))
                        {
                            updateFWLogFile = table.Rows[0][i].ToString();
                        }

                    }

                    // Exactly four is needed. Each column name can add at most one, since a table
                    // has no duplicate column names.
                    if (columnCount == 4)
                    {
                        updateFWOK = true;
                    }
                }

                // Same Execute/LogFile pattern, driving doJumboPackets.
                if (table.TableName.Equals("JumboPacketConfig") && (table.Rows.Count == 1))
                {
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        if (table.Columns[i].ColumnName.Equals("Execute"))
                        {
                            String s = table.Rows[0][i].ToString();

                            //was found in script
                            jumboOk = true;

                            if (s.Equals("no", StringComparison.InvariantCultureIgnoreCase))
                            {
                                InstallationOptions.doJumboPackets = false;
                            }
                            else if (s.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
                            {
                                InstallationOptions.doJumboPackets = true;
                            }
                            else
                            {
                                jumboOk = false;
                            }
                        }

                        if (table.Columns[i].ColumnName.Equals("LogFile"))
                        {
                            jumboPacketLogFile = table.Rows[0][i].ToString();
                        }

                    }
                }

                // Besides Execute and LogFile, this table sets installDev and install32. Neither
                // of those is checked in the validation at the end.
                if (table.TableName.Equals("InstallL09") && (table.Rows.Count == 1))
                {
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        if (table.Columns[i].ColumnName.Equals("Execute"))
                        {
                            String s = table.Rows[0][i].ToString();

                            //was found in script
                            installOk = true;

                            if (s.Equals("no", StringComparison.InvariantCultureIgnoreCase))
                            {
                                InstallationOptions.installVCP = false;
                            }
                            else if (s.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
                            {
                                InstallationOptions.installVCP = true;
                            }
                            else
                            {
                                installOk = false;
                            }
                        }
                        // dev files are installed unless explicitly set to 'no'
                        if (table.Columns[i].ColumnName.Equals("InstallDev"))
                        {
                            String s = table.Rows[0][i].ToString();
                            
                            // Anything other than "no", including an empty cell, turns installDev
                            // on.
                            if (s.Equals("no", StringComparison.InvariantCultureIgnoreCase))
                            {
                                InstallationOptions.installDev = false;
                            }
                            else 
                            {
                                InstallationOptions.installDev = true;
                            }
                        }
                        //pick ISS installation base on build version
                        if (table.Columns[i].ColumnName.Equals("BuildVersion"))
                        {
                            String b = table.Rows[0][i].ToString();

                            // Only "64" clears install32; any other value, including an empty
                            // cell, picks the 32-bit install.
                            if (b.Equals("64", StringComparison.InvariantCultureIgnoreCase))
                            {
                                InstallationOptions.install32 = false;
                            }
                            else
                            {
                                InstallationOptions.install32 = true;
                            }
                        }

                        if (table.Columns[i].ColumnName.Equals("LogFile"))
                        {
                            l09InstallLogFile = table.Rows[0][i].ToString();
                        }

                    }
                }

                // Besides Execute, Path gives a list of folders, which the check after the loop
                // requires whenever updateINI is on.
                if (table.TableName.Equals("IniUpdates") && (table.Rows.Count == 1))
                {
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        if (table.Columns[i].ColumnName.Equals("Execute"))
                        {
                            String s = table.Rows[0][i].ToString();

                            iniFilesOk = true;

                            if (s.Equals("no", StringComparison.InvariantCultureIgnoreCase))
                            {
                                InstallationOptions.updateINI = false;
                            }
                            else if (s.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
                            {
                                InstallationOptions.updateINI = true;
                            }
                            else
                            {
                                iniFilesOk = false;
                            }
                        }

                        if (table.Columns[i].ColumnName.Equals("Path"))
                        {
                            String s = table.Rows[0][i].ToString();

                            // Splits on ';' and queues each piece in order. "a;b" queues a and b,
                            // and "a;" stops after a because the rest is empty. "a;;b" queues a,
                            // an empty string and b. Pieces are appended to iniFileList, so
                            // entries already in it stay.
                            while (s.Length > 0)
                            {
                                int separatorIndex = s.IndexOf(';');

                                if (separatorIndex == -1)
                                {

                                    InstallationOptions.iniFileList.Enqueue(s);

                                    break;
                                }
                                else
                                {
                                    InstallationOptions.iniFileList.Enqueue(s.Substring(0, separatorIndex));
                                    // Drops the separator and carries on with the rest of the
                                    // string. When the separator is last, the empty rest ends the
                                    // while loop.
                                    s = s.Substring(separatorIndex+1);
                                }
                            }
                        }

                        if (table.Columns[i].ColumnName.Equals("LogFile"))
                        {
                            iniUpdatesLogFile = table.Rows[0][i].ToString();
                        }

                    }
                }

                // Path must name a folder holding HcpConfig.ini. Mode is converted with
                // Convert.ToInt32, so a non-numeric Mode throws with no message of its own, and
                // only Main's generic message appears.
                if (table.TableName.Equals("ValidateInstall") && (table.Rows.Count == 1))
                {
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        if (table.Columns[i].ColumnName.Equals("Execute"))
                        {
                            String s = table.Rows[0][i].ToString();

                            //was found in script
                            validateOk = true;

                            if (s.Equals("no", StringComparison.InvariantCultureIgnoreCase))
                            {
                                InstallationOptions.doValidate = false;
                            }
                            else if (s.Equals("yes", StringComparison.InvariantCultureIgnoreCase))
                            {
                                InstallationOptions.doValidate = true;
                            }
                            else
                            {
                                validateOk = false;
                            }
                        }

                        if (table.Columns[i].ColumnName.Equals("Path"))
                        {
                            String s = table.Rows[0][i].ToString();

                            //found in script
                            if (s.EndsWith("\\HcpConfig.ini"))
                            {
                                // A path given with the file name at the end is cut back to the
                                // folder. "C:\X\HcpConfig.ini" becomes "C:\X", so either form ends
                                // up in validationString as the folder.
                                s = s.Substring(0, s.LastIndexOf('\\'));
                            }

                            // The file must already exist when the script is read. Otherwise the
                            // script is rejected.
                            String s2 = s + "\\HcpConfig.ini";

                            if (System.IO.File.Exists(s2))
                            {
                                InstallationOptions.validationString = s;
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("Invalid Script File, Invalid Validation Path of " + s, "Setup for " + LicenseForm.VersionName);
                                throw new Exception();
                            }
                        }

                        if (table.Columns[i].ColumnName.Equals("Mode"))
                        {
                            // An empty or non-numeric value such as "two" makes this throw, and
                            // the script is rejected.
                            InstallationOptions.modeVal = Convert.ToInt32(table.Rows[0][i].ToString());

                        }

                        if (table.Columns[i].ColumnName.Equals("LogFile"))
                        {
                            validateInstallLogFile = table.Rows[0][i].ToString();
                        }

                    }
                }
            }

            // From here on the checks run in a fixed order, and only the first failure is
            // reported. A missing or invalid PleoraUninstallOldSDK Execute is reported here.
            if (uninstallOldSDK == InstallSDK.UNSET)
            {
                System.Windows.Forms.MessageBox.Show("Invalid Script File, Must set Execute status for PleoraUninstallOldSDK",
                                       "Setup for " + LicenseForm.VersionName);
                throw new Exception();

            }

            // Each of these checks needs its step table present with one row and a yes or no
            // Execute. Otherwise it shows which table failed and throws.
            if (!vcpUninstallOK)
            {
                System.Windows.Forms.MessageBox.Show("Error in Script File, VCPUninstall Execute not set",
                                       "Setup for " + LicenseForm.VersionName);
                throw new Exception();
            }

            if (!eBUSOK)
            {
                System.Windows.Forms.MessageBox.Show("Error in Script File, PleoraInstallNewSDK Execute not set",
                                       "Setup for " + LicenseForm.VersionName);
                throw new Exception();
            }

            if (!configureOK)
            {
                System.Windows.Forms.MessageBox.Show("Error in Script File, ConfigureDriver Execute not set",
                                       "Setup for " + LicenseForm.VersionName);
                throw new Exception();
            }

            // Covers a missing table, a bad Execute and any missing address column. A malformed
            // address never gets here, because it threw inside the loop.
            if (!updateFWOK)
            {
                System.Windows.Forms.MessageBox.Show("Error in Script File, PanelUpdate Data Set invalid",
                                       "Setup for " + LicenseForm.VersionName);
                throw new Exception();
            }

            if (!jumboOk)
            {
                System.Windows.Forms.MessageBox.Show("Error in Script File, JumboPacketConfig Execute not set",
                                       "Setup for " + LicenseForm.VersionName);
                throw new Exception();
            }

            if (!installOk)
            {
                System.Windows.Forms.MessageBox.Show("Error in Script File, InstallL09 Execute not set",
                                       "Setup for " + LicenseForm.VersionName);
                throw new Exception();
            }

            if (!iniFilesOk)
            {
                System.Windows.Forms.MessageBox.Show("Error in Script File, IniUpdates Execute not set",
                                       "Setup for " + LicenseForm.VersionName);
                throw new Exception();
            }

            // With INI updates on, at least one folder must have been queued from Path. With them
            // off, an empty list is accepted.
            if (InstallationOptions.updateINI && InstallationOptions.iniFileList.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("Error in Script File, no folders set for IniUpdates",
                                       "Setup for " + LicenseForm.VersionName);
                throw new Exception();
            }

            if (!validateOk)
            {
                System.Windows.Forms.MessageBox.Show("Error in Script File, ValidateInstall Execute not set",
                                       "Setup for " + LicenseForm.VersionName);
                throw new Exception();
            }

            // Validation needs the folder found through Path. With doValidate on, that means a
            // Path column pointing at an existing HcpConfig.ini. Turning it off skips this
            // requirement.
            if (InstallationOptions.doValidate && InstallationOptions.validationString.Length == 0)
            {
                System.Windows.Forms.MessageBox.Show("Error in Script File, no path set for Validate Install",
                                       "Setup for " + LicenseForm.VersionName);
                throw new Exception();

            }

        }
    }
}
