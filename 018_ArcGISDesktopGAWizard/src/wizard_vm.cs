using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using WizardAPI;

namespace ArcGIS.Desktop.GAWizard
{
    /// <summary>
    /// View model of the wizard over the engine's IGAWizard: it opens the engine's wizard (a new
    /// one, or the one of a layer), shows the page whose id the engine names on Next and Back,
    /// follows the engine's button status and hands the engine's command results to the page.
    /// Commands to the engine are XML: &lt;command name="" cookie=""&gt;nodes&lt;/command&gt;; a result
    /// comes back with the cookie it was sent with.
    /// </summary>
    internal sealed class wizard_vm : ViewModelBase, IGAWizardSync, IDisposable
    {
        IGAWizard _wizard;
        readonly bool _onlyCV;
        WPageBase _page;
        btn_status _status = btn_status.none;
        string _title1;
        bool _disposed;

        /// <summary>Raised when the wizard asks its window to close (finish or cancel).</summary>
        internal event EventHandler RequestClose;

        #region commands to the engine

        /// <summary>
        /// The command XML: the name, the cookie its result comes back with (args, none when null)
        /// and the nodes as its content (elements, attributes, or values as text).
        /// </summary>
        public static string make_command(string name, string args = null, params object[] nodes)
        {
            var cmd = new XElement("command", new XAttribute("name", name));
            if (args != null)
                cmd.SetAttributeValue("cookie", args);
            if (nodes != null)
                foreach (var n in nodes)
                {
                    if (n == null)
                        continue;
                    if (n is XObject || n is string)
                        cmd.Add(n);
                    else if (n is bool b)
                        cmd.Add(new XElement("value", b ? "true" : "false"));
                    else
                        cmd.Add(new XElement("value", n));
                }
            return cmd.ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>Reads a command result: returns its cookie and gives its root element.</summary>
        public static string parse_command(string xml, out XElement e)
        {
            e = null;
            if (string.IsNullOrEmpty(xml))
                return string.Empty;
            e = XElement.Parse(xml);
            return (string)e.Attribute("cookie") ?? string.Empty;
        }

        static readonly HashSet<string> _loaded_rd = new HashSet<string>();

        /// <summary>
        /// Merges a page's resource dictionary (a component uri: "Assembly;component/Path.xaml")
        /// into the application's resources, once.
        /// </summary>
        public static void load_rd(string component_uri)
        {
            var app = Application.Current;
            if (app == null)
                return;
            lock (_loaded_rd)
            {
                if (!_loaded_rd.Add(component_uri))
                    return;
            }
            app.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/" + component_uri, UriKind.Relative) });
        }

        #endregion

        #region pages

        static readonly Lazy<Dictionary<string, Type>> _page_types = new Lazy<Dictionary<string, Type>>(() =>
        {
            var map = new Dictionary<string, Type>();
            foreach (var t in typeof(wizard_vm).Assembly.GetTypes())
            {
                if (t.IsAbstract || !typeof(WPageBase).IsAssignableFrom(t) || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                    continue;
                var f = t.GetField("sID", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (f != null)
                    map[(string)f.GetValue(null)] = t;
                else if (t.GetField("sID", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.FlattenHierarchy) == null)
                {
                    // A page without an sID is known by the ID of an instance.
                    using (var p = (WPageBase)Activator.CreateInstance(t, true))
                        map[p.ID] = t;
                }
            }
            return map;
        });

        /// <summary>A new page of the id; null when no page has it.</summary>
        internal static WPageBase create_page(string id)
        {
            Type t;
            if (string.IsNullOrEmpty(id) || !_page_types.Value.TryGetValue(id, out t))
                return null;
            return (WPageBase)Activator.CreateInstance(t, true);
        }

        void show_page(string id)
        {
            var next = create_page(id);
            if (next == null)
                return;
            var old = _page;
            _page = next;
            old?.Dispose();
            _page.Activate(_wizard);
            NotifyPropertyChanged("Page");
            NotifyPropertyChanged("Title");
        }

        public WPageBase Page => _page;

        #endregion

        /// <summary>
        /// Opens the engine's wizard: of the layer at uri (only its cross-validation when onlyCV),
        /// or a new one when uri is empty.
        /// </summary>
        public wizard_vm(string uri, bool onlyCV)
        {
            _onlyCV = onlyCV;
            var service = ServiceMethods.CreateObject<IGAWizardService>();
            _wizard = string.IsNullOrEmpty(uri)
                ? service.New(ServiceMethods.repID, string.Empty, this)
                : service.Open(ServiceMethods.repID, uri, this, onlyCV);
            _title1 = _wizard?.name();
            NextCommand = new RelayCommand(() => show_page(_wizard?.Next()), () => (_status & btn_status.enable_next) != 0);
            BackCommand = new RelayCommand(() => show_page(_wizard?.Back()), () => (_status & btn_status.enable_back) != 0);
            FinishCommand = new RelayCommand(doFinish, () => (_status & btn_status.enable_finish) != 0);
            CancelCommand = new RelayCommand(doCancel, () => true);
            show_page(_wizard?.Next());
        }

        public IGAWizard wizard => _wizard;
        public bool onlyCV => _onlyCV;

        /// <summary>The window's title (the engine's wizard name until set).</summary>
        public string Title1
        {
            get { return _title1; }
            set { SetProperty(ref _title1, value, () => Title1); }
        }

        public string Title => _page?.Title;

        /// <summary>True once the wizard finished with its result.</summary>
        public bool is_done { get; private set; }

        /// <summary>True while the engine reports work in progress.</summary>
        public bool InProgress => (_status & btn_status.progress) != 0;

        public ICommand NextCommand { get; }
        public ICommand BackCommand { get; }
        public ICommand FinishCommand { get; }
        public ICommand CancelCommand { get; }

        void doFinish()
        {
            _wizard?.Command(make_command("finish"));
            is_done = true;
            RequestClose?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Closes the wizard without its result.</summary>
        public void doCancel()
        {
            is_done = false;
            RequestClose?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Shows the help of the current page; false when it has none.</summary>
        public bool doF1()
        {
            string helpid = _page == null ? null : ga_res.items[_page.ID]?.helpid;
            if (string.IsNullOrEmpty(helpid))
                return false;
            FrameworkApplication.ShowHelpTopic(helpid);
            return true;
        }

        #region IGAWizardSync

        void IGAProgressSync.OnProgressMessage(string txt) { }
        void IGAProgressSync.OnProgressPos(int pos) { }
        int IGAProgressSync.IsCanceled() { return 0; }
        void IGAWizardSync.OnProgressMessage(string txt) { }
        void IGAWizardSync.OnProgressPos(int pos) { }
        int IGAWizardSync.IsCanceled() { return 0; }

        void IGAWizardSync.OnStatus(int kind)
        {
            _status = (btn_status)kind;
            NotifyPropertyChanged("InProgress");
            CommandManager.InvalidateRequerySuggested();
        }

        void IGAWizardSync.OnCommandComplete(string xml)
        {
            XElement e;
            string id = parse_command(xml, out e);
            _page?.HandleCommandComplete(id, e);
        }

        void IGAWizardSync.OnBitmapStream(IStream p, string meta) { }

        #endregion

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            _page?.Dispose();
            _page = null;
            _wizard = null;
        }
    }
}
