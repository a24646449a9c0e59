using System;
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
    public virtual string ApplicationName => null;

    /// <summary>The configuration's own licence check, after the application's; false ends the start.</summary>
    public virtual bool OnValidateLicense() => true;

    /// <summary>The configuration's splash screen; null shows the application's.</summary>
    public virtual Window OnShowSplashScreen() => null;

    /// <summary>True to open the application without a start page.</summary>
    public virtual bool SkipStartPage => false;

    /// <summary>The configuration's start page; null shows the application's.</summary>
    public virtual FrameworkElement OnShowStartPage() => null;

    /// <summary>True to start with the ribbon collapsed.</summary>
    public virtual bool IsRibbonCollapsed => false;

    /// <summary>The commands of the quick access toolbar (ID, shown on the toolbar); null keeps the configured ones.</summary>
    protected internal virtual System.Collections.Generic.List<Tuple<string, bool>> OnCreateQuickAccessToolbar() => null;

    /// <summary>The quick access toolbar the configuration keeps ("id;id;..."), null when it keeps none.</summary>
    public virtual string QatCommandIDs => _qatCommandIDs;

    private string _qatCommandIDs;

    /// <summary>Keeps the quick access toolbar ("id;id;..."), its position and whether the ribbon is minimized.</summary>
    public virtual void WriteXML(string qatCommandIDs, int qatPosition, bool ribbonMinimized)
    {
      _qatCommandIDs = qatCommandIDs;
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
