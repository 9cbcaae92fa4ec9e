using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Setup.Tests
{
    /// <summary>
    /// Runs Program.Main in this process, in a temporary folder laid out as the README lays it
    /// (the stand-ins in Setup and InstallationFiles2), with a registry of its own. A Windows
    /// Forms timer on Main's thread answers message boxes with Answer and works the other windows
    /// with Steps, one step each time it applies.
    /// </summary>
    public class SetupRun : IDisposable
    {
        public const String Run = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        public const String Layers = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers";

        static readonly String Stubs = FindStubs();
        static readonly Type Program = typeof(LicenseForm).Assembly.GetType("Setup.Program");
        static readonly String RegistryRoot = Path.Combine(Path.GetTempPath(), "L09Setup.Tests-" + Process.GetCurrentProcess().Id);

        public readonly String Dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        public String SetupDir { get { return Path.Combine(Dir, "Setup"); } }
        public String AppData { get { return Path.Combine(Dir, "appdata"); } }

        /// <summary>Caption and text of every message box, in order: "caption|text".</summary>
        public readonly List<String> Messages = new List<String>();
        /// <summary>Given a message's text, the button to press; null presses the first.</summary>
        public Func<String, String> Answer = text => null;
        public readonly Queue<Func<Form, bool>> Steps = new Queue<Func<Form, bool>>();
        /// <summary>The status window's labels, by name, as it stood when closed.</summary>
        public readonly Dictionary<String, String> Status = new Dictionary<String, String>();
        public bool FinalVisible;

        static SetupRun()
        {
            // Mono reads HOME once at start-up, so its user store is pointed at a folder of the
            // tests' own here; the machine store follows MONO_REGISTRY_PATH.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(RegistryRoot, "machine"));
            Type keyHandler = typeof(Registry).Assembly.GetType("Microsoft.Win32.KeyHandler");
            keyHandler.GetField("user_store", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, Path.Combine(RegistryRoot, "home", ".mono", "registry"));
        }

        public SetupRun()
        {
            Directory.CreateDirectory(Dir);
            Process.Start("cp", "-a \"" + Stubs + "/.\" \"" + Dir + "\"").WaitForExit();
            if (!File.Exists("/Windows/System32/msiexec.exe"))
            {
                Directory.CreateDirectory("/Windows/System32");
                Process.Start("ln", "-sf \"" + Stubs + "/standin\" /Windows/System32/msiexec.exe").WaitForExit();
            }
            Directory.SetCurrentDirectory(SetupDir);

            foreach (String name in Environment.GetEnvironmentVariables().Keys.Cast<String>().Where(n => n.StartsWith("STANDIN_EXIT_")).ToList())
            {
                Environment.SetEnvironmentVariable(name, null);
            }
            Environment.SetEnvironmentVariable("STANDIN_LOG", Path.Combine(Dir, "standin.log"));
            Environment.SetEnvironmentVariable("APPDATA", AppData);

            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE", false);
            Registry.CurrentUser.DeleteSubKeyTree("SOFTWARE", false);
            Registry.LocalMachine.CreateSubKey(Run);
            Registry.LocalMachine.CreateSubKey(Layers);
            Registry.CurrentUser.CreateSubKey(Layers);

            // Each run starts from the program's own defaults.
            foreach (Type type in new[] { typeof(InstallationOptions), typeof(LicenseForm), Program })
            {
                type.TypeInitializer.Invoke(null, null);
            }
        }

        static String FindStubs()
        {
            String dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            }
            return Path.Combine(dir, "stubs");
        }

        public void Exit(String tool, int code)
        {
            Environment.SetEnvironmentVariable("STANDIN_EXIT_" + tool, code.ToString());
        }

        /// <summary>
        /// Writes InstallScript.xml: the tables given, and for every other table one that turns
        /// its step off, with no licence and no options window.
        /// </summary>
        public void Script(params String[] tables)
        {
            String[] defaults =
            {
                "<L09InstallSteps><DisplayLicense>no</DisplayLicense><ShowOptionsWindow>no</ShowOptionsWindow></L09InstallSteps>",
                "<PleoraUninstallOldSDK><Execute>no</Execute></PleoraUninstallOldSDK>",
                "<VCPUninstall><Execute>no</Execute></VCPUninstall>",
                "<PleoraInstallNewSDK><Execute>no</Execute></PleoraInstallNewSDK>",
                "<ConfigureDriver><Execute>no</Execute></ConfigureDriver>",
                "<PanelUpdate><Execute>no</Execute><NicIP>10.0.0.1</NicIP><SubNet>255.0.0.0</SubNet><PanelIP>10.0.0.2</PanelIP></PanelUpdate>",
                "<JumboPacketConfig><Execute>no</Execute></JumboPacketConfig>",
                "<InstallL09><Execute>no</Execute></InstallL09>",
                "<IniUpdates><Execute>no</Execute></IniUpdates>",
                "<ValidateInstall><Execute>no</Execute></ValidateInstall>",
            };
            String xml = String.Concat(defaults.Select(table => tables.FirstOrDefault(t => t.StartsWith(table.Substring(0, table.IndexOf('>') + 1))) ?? table));
            File.WriteAllText(Path.Combine(SetupDir, "InstallScript.xml"), "<InstallScript>" + xml + "</InstallScript>");
        }

        /// <summary>A file or folder as Program and SetupStatus name it: one name in the current folder.</summary>
        public void Make(String name, bool folder)
        {
            String path = Path.Combine(SetupDir, name);
            if (folder)
            {
                Directory.CreateDirectory(path);
            }
            else
            {
                File.WriteAllText(path, "");
            }
        }

        public static String ExePath
        {
            get { return (String)Program.GetField("exePath").GetValue(null); }
        }

        /// <summary>The stand-ins' lines: name and arguments.</summary>
        public List<String> Log()
        {
            String log = Path.Combine(Dir, "standin.log");
            return File.Exists(log) ? File.ReadAllLines(log).ToList() : new List<String>();
        }

        /// <summary>Agrees to the licence; closes the status window when it is done.</summary>
        public SetupRun Agree() { Steps.Enqueue(Press<LicenseForm>("agreeButton")); return this; }
        public SetupRun CloseStatus()
        {
            Steps.Enqueue(form =>
            {
                SetupStatus status = form as SetupStatus;
                if (status == null || !Find(status, "closeButton").Enabled)
                {
                    return false;
                }
                foreach (Label label in status.Controls.OfType<Label>())
                {
                    Status[label.Name] = label.Text;
                }
                FinalVisible = Find(status, "finalStatusLabel").Visible;
                Click(Find(status, "closeButton"));
                return true;
            });
            return this;
        }

        public static Func<Form, bool> Press<T>(String button) where T : Form
        {
            return form =>
            {
                if (!(form is T) || !form.Visible)
                {
                    return false;
                }
                Click(Find(form, button));
                return true;
            };
        }

        public static Control Find(Form form, String name)
        {
            return form.Controls.Find(name, true)[0];
        }

        // The click runs from the message queue, not inside the timer's tick, so that a message
        // box it opens is answered by the next ticks.
        static void Click(Control button)
        {
            button.BeginInvoke((MethodInvoker)((Button)button).PerformClick);
        }

        /// <summary>Runs Main with these arguments until it returns.</summary>
        public void Main(params String[] args)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                HashSet<Form> answered = new HashSet<Form>();
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Interval = 20;
                timer.Tick += (sender, e) =>
                {
                    Form[] forms = Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray();
                    Form box = forms.LastOrDefault(f => f.GetType().Name == "MessageBoxForm" && !answered.Contains(f));
                    if (box != null)
                    {
                        answered.Add(box);
                        String text = (String)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                        Messages.Add(box.Text + "|" + text);
                        Button[] buttons = box.Controls.OfType<Button>().ToArray();
                        String wanted = Answer(text);
                        Click(wanted == null ? buttons[0] : buttons.First(b => b.Text.Replace("&", "") == wanted));
                    }
                    else if (forms.Length > 0 && forms.All(f => f.GetType().Name != "MessageBoxForm") && Steps.Count > 0 && Steps.Peek()(forms.Last()))
                    {
                        Steps.Dequeue();
                    }
                };
                timer.Start();
                try
                {
                    typeof(LicenseForm).Assembly.EntryPoint.Invoke(null, new object[] { args });
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                timer.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "setup did not end; messages: " + String.Join(" / ", Messages));
            Assert.Null(error);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(Path.GetTempPath());
            // The association commands are not waited for, and may still be writing the log.
            SpinWait.SpinUntil(() =>
            {
                try
                {
                    Directory.Delete(Dir, true);
                    return true;
                }
                catch (IOException)
                {
                    return false;
                }
            }, 5000);
        }
    }
}
