/*
 * Tests the status window's install steps by scripting which steps run and then checking the
 * results. Each test builds a SetupRun and prepares files, registry entries, the script, tool exit
 * codes or answers to message boxes. It then calls Main and checks the tool command lines in the
 * log, the status labels, the final label and any messages shown. The step results traced here
 * depend on the exit code each tool returns and on the answer given to each message box.
 */
using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Threading;
using Microsoft.Win32;
using Xunit;

namespace Setup.Tests
{
    /// <summary>The status window's steps, run from a script that turns on the steps each test needs.</summary>
    public class StatusTests
    {
        /// <summary>
        /// Panel update step with its addresses and no log file; tests that need a log file splice
        /// in a LogFile element before the closing tag.
        /// </summary>
        const String Firmware = "<PanelUpdate><Execute>yes</Execute><NicIP>192.168.2.1</NicIP><SubNet>255.255.255.0</SubNet><PanelIP>192.168.2.2</PanelIP></PanelUpdate>";

        [Fact]
        public void AFullScriptSetsEachOptionAndEveryStepStartsItsTool()
        {
            using (SetupRun run = new SetupRun())
            {
                // These paths and the uninstall registry entry are what the uninstall,
                // file-association, ini and validation steps look for. For the entry, the test
                // expects "MsiExec.exe /X{1234}" to be run as "msiexec /q /x {1234}".
                run.Make(@"\Peltetec\PaxscanL06\Uninstall.exe", false);
                run.Make(@"\Peltetec\PaxscanL09\ViVA", true);
                run.Make(@"C:\Imagers", true);
                run.Make(@"C:\Imagers\HcpConfig.ini", false);
                using (RegistryKey product = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{1234}"))
                {
                    product.SetValue("DisplayName", "Paxscan Virtual CP L09");
                    product.SetValue("UninstallString", "MsiExec.exe /X{1234}");
                }
                // The first element turns off the licence and the options window and sets the
                // system log. Each later element enables one step with its own log file, which the
                // expected command appears to end with as "-log" plus that name.
                run.Script(
                    @"<L09InstallSteps><DisplayLicense>no</DisplayLicense><ShowOptionsWindow>no</ShowOptionsWindow><SystemLogFile>C:\Logs\Setup.log</SystemLogFile></L09InstallSteps>",
                    "<VCPUninstall><Execute>yes</Execute><LogFile>u.log</LogFile></VCPUninstall>",
                    "<PleoraInstallNewSDK><Execute>yes</Execute><LogFile>e.log</LogFile></PleoraInstallNewSDK>",
                    "<ConfigureDriver><Execute>yes</Execute><LogFile>c.log</LogFile></ConfigureDriver>",
                    Firmware.Replace("</PanelUpdate>", "<LogFile>f.log</LogFile></PanelUpdate>"),
                    "<JumboPacketConfig><Execute>yes</Execute><LogFile>j.log</LogFile></JumboPacketConfig>",
                    "<InstallL09><Execute>yes</Execute><InstallDev>no</InstallDev><BuildVersion>64</BuildVersion><LogFile>s.log</LogFile></InstallL09>",
                    @"<IniUpdates><Execute>yes</Execute><Path>C:\Imagers;C:\Missing</Path><LogFile>i.log</LogFile></IniUpdates>",
                    @"<ValidateInstall><Execute>yes</Execute><Path>C:\Imagers\HcpConfig.ini</Path><Mode>2</Mode><LogFile>v.log</LogFile></ValidateInstall>");
                run.CloseStatus();

                run.Main();

                // The expected order lists vcredist first, ahead of every scripted step.
                // BuildVersion 64 is expected to give the 64 tool names, and InstallDev no to give
                // -noDev. The validation path names the ini file, yet its folder C:\Imagers is
                // expected on the command with mode 2.
                Assert.Equal(new[]
                {
                    "vcredist_x64_VS2010 /q",
                    "PSUninstall -logu.log",
                    "msiexec /q /x {1234}",
                    "EBUPInstall -loge.log",
                    "EBUPConfigure64 -logc.log",
                    "PanelUpdate –n192.168.2.1 –s255.255.255.0 –i192.168.2.2 -logf.log",
                    "JumboPacketConfig 192.168.2.1 -logj.log",
                    "L09Install -noDev -logs.log",
                    @"IniUpdater ReceptorControl FgDll HcpFgExGigE C:\Imagers -logi.log",
                    @"ValidateInstall64 C:\Imagers 2 -logv.log",
                }, run.Log().Where(line => !line.StartsWith("cmd ")));
                // The three association commands are left out of the ordered list and polled for
                // up to 5000 ms, so neither their timing nor their place among the other tools is
                // asserted.
                Assert.True(SpinWait.SpinUntil(() => run.Log().Count(line => line.StartsWith("cmd ")) == 3, 5000));
                Assert.Contains("cmd /C assoc .viv=ViVAL09", run.Log());
                Assert.Contains("cmd /C assoc .seq=ViVAL09", run.Log());
                Assert.Contains(run.Log(), line => line.StartsWith("cmd /C ftype ViVAL09=") && line.EndsWith("viva64.exe %1"));
                Assert.Equal(@"C:\Logs\Setup.log", InstallationOptions.logPath);
                // The test expects the folder of the scripted system log to be created under the
                // run's setup directory.
                Assert.True(Directory.Exists(Path.Combine(run.SetupDir, @"C:\Logs")));
                // Both scripted ini folders are kept in the option list, yet the IniUpdater
                // command names only the folder the test made.
                Assert.Equal(new[] { @"C:\Imagers", @"C:\Missing" }, InstallationOptions.iniFileList);
                // Every step label except the final one must read Success, and the power-cycle
                // prompt must be the only message shown.
                Assert.Equal(new[] { "Success" }, run.Status.Where(label => label.Key.EndsWith("Label") && label.Key != "finalStatusLabel").Select(label => label.Value).Distinct());
                Assert.Equal("Installation Complete", run.Status["finalStatusLabel"]);
                Assert.Equal(new[] { "Setup for Virtual CP L09|Manual Step Required: Please power cycle panel now.\r\nUnplug for 5 seconds and then plug back in. Press OK to continue installation." }, run.Messages);
            }
        }

        [Fact]
        public void The32BitBuildIsInstalledAndValidatedAs32Bit()
        {
            using (SetupRun run = new SetupRun())
            {
                run.Make(@"\Peltetec\PaxscanL09\ViVA", true);
                run.Make(@"C:\Imagers\HcpConfig.ini", false);
                run.Script("<InstallL09><Execute>yes</Execute><BuildVersion>32</BuildVersion></InstallL09>",
                    @"<ValidateInstall><Execute>yes</Execute><Path>C:\Imagers</Path></ValidateInstall>");
                run.CloseStatus();

                run.Main();

                // When no LogFile is scripted, the steps are expected to log to the system log
                // path.
                String log = InstallationOptions.logPath;
                // BuildVersion 32 is expected to give -install32 and the validator without the 64
                // suffix. Mode is expected to fall back to 0 when it is not scripted.
                Assert.Contains("L09Install -install32 -log" + log, run.Log());
                Assert.Contains(@"ValidateInstall C:\Imagers 0 -log" + log, run.Log());
                Assert.Equal("Success", run.Status["ValidateLabel"]);
            }
        }

        [Fact]
        public void PanelUpdateRetriesWhileTheReceptorIsNotFound()
        {
            using (SetupRun run = new SetupRun())
            {
                // The first run exits with 3. Answering the question re-arms the tool to exit with
                // 16 and says Yes, so the retry is the last command logged. The test expects that
                // retry to carry -t30 and to end in the up-to-date label.
                run.Script(Firmware);
                run.Exit("PanelUpdate", 3);
                run.Answer = text =>
                {
                    run.Exit("PanelUpdate", 16);
                    return "Yes";
                };
                run.CloseStatus();

                run.Main();

                Assert.Equal("PanelUpdate –n192.168.2.1 –s255.255.255.0 –i192.168.2.2 -t30", run.Log().Last());
                Assert.Equal("Panel Up To Date, NIC IP Updated", run.Status["FirmwareLabel"]);
                Assert.Equal("Installation Complete", run.Status["finalStatusLabel"]);
            }
        }

        /// <summary>
        /// Exit code 3 is expected to show Skipped on No and Failed on Cancel. Code 6 needs no
        /// answer, and code 9 fails whatever is answered. A stop is expected to mark the later
        /// install step Cancelled instead of running it.
        /// </summary>
        [Theory]
        [InlineData(3, "No", "Skipped", "Installation Complete")]
        [InlineData(3, "Cancel", "Failed", "Installation Stopped")]
        [InlineData(6, null, "Skipped - Panel Already Configured", "Installation Complete")]
        [InlineData(9, "No", "Failed", "Installation Stopped")]
        public void PanelUpdateExitCodesShowTheirResult(int code, String answer, String label, String final)
        {
            using (SetupRun run = new SetupRun())
            {
                run.Script(Firmware, "<InstallL09><Execute>yes</Execute></InstallL09>");
                run.Exit("PanelUpdate", code);
                run.Answer = text => answer;
                run.CloseStatus();

                run.Main();

                Assert.Equal(label, run.Status["FirmwareLabel"]);
                Assert.Equal(final, run.Status["finalStatusLabel"]);
                Assert.True(run.FinalVisible);
                Assert.Equal(final == "Installation Complete" ? "Success" : "Cancelled", run.Status["InstallVCPLabel"]);
            }
        }

        [Fact]
        public void AJumboPacketFailureAsksForTheManualStepAndGoesOn()
        {
            using (SetupRun run = new SetupRun())
            {
                run.Script("<JumboPacketConfig><Execute>yes</Execute></JumboPacketConfig>");
                // With exit code 1, the test expects a manual-step message, a Failed label and a
                // setup that still completes.
                run.Exit("JumboPacketConfig", 1);
                run.CloseStatus();

                run.Main();

                Assert.StartsWith("Setup for Virtual CP L09|Failed to automatically configure jumbo packets.", run.Messages.Single());
                Assert.Equal("Failed", run.Status["jumboPacketLabel"]);
                Assert.Equal("Installation Complete", run.Status["finalStatusLabel"]);
            }
        }

        [Theory]
        [InlineData("EBUPInstall", "InstallDriverLabel", "ConfigureDriverLabel")]
        [InlineData("JumboPacketConfig", "jumboPacketLabel", "InstallVCPLabel")]
        public void CancelStopsBeforeTheNextStep(String tool, String running, String next)
        {
            using (SetupRun run = new SetupRun())
            {
                // The tool is replaced by a shell script that sleeps two seconds and is made
                // executable, so its step stays "In Progress" long enough for the cancel handler
                // to act.
                File.Delete(tool + ".exe");
                File.WriteAllText(tool + ".exe", "#!/bin/sh\nsleep 2\n");
                Process.Start("chmod", "+x " + tool + ".exe").WaitForExit();
                run.Script("<PleoraInstallNewSDK><Execute>yes</Execute></PleoraInstallNewSDK>", "<ConfigureDriver><Execute>yes</Execute></ConfigureDriver>",
                    "<JumboPacketConfig><Execute>yes</Execute></JumboPacketConfig>", "<InstallL09><Execute>yes</Execute></InstallL09>");
                // Cancel is pressed while the slow tool runs: the window's steps have begun once the
                // uninstall label shows "Skipped".
                run.Steps.Enqueue(form => form is SetupStatus && SetupRun.Find(form, "UnistallVCPStatusLabel").Text == "Skipped"
                    && SetupRun.Find(form, running).Text == "In Progress" && SetupRun.Press<SetupStatus>("cancelButton")(form));
                run.CloseStatus();

                run.Main();

                // The step that was running when cancel was pressed is expected to finish as
                // Success. The next step, the install step and the final label show the
                // cancellation, and L09Install is never started.
                Assert.Equal("Success", run.Status[running]);
                Assert.Equal("Cancelled", run.Status[next]);
                Assert.Equal("Cancelled", run.Status["InstallVCPLabel"]);
                Assert.Equal("Installation Cancelled", run.Status["finalStatusLabel"]);
                Assert.True(run.FinalVisible);
                Assert.DoesNotContain(run.Log(), line => line.StartsWith("L09Install"));
            }
        }
    }
}
