namespace ArcGIS.Desktop.Framework
{
  /// <summary>Where an add-in, configuration or extension that the application loads was found.</summary>
  public enum AddInLocation
  {
    /// <summary>The install folder: the extensions that ship with the application.</summary>
    Local,
    /// <summary>A configuration that the desktop (the install or its administrator) names.</summary>
    Desktop,
    /// <summary>The user's Documents add-in folder.</summary>
    Documents,
    /// <summary>A folder that the administrator or the user registered.</summary>
    User,
  }

  /// <summary>
  /// The security level of add-ins and configurations, set by the administrator, the user or a
  /// configuration (the higher applies).
  /// </summary>
  public enum SecurityLevel
  {
    /// <summary>Only content loads: no configuration is started.</summary>
    Content = 2,
    /// <summary>Only the administrator's and the configuration's add-ins load.</summary>
    HighSecure = 3,
    /// <summary>No add-in loads.</summary>
    Disable = 4,
    /// <summary>As HighSecure; user add-ins stay out.</summary>
    Guarded = 5,
  }

  /// <summary>
  /// One configuration file the start hands to the framework: an extension's DAML, an add-in
  /// (.esriAddInX) or a configuration (.proConfigX). The framework reads them in list order.
  /// </summary>
  public class AddInEntry
  {
    /// <summary>An extension's DAML in the install folder.</summary>
    public AddInEntry(string path) : this(path, AddInLocation.Local)
    {
    }

    public AddInEntry(string path, AddInLocation location)
    {
      Path = path;
      Location = location;
    }

    /// <summary>An add-in found in a folder; isFromConfig when a configuration's folder named it.</summary>
    public AddInEntry(string path, AddInLocation location, bool isFromConfig) : this(path, location)
    {
      IsFromConfig = isFromConfig;
    }

    public string Path { get; }

    public AddInLocation Location { get; }

    /// <summary>True for an add-in of a folder that a configuration registered.</summary>
    public bool IsFromConfig { get; }

    /// <summary>True for the configuration (.proConfigX) that the application runs as.</summary>
    public bool IsConfiguration { get; set; }
  }
}
