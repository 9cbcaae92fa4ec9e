/*
 * Tests the licence and options windows and the IP check behind the options form. Handlers queued
 * on run.Steps act on each form as it appears by reading fields, typing addresses or pressing
 * buttons. A handler that throws makes a test fail if setup shows a window it should not have
 * reached. Message-box answers come from run.Answer, so the cancel path can be steered.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Setup.Tests
{
    public class WindowTests
    {
        [Fact]
        public void DecliningTheLicenceEndsSetup()
        {
            using (SetupRun run = new SetupRun())
            {
                String shown = null;
                run.Steps.Enqueue(form =>
                {
                    shown = SetupRun.Find(form, "licenseTextBox").Text;
                    return SetupRun.Press<LicenseForm>("declineButton")(form);
                });
                // Any window after the declined licence throws, so the handler above must be the
                // last form shown.
                run.Steps.Enqueue(form => { throw new Exception("no window after the licence: " + form.Name); });

                run.Main();

                Assert.Empty(run.Messages);
                Assert.Contains("licence terms", shown);
                Assert.False(LicenseForm.agree);
                // After a decline, only vcredist and the uninstall query are expected to run,
                // logging under AppData's VCPInstall folder.
                Assert.Equal(new[] { "vcredist_x64_VS2010 /q", "PDUninstall -query -log" + run.AppData + @"\VCPInstall\Install.log" }, run.Log());
            }
        }

        [Fact]
        public void AgreeingAndInstallingRunsEveryStep()
        {
            using (SetupRun run = new SetupRun())
            {
                bool allChecked = false;
                run.Agree();
                run.Steps.Enqueue(form =>
                {
                    // The options form is expected to open with eight check boxes, all checked.
                    allChecked = form.Controls.OfType<CheckBox>().Count() == 8 && form.Controls.OfType<CheckBox>().All(c => c.Checked);
                    return Addresses("192.168.1.1", "255.255.255.0", "192.168.1.2")(form);
                });
                run.CloseStatus();

                run.Main();

                Assert.True(allChecked);
                Assert.True(run.FinalVisible);
                Assert.Equal("Installation Complete", run.Status["finalStatusLabel"]);
                Assert.Equal("192.168.1.2", InstallationOptions.panelIPAddress);
            }
        }

        /// <summary>
        /// Builds a handler that acts only on the options form while it is visible, returning false
        /// without touching any other form. It fills the three address boxes and presses Install.
        /// </summary>
        static Func<Form, bool> Addresses(String nic, String subNet, String panel)
        {
            return form =>
            {
                if (!(form is InstallationOptions) || !form.Visible)
                {
                    return false;
                }
                SetupRun.Find(form, "nicIPTextBox").Text = nic;
                SetupRun.Find(form, "subNetTextBox").Text = subNet;
                SetupRun.Find(form, "panelIPTextBox").Text = panel;
                return SetupRun.Press<InstallationOptions>("installButton")(form);
            };
        }

        [Fact]
        public void ABadPanelIPIsNamedAndTheOptionsStayOpen()
        {
            using (SetupRun run = new SetupRun())
            {
                run.Agree();
                // An octet of 256 is rejected with a message naming the value, and the options
                // form stays open, so the second handler fills in a valid address and setup goes
                // on.
                run.Steps.Enqueue(Addresses("192.168.1.1", "255.255.255.0", "192.168.1.256"));
                run.Steps.Enqueue(Addresses("192.168.1.1", "255.255.255.0", "192.168.1.2"));
                run.CloseStatus();

                run.Main();

                Assert.Equal("Setup for Virtual CP L09|Invalid Panel IP of 192.168.1.256", run.Messages[0]);
                Assert.Equal("192.168.1.2", InstallationOptions.panelIPAddress);
                Assert.Equal("Installation Complete", run.Status["finalStatusLabel"]);
            }
        }

        [Fact]
        public void CancellingTheOptionsAsksAndShowsThemAgainOnNo()
        {
            using (SetupRun run = new SetupRun())
            {
                int asked = 0;
                // Only the first "Are you sure" question is answered No, which shows the options
                // again. The second cancel is answered Yes and ends setup, so the throwing handler
                // is never reached and asked ends at 2.
                run.Answer = text => text.StartsWith("Are you sure") && ++asked == 1 ? "No" : "Yes";
                run.Agree();
                run.Steps.Enqueue(SetupRun.Press<InstallationOptions>("cancelButton"));
                run.Steps.Enqueue(SetupRun.Press<InstallationOptions>("cancelButton"));
                run.Steps.Enqueue(form => { throw new Exception("setup went on: " + form.Name); });

                run.Main();

                Assert.Equal(2, asked);
            }
        }

        /// <summary>
        /// Only four dot-separated parts, each from 0 to 255, are expected to pass. Three or five
        /// parts, 256, an empty part, a sign or a space are expected to fail.
        /// </summary>
        [Theory]
        [InlineData("0.0.0.0", true)]
        [InlineData("255.255.255.255", true)]
        [InlineData("1.2.3", false)]
        [InlineData("1.2.3.4.5", false)]
        [InlineData("1.2.3.256", false)]
        [InlineData("1.2..4", false)]
        [InlineData("1.2.3.+4", false)]
        [InlineData("1.2.3. 4", false)]
        public void OnlyADottedIPv4AddressIsValid(String ip, bool valid)
        {
            Assert.Equal(valid, InstallationOptions.validateIP(ip));
        }
    }
}
