using System;
using System.IO;
using System.Windows;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>Lets the application add configuration (DAML) of its own while the framework reads its configuration.</summary>
  public interface IConfigureCustomizations
  {
    /// <summary>Reads DAML given as text.</summary>
    void Process(string daml);

    /// <summary>Reads a DAML file.</summary>
    void ProcessFile(string path);
  }

  /// <summary>
  /// The class of a configuration (.proConfigX) that changes how the application starts: its own
  /// DAML, name, licence check, splash screen and start page. The configuration's DAML names it;
  /// the start creates it.
  /// </summary>
  public abstract class ConfigurationManager
  {
    /// <summary>DAML that the configuration adds; null for none.</summary>
    public virtual string OnCreateDaml() => null;

    /// <summary>The application's name while the configuration runs; null keeps it.</summary>
    protected internal virtual string ApplicationName => null;

    /// <summary>The configuration's own licence check, after the application's; false ends the start.</summary>
    public virtual bool OnValidateLicense() => true;

    /// <summary>The configuration's splash screen; null shows the application's.</summary>
    protected internal virtual Window OnShowSplashScreen() => null;

    /// <summary>True to open the application without a start page.</summary>
    public virtual bool SkipStartPage => false;

    /// <summary>The configuration's start page; null shows the application's.</summary>
    protected internal virtual FrameworkElement OnShowStartPage() => null;

    /// <summary>The configuration's page on the backstage's about tab; null shows the application's.</summary>
    protected internal virtual FrameworkElement OnShowAboutPage() => null;

    /// <summary>Called once the configurations are read, before the main window shows; cancelling it ends the start.</summary>
    protected internal virtual void OnApplicationInitializing(System.ComponentModel.CancelEventArgs cancelEventArgs) { }

    /// <summary>Called when the application is ready (its modules loaded, its start page shown).</summary>
    protected internal virtual void OnApplicationReady() { }

    /// <summary>True to start with the ribbon collapsed.</summary>
    public virtual bool IsRibbonCollapsed => false;

    /// <summary>The commands of the quick access toolbar (ID, shown on the toolbar); null keeps the configured ones.</summary>
    protected internal virtual System.Collections.Generic.List<Tuple<string, bool>> OnCreateQuickAccessToolbar() => null;

    /// <summary>
    /// Lets the configuration change the application's configuration database (the core DAML) as
    /// the framework reads it, before its records are taken.
    /// </summary>
    protected internal virtual void OnUpdateDatabase(XDocument database) { }

    /// <summary>The quick access toolbar the configuration keeps ("id;id;..."), null when it keeps none.</summary>
    public virtual string QatCommandIDs => _qatCommandIDs;

    /// <summary>The position of the quick access toolbar the configuration keeps (0: below the ribbon).</summary>
    public int QatPosition => _qatPosition;

    private string _qatCommandIDs;
    private int _qatPosition;
    private bool _ribbonMinimized;

    /// <summary>The user's file of the configuration's settings.</summary>
    private string SettingsPath =>
      Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), GetType().Assembly.GetName().Name, GetType().Name + ".Settings.xml");

    /// <summary>Reads the settings the configuration kept (quick access toolbar and ribbon); throws when there is no settings file.</summary>
    public void ReadSettings()
    {
      XElement qat = XDocument.Load(SettingsPath).Root?.Element("QuickAccessToolbar");
      if (qat == null)
        return;
      _qatCommandIDs = qat.Value;
      _qatPosition = (int?)qat.Attribute("position") ?? 0;
      _ribbonMinimized = (bool?)qat.Attribute("ribbonMinimized") ?? false;
    }

    /// <summary>
    /// Keeps the quick access toolbar ("id;id;..."), its position and whether the ribbon is
    /// minimized (null keeps the one read); doRewrite false keeps them for this session only,
    /// without writing the settings file.
    /// </summary>
    public virtual void WriteXML(string qatCommandIDs, int qatPosition, bool? ribbonMinimized = null, bool doRewrite = true)
    {
      _qatCommandIDs = qatCommandIDs;
      _qatPosition = qatPosition;
      _ribbonMinimized = ribbonMinimized ?? _ribbonMinimized;
      if (!doRewrite)
        return;
      Directory.CreateDirectory(Path.GetDirectoryName(SettingsPath));
      new XDocument(new XElement("Settings",
        new XElement("QuickAccessToolbar",
          new XAttribute("position", _qatPosition),
          new XAttribute("ribbonMinimized", _ribbonMinimized),
          _qatCommandIDs ?? string.Empty))).Save(SettingsPath);
    }
  }

  /// <summary>Hands DAML to the framework's configuration registry, for classes of the assembly at containerPath.</summary>
  internal sealed class ConfigureCustomizations : IConfigureCustomizations
  {
    private readonly Action<XDocument> _add;

    internal ConfigureCustomizations(Action<XDocument> add)
    {
      _add = add;
    }

    public void Process(string daml)
    {
      if (!string.IsNullOrEmpty(daml))
        _add(XDocument.Parse(daml));
    }

    public void ProcessFile(string path)
    {
      if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path))
        _add(XDocument.Load(path));
    }
  }
}
