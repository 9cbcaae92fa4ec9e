/*
 * Runs Program.Main through SetupRun, each test in its own temporary folder and registry. Each
 * test then checks the message boxes, the list of tools run, the registry values, or the
 * InstallationOptions statics. Most tests queue a press of the licence window's decline button, so
 * Main returns soon after its start-up work. Without a licence step, a test ends when Main stops
 * by itself after a failure or a message.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace Setup.Tests
{
    /// <summary>What Main does before the status window: script, level, log, clean-up, old drivers.</summary>
    public class StartTests
    {
        /// <summary>
        /// SetupRun records each box as caption, "|", then text, so each expected message is this
        /// prefix followed by the text.
        /// </summary>
        const String Title = "Setup for Virtual CP L09|";
        /// <summary>
        /// Script turns the licence display off unless a table like this one replaces its default
        /// L09InstallSteps table. Tests pass this table so that the queued decline press has a
        /// licence window to act on.
        /// </summary>
        const String Licence = "<L09InstallSteps><DisplayLicense>yes</DisplayLicense></L09InstallSteps>";

        [Fact]
        public void ABadScriptValueIsReportedAndSetupGoesOnToTheLicence()
        {
            using (SetupRun run = new SetupRun())
            {
                // "1.2.3" has only three parts. The expected result is the address message first,
                // then the defaults notice.
                run.Script(Licence, "<PanelUpdate><Execute>yes</Execute><NicIP>1.2.3</NicIP><SubNet>255.0.0.0</SubNet><PanelIP>10.0.0.2</PanelIP></PanelUpdate>");
                run.Steps.Enqueue(SetupRun.Press<LicenseForm>("declineButton"));

                run.Main();

                Assert.Equal(new[] { Title + "Invalid Script File, Invalid NIC IP of 1.2.3", Title + "Invalid script file. Using Defaults." }, run.Messages);
                // An empty queue means the licence window did appear and decline was pressed, so a
                // bad script does not stop setup.
                Assert.Empty(run.Steps);
            }
        }

        /// <summary>
        /// Each row holds one fault and the first message it should raise. The second row repeats a
        /// table, and that is reported the same way as an unset Execute. The last row has a bad
        /// Mode while Execute is no, and it expects only the defaults notice.
        /// </summary>
        [Theory]
        [InlineData("<VCPUninstall><Execute>maybe</Execute></VCPUninstall>", "Error in Script File, VCPUninstall Execute not set")]
        [InlineData("<ConfigureDriver><Execute>yes</Execute></ConfigureDriver><ConfigureDriver><Execute>yes</Execute></ConfigureDriver>", "Error in Script File, ConfigureDriver Execute not set")]
        [InlineData("<PleoraUninstallOldSDK><Execute>maybe</Execute></PleoraUninstallOldSDK>", "Invalid Script File, Must set Execute status for PleoraUninstallOldSDK")]
        [InlineData("<L09InstallSteps><DisplayLicense>yes</DisplayLicense><SystemLogFile>setup.log</SystemLogFile></L09InstallSteps>", "Error in Script File, Invalid Path of setup.log for SystemLogFile")]
        [InlineData("<PanelUpdate><Execute>yes</Execute><NicIP>10.0.0.1</NicIP><SubNet>255.0.0.0</SubNet></PanelUpdate>", "Error in Script File, PanelUpdate Data Set invalid")]
        [InlineData("<IniUpdates><Execute>yes</Execute></IniUpdates>", "Error in Script File, no folders set for IniUpdates")]
        [InlineData(@"<ValidateInstall><Execute>yes</Execute><Path>C:\Nowhere</Path></ValidateInstall>", @"Invalid Script File, Invalid Validation Path of C:\Nowhere")]
        [InlineData("<ValidateInstall><Execute>no</Execute><Mode>x</Mode></ValidateInstall>", null)]
        public void EachScriptFaultIsReportedBeforeTheDefaults(String table, String message)
        {
            using (SetupRun run = new SetupRun())
            {
                // Script takes the first given table whose opening tag matches a default. In the
                // SystemLogFile row, the row's own L09InstallSteps table therefore wins over
                // Licence, and it also sets DisplayLicense to yes.
                run.Script(table, Licence);
                run.Steps.Enqueue(SetupRun.Press<LicenseForm>("declineButton"));

                run.Main();

                String[] expected = { Title + message, Title + "Invalid script file. Using Defaults." };
                // If message is null, only the second expected entry, the defaults notice, should
                // appear.
                Assert.Equal(message == null ? expected.Skip(1) : expected, run.Messages);
            }
        }

        [Fact]
        public void ALevelTurnsTheStepsOffFromTheFirstOn()
        {
            using (SetupRun run = new SetupRun())
            {
                run.Steps.Enqueue(SetupRun.Press<LicenseForm>("declineButton"));

                // Level "4" leaves the first four switches off and the last four on.
                run.Main("4");

                Assert.Equal(new[] { false, false, false, false, true, true, true, true },
                    new[] { InstallationOptions.doUninstall, InstallationOptions.installEBUS, InstallationOptions.configureEBUS, InstallationOptions.updateFW,
                        InstallationOptions.doJumboPackets, InstallationOptions.installVCP, InstallationOptions.updateINI, InstallationOptions.doValidate });
            }
        }

        [Theory]
        [InlineData("8", "Invalid input parameter: 8 must be between 1 & 7")]
        [InlineData("x", "Invalid input parameter: x")]
        public void ABadLevelIsReportedAndEndsSetup(String level, String message)
        {
            using (SetupRun run = new SetupRun())
            {
                // No Steps are queued, because a bad level ends Main after its one message.
                run.Main(level);

                // "8" is a number outside 1 to 7, so it gets the range message. "x" does not parse
                // as a number and gets the plain message.
                Assert.Equal(new[] { Title + message }, run.Messages);
                // The log is empty, so no tool ran, not even the redistributable install that
                // other tests log first.
                Assert.Empty(run.Log());
            }
        }

        [Fact]
        public void WithNoSystemLogFileTheLogGoesUnderAppData()
        {
            using (SetupRun run = new SetupRun())
            {
                run.Steps.Enqueue(SetupRun.Press<LicenseForm>("declineButton"));

                run.Main();

                // SetupRun points APPDATA at run.AppData, and the path is compared as exact text,
                // backslashes included.
                Assert.Equal(run.AppData + @"\VCPInstall\Install.log", InstallationOptions.logPath);
                Assert.True(Directory.Exists(run.AppData + @"\VCPInstall\"));
            }
        }

        [Fact]
        public void AStartRemovesTheResumeEntriesAndLeavesOtherFlags()
        {
            using (SetupRun run = new SetupRun())
            {
                // Three values are seeded before the run: a Run entry holding the quoted exe path,
                // a machine-wide Layers value of WIN7RTM and a per-user Layers value of
                // RUNASADMIN.
                Registry.LocalMachine.OpenSubKey(SetupRun.Run, true).SetValue("L09Setup.exe", "\"" + SetupRun.ExePath + "\"");
                Registry.LocalMachine.OpenSubKey(SetupRun.Layers, true).SetValue(SetupRun.ExePath, "WIN7RTM");
                Registry.CurrentUser.OpenSubKey(SetupRun.Layers, true).SetValue(SetupRun.ExePath, "RUNASADMIN");
                run.Steps.Enqueue(SetupRun.Press<LicenseForm>("declineButton"));

                run.Main();

                // After start-up, the Run entry and the per-user flag are gone, but the
                // machine-wide WIN7RTM value is left as it was.
                Assert.Null(Registry.LocalMachine.OpenSubKey(SetupRun.Run).GetValue("L09Setup.exe"));
                Assert.Equal("WIN7RTM", Registry.LocalMachine.OpenSubKey(SetupRun.Layers).GetValue(SetupRun.ExePath));
                Assert.Null(Registry.CurrentUser.OpenSubKey(SetupRun.Layers).GetValue(SetupRun.ExePath));
            }
        }

        [Fact]
        public void ARedistributableFailureStopsSetup()
        {
            using (SetupRun run = new SetupRun())
            {
                // This makes the redistributable tool exit with 5. The expected message carries
                // that code, and the log shows nothing ran after it.
                run.Exit("vcredist_x64_VS2010", 5);

                run.Main();

                Assert.Equal(new[] { "Virtual CP L09Installation|Unable to install Microsoft Redistributables, Error Code: 5" }, run.Messages);
                Assert.Equal(new[] { "vcredist_x64_VS2010 /q" }, run.Log());
            }
        }

        [Fact]
        public void OldDriversAreUninstalledWithTheStepsLogAndSetupIsSetToResume()
        {
            using (SetupRun run = new SetupRun())
            {
                run.Script(Licence, "<PleoraUninstallOldSDK><Execute>yes</Execute><LogFile>sdk.log</LogFile></PleoraUninstallOldSDK>");
                // The query exits 1, and the log below shows the uninstall then runs.
                run.Exit("PDUninstall_query", 1);
                // No reboot comes here, so the loop warns again: Cancel there, then No to the question.
                int warned = 0;
                // The first reboot warning gets OK and the second gets Cancel. Every other
                // question gets No.
                run.Answer = text => text.StartsWith("System will reboot") ? (++warned == 1 ? "OK" : "Cancel") : "No";
                run.Steps.Enqueue(SetupRun.Press<LicenseForm>("declineButton"));

                run.Main();

                // Each uninstall call passes the step's LogFile value straight after -log, with no
                // space between them.
                Assert.Equal(new[] { "vcredist_x64_VS2010 /q", "PDUninstall -query -logsdk.log", "PDUninstall -logsdk.log" }, run.Log());
                // The run leaves a Run entry for the quoted exe and RUNASADMIN in both Layers
                // keys.
                Assert.Equal("\"" + SetupRun.ExePath + "\"", Registry.LocalMachine.OpenSubKey(SetupRun.Run).GetValue("L09Setup.exe"));
                Assert.Equal("RUNASADMIN", Registry.LocalMachine.OpenSubKey(SetupRun.Layers).GetValue(SetupRun.ExePath));
                Assert.Equal("RUNASADMIN", Registry.CurrentUser.OpenSubKey(SetupRun.Layers).GetValue(SetupRun.ExePath));
            }
        }

        [Fact]
        public void AFailedUninstallRemovesTheResumeEntriesAndAsks()
        {
            using (SetupRun run = new SetupRun())
            {
                run.Exit("PDUninstall_query", 1);
                run.Exit("PDUninstall", 4);
                // Each message other than the error question is answered with its first button.
                run.Answer = text => text.StartsWith("Received Error") ? "No" : null;

                run.Main();

                Assert.Equal("Uninstall Pleora Vision SDK Drivers|Received Error 4 when trying to uninstall Pleora Vision SDK Drivers.  Continue with installation?", run.Messages.Last());
                // After the failed uninstall, the Run entry and the machine-wide Layers value are
                // both absent.
                Assert.Null(Registry.LocalMachine.OpenSubKey(SetupRun.Run).GetValue("L09Setup.exe"));
                Assert.Null(Registry.LocalMachine.OpenSubKey(SetupRun.Layers).GetValue(SetupRun.ExePath));
            }
        }
    }
}
