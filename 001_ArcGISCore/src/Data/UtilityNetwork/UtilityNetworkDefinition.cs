using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using static ArcGIS.Core.Internal.Interop;

namespace ArcGIS.Core.Data.UtilityNetwork
{
  /// <summary>
  /// Represents the terminal configuration of a <see cref="UtilityNetworkDefinition"/>.
  /// </summary>
  public sealed class TerminalConfiguration
  {
    #region Members
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly int _ID;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly string _name;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Directionality _directionality;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private ConfigurationPath _defaultConfigurationPath;

    /// <summary>
    /// Starts as an empty list, so Terminals is never null even before SetTerminals runs.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private IReadOnlyList<Terminal> _listOfTerminals = new List<Terminal>().AsReadOnly();

    [EditorBrowsable(EditorBrowsableState.Never)]
    private IReadOnlyList<ConfigurationPath> _listOfConfigurationPaths = new List<ConfigurationPath>().AsReadOnly();
    #endregion

    #region Constructors
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal TerminalConfiguration(int ID, string name, Directionality directionality)
    {
      _ID = ID;
      _name = name;
      _directionality = directionality;
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets the unique id of this terminal configuration.
    /// </summary>
    public int ID => _ID;

    /// <summary>
    /// Gets the name of this terminal configuration.
    /// </summary>
    public string Name => _name;

    /// <summary>
    /// Gets the directionality of this terminal configuration.
    /// </summary>
    public Directionality Directionality => _directionality;

    /// <summary>
    /// Gets the terminals that belong to this terminal configuration.
    /// </summary>
    public IReadOnlyList<Terminal> Terminals => _listOfTerminals;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void SetTerminals(IReadOnlyList<Terminal> terminals)
    {
      // Passing null resets the list to empty, so the property never returns null.
      _listOfTerminals = terminals ?? new List<Terminal>().AsReadOnly();
    }

    /// <summary>
    /// Gets a list of configuration paths from the network definition.
    /// </summary>
    public IReadOnlyList<ConfigurationPath> ValidConfigurationPaths => _listOfConfigurationPaths;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void SetValidConfigurationPaths(IReadOnlyList<ConfigurationPath> configurationPaths)
    {
      // Passing null resets the list to empty instead of storing null.
      _listOfConfigurationPaths = configurationPaths ?? new List<ConfigurationPath>().AsReadOnly();
    }

    /// <summary>
    /// Gets the default configuration path for this terminal configuration.
    /// </summary>
    public ConfigurationPath DefaultConfigurationPath => _defaultConfigurationPath;

    /// <summary>
    /// Unlike the list setters, this stores null as given, so DefaultConfigurationPath may be null.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void SetDefaultConfigurationPath(ConfigurationPath defaultConfigurationPath)
    {
      _defaultConfigurationPath = defaultConfigurationPath;
    }
    #endregion
  }

  /// <summary>
  /// Represents a list of terminal paths.
  /// </summary>
  public sealed class ConfigurationPath
  {
    #region Members
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly string _name;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly string _description;

    /// <summary>
    /// Starts as an empty list, and a null from SetTerminalPaths also resets it to empty, so
    /// TerminalPaths is never null.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private IReadOnlyList<TerminalPath> _listOfTerminalPaths = new List<TerminalPath>().AsReadOnly();
    #endregion

    #region Constructors
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal ConfigurationPath(string name, string description)
    {
      _name = name;
      _description = description;
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets the configuration path name.
    /// </summary>
    public string Name => _name;

    /// <summary>
    /// Gets the configuration path description.
    /// </summary>
    public string Description => _description;

    /// <summary>
    /// Gets the list of terminal paths represented by this configuration path.
    /// </summary>
    public IReadOnlyList<TerminalPath> TerminalPaths => _listOfTerminalPaths;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal void SetTerminalPaths(IReadOnlyList<TerminalPath> terminalPaths)
    {
      _listOfTerminalPaths = terminalPaths ?? new List<TerminalPath>().AsReadOnly();
    }
    #endregion
  }

  /// <summary>
  /// Represents a path between two terminals.
  /// </summary>
  public sealed class TerminalPath
  {
    #region Members
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Terminal _fromTerminal;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Terminal _toTerminal;
    #endregion

    #region Constructors
    /// <summary>
    /// Neither terminal is checked for null, so either end can be null if the caller passes it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal TerminalPath(Terminal fromTerminal, Terminal toTerminal)
    {
      _fromTerminal = fromTerminal;
      _toTerminal = toTerminal;
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets the source terminal for this terminal path.
    /// </summary>
    public Terminal FromTerminal => _fromTerminal;

    /// <summary>
    /// Gets the target terminal for this terminal path.
    /// </summary>
    public Terminal ToTerminal => _toTerminal;
    #endregion
  }
}
