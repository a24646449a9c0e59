using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;
using System.Reflection;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Windows;
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Linq;
using ArcGIS.Pro.Help;

namespace ArcGIS.Pro.Help
{
    public partial class App : Application
    {
        /// <summary>
        /// Held in a static field so the named mutex stays open for the whole process lifetime.
        /// </summary>
        static System.Threading.Mutex _mutex;

        /// <summary>
        /// Native entry point; AfCore.dll must be loadable when startup runs, or the call throws.
        /// </summary>
        [DllImport("AfCore.dll", EntryPoint = "ConfigureCrashDumpHandler")]
        static extern void ConfigureCrashDumpHandler(bool showUI);

        internal static App Local { get; set; }
        internal string ProductID = "ElraVo";
        internal string DisplayName = "ArcGIS Pro";
        internal string ApplicationLangID_Key = "ELRAVO_UILANGID";
        internal string OnlineHelpLangID_Key = "ELRAVO_ONLINEHELPLANGID";
        internal string OfflineHelpLandID_Key = "ELRAVO_OFFLINEHELPLANGID";
        internal string OfflineHelpName = "ArcGIS Pro Help";
        internal bool IsPro = true;

        void Application_Startup(object sender, StartupEventArgs e)
        {
            // Setup crash dump support
            ConfigureCrashDumpHandler(true);

        }
        /// <summary>
        /// Local is set first so OnStartup can read the values ParseInstallationFile fills in.
        /// </summary>
        public App()
        {
            Local = this;
            ParseInstallationFile();

            UserExperienceImprovementLog.SendReport();
            UserExperienceImprovementLog.BeginLogging("");

        }
        internal string HelpPath { get; set; }
        internal string HelpVersion { get; set; }
        /// <summary>
        /// Any missing file, element or load error leaves the defaults in place, and values read
        /// before a failure are kept.
        /// </summary>
        private void ParseInstallationFile()
        {
            try
            {

                string folder = Assembly.GetEntryAssembly().Location;
                folder = Path.GetDirectoryName(folder);
                string path = Path.Combine(folder, "ArcGIS.Installation.xml");
                if (File.Exists(path))
                {
                    XElement root = XDocument.Load(path).Root;
                    XAttribute att = root.Attribute("Product");
                    if (att != null)
                    {
                        ProductID = att.Value;
                    }
                    // The comparison is case-sensitive, so a Product of "elravo" also clears
                    // IsPro.
                    if (ProductID != "ElraVo")
                    {
                        IsPro = false;
                    }
                    XElement elem = root.Element("DisplayName");
                    if (elem != null)
                    {
                        DisplayName = elem.Value;
                    }
                    elem = root.Element("ApplicationLangIdKey");
                    if (elem != null)
                    {
                        ApplicationLangID_Key = elem.Value;
                    }
                    XElement help = root.Element("HelpConfig");
                    if (help != null)
                    {
                        elem = help.Element("OnlineHelpLangIdKey");
                        if (elem != null)
                        {
                            OnlineHelpLangID_Key = elem.Value;
                        }
                        elem = help.Element("OfflineHelpLangIdKey");
                        if (elem != null)
                        {
                            OfflineHelpLandID_Key = elem.Value;
                        }
                        elem = help.Element("OfflineHelpKey");
                        if (elem != null)
                        {
                            OfflineHelpName = elem.Value;
                        }
                    }
                }
            }
            catch
            {
                // ignore
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // A /config: value overrides the product id, giving that configuration its own single
            // instance.
            string productID = Local.ProductID;
            string config = ParseCommandArgs();
            if (!string.IsNullOrEmpty(config))
            {
                productID = config;
            }

            // use the mutex to provide a unique system name based on the product id
            string mutant = productID;


            //Parse command line args. Check to see if recieved arguments, publish the arguments,
            //and close the current app instance.

            //Create the unique identifying guid from the id string
            byte[] bytes = new System.Text.UTF8Encoding().GetBytes(mutant.ToUpper());
            // MD5 yields exactly 16 bytes, which is the length the Guid constructor requires.
            byte[] hash = ((System.Security.Cryptography.HashAlgorithm)System.Security.
                Cryptography.CryptoConfig.CreateFromName("MD5")).ComputeHash(bytes);
            Guid guid = new Guid(hash);

            //Check to see if Arc Application is already running. Send the arguments to that application
            //if it is. Otherwise create listeners to anticipate arguments from a second instance of the
            //application.
            bool isNewOwner;
            _mutex = new System.Threading.Mutex(true, mutant, out isNewOwner);

            //Check mutex to see if this is the first instance of app. If not, send the arguments to the running instance.

            if (!isNewOwner)
            {
                // The whole command line is sent, including the executable path, which the
                // receiver strips off.
                string[] args = System.Environment.GetCommandLineArgs();
                string arg = String.Join(" ", args);
                ArcGIS.Desktop.Framework.Utilities.Broadcast.Publish(guid, 101, arg);

                Current.Shutdown();
                return;
            }
            //Create a broadcaster listener awaiting arguments from a second instance of the app.

            ArcGIS.Desktop.Framework.Utilities.Broadcast.Subscribe(
                guid, //Guid string
                (msgID, message) => //Delegate action (i.e. message)
                {
                    // The executable path may contain spaces, so everything before the first
                    // case-insensitive "ARCGISHELP" is dropped before splitting.
                    int loc = message.ToUpper().IndexOf("ARCGISHELP");
                    if (loc != -1)
                    {
                        message = message.Substring(loc);
                    }
                    string[] args = message.Split(' ');
                    OnArgumentsReceived(args);
                });

            // Theme changes are batched; the finally block ensures EndUpdate runs even if setting
            // the theme throws.
            QuaneniaSoftware.Windows.Themes.ThemeManager.BeginUpdate();
            try
            {
                QuaneniaSoftware.Windows.Themes.ThemeManager.AreNativeThemesEnabled = true;
                QuaneniaSoftware.Windows.Themes.ThemeManager.CurrentTheme = "MetroLight";
            }
            catch
            {
            }
            finally
            {
                QuaneniaSoftware.Windows.Themes.ThemeManager.EndUpdate();
            }
            base.OnStartup(e);
            UserExperienceImprovementLog.Log(UserExperienceEventType.AppStartup);
        }

        /// <summary>
        /// Topic requests are posted to the dispatcher so the window calls run on the UI thread.
        /// Three tokens use the third as the topic, two use the second, one opens help, and any
        /// other count is ignored.
        /// </summary>
        private void OnArgumentsReceived(string[] args)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (args.Length == 3)
                {
                    ArcGIS.Pro.Help.MainWindow.ShowHelpTopic(args[2]);
                }
                else if (args.Length == 2)
                {
                    ArcGIS.Pro.Help.MainWindow.ShowHelpTopic(args[1]);
                }
                else if (args.Length == 1)
                {
                    ArcGIS.Pro.Help.MainWindow.ShowHelp();
                }
            }));
        }
        protected override void OnExit(ExitEventArgs e)
        {
            // Shutdown is logged before logging ends, so the event is still recorded.
            base.OnExit(e);
            UserExperienceImprovementLog.Log(UserExperienceEventType.AppShutdown);
            UserExperienceImprovementLog.EndLogging();
        }

        internal static string ErrorMessage { get; set; }
        /// <summary>
        /// Returns the lowercased text after the first /config: argument, for example
        /// "/config:MyCfg" gives "mycfg". It returns empty when there is no such argument or when
        /// the product type is not ElraVo.
        /// </summary>
        private static string ParseCommandArgs()
        {
            string config = string.Empty;
            string[] args = System.Environment.GetCommandLineArgs();
            if (args == null)
            {
                return string.Empty;
            }
            if (ArcGIS.Desktop.Internal.Framework.FrameworkApplication.IsRunningAsProProductType(ProProductType.ElraVo))
            {
                foreach (string arg in args)
                {
                    if (arg.StartsWith("/config:", StringComparison.OrdinalIgnoreCase))
                    {
                        config = arg.ToLower().Replace("/config:", "");
                        break;
                    }
                }
            }
            return config;
        }
    }
    public class TestCmd : System.Windows.Input.ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
        }
    }
}
