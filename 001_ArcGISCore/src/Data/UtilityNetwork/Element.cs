/*
 * Identifies one network feature or object by its network source, asset group, asset type, global
 * ID, object ID and optional terminal, plus edge positions. The constructors either derive the
 * source and group from an asset type, take them explicitly, or copy an ElementHelper. Each one
 * sets the asset type before the terminal, so terminal validation can see it. Equality matches
 * source ID, global ID, asset codes and terminal ID, and treats positions of -1 as unset.
 */
using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork
{
  public class Element : IEquatable<Element>
  {
    #region Member Variables

    [EditorBrowsable(EditorBrowsableState.Never)]
    private NetworkSource _networkSource;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private AssetGroup _assetGroup;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private AssetType _assetType;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private Guid _globalID = Guid.Empty;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private long _objectID = DEFAULT_OBJECT_ID;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private Terminal _terminal;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private double _percentAlongEdge;

    /// <summary>
    /// A value of -1 marks the position as unset; Equals ignores an unset position on either side.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private double _positionFrom = -1;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private double _positionTo = -1;

    #endregion Member Variables

    #region Constants

    [EditorBrowsable(EditorBrowsableState.Never)]
    private const long DEFAULT_OBJECT_ID = -1;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private const int DEFAULT_JUNCTION_TERMINAL_ID = 1;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private const int DEFAULT_EDGE_TERMINAL_ID = -1;

    #endregion Constants

    #region Constructor

    /// <summary>
    /// The network source and asset group are read from the asset type's own group, and the object
    /// ID starts at -1.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Element(AssetType assetType, Guid globalID, Terminal terminal)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(assetType, nameof (assetType));

      var networkSource = assetType.AssetGroup.NetworkSource;
      var assetGroup = assetType.AssetGroup;

      Initialize(networkSource, assetGroup, assetType, globalID, DEFAULT_OBJECT_ID, terminal);
    }

    /// <summary>
    /// Only networkSource is null-checked here; a null assetGroup or assetType is tolerated by
    /// Equals and GetHashCode.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Element(NetworkSource networkSource, AssetGroup assetGroup,
      AssetType assetType, Guid globalID, long objectID, Terminal terminal)
    {
      GeodatabaseUtil.ThrowIfArgumentIsNull(networkSource, nameof (networkSource));

      Initialize(networkSource, assetGroup, assetType, globalID, objectID, terminal);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private void Initialize(NetworkSource networkSource, AssetGroup assetGroup, AssetType assetType,
      Guid globalID, long objectID, Terminal terminal)
    {
      _networkSource = networkSource;
      _assetGroup = assetGroup;
      _assetType = assetType;
      _globalID = globalID;
      _objectID = objectID;
      // Assigned through the property after _assetType is set, so ThrowIfTerminalIsInvalid checks
      // the terminal against this element's asset type. Swapping these lines would validate
      // against an unset asset type.
      Terminal = terminal;
      _positionFrom = -1;
      _positionTo = -1;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Element(ElementHelper elementHelper)
    {
      _networkSource = elementHelper.NetworkSource;
      _assetGroup = elementHelper.AssetGroup;
      _assetType = elementHelper.AssetType;
      _globalID = elementHelper.GlobalID;
      _objectID = elementHelper.ObjectID;
      // The same ordering applies here: the asset type is copied before the terminal is validated,
      // and positions are then copied as given.
      Terminal = elementHelper.Terminal;
      _positionFrom = elementHelper.PositionFrom;
      _positionTo = elementHelper.PositionTo;
    }

    #endregion Constructor

    #region Public Methods

    public NetworkSource NetworkSource => _networkSource;

    public AssetGroup AssetGroup => _assetGroup;

    public AssetType AssetType => _assetType;

    public Guid GlobalID => _globalID;

    public long ObjectID => _objectID;

    public Terminal Terminal
    {
      get => _terminal;
      set
      {
        UtilityNetworkUtil.ThrowIfTerminalIsInvalid(value, _assetType);
        _terminal = value;
      }
    }

    /// <summary>
    /// A set terminal gives its own ID. Otherwise junction sources default to terminal 1 and other
    /// sources to -1, so two terminal-less junction elements compare equal.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal int TerminalID =>
      Terminal != null
        ? Terminal.ID
        : NetworkSource.Type == SourceType.Junction ? DEFAULT_JUNCTION_TERMINAL_ID : -1;

    public double PercentAlongEdge
    {
      get => _percentAlongEdge;
      set
      {
        // Both ends are inclusive here, so 0.0 and 1.0 are accepted, unlike the association
        // midspan check, while 1.5 throws.
        if (value < 0.0 || value > 1.0)
        {
          throw new ArgumentOutOfRangeException("value", "The value should be between 0.0 and 1.0.");
        }

        _percentAlongEdge = value;
      }
    }

    public double PositionFrom
    {
      get => _positionFrom;
      internal set => _positionFrom = value;
    }

    public double PositionTo
    {
      get => _positionTo;
      internal set => _positionTo = value;
    }

    #endregion Public Methods

    #region Object Overrides

    public bool Equals(Element other)
    {
      if (other == null)
      {
        return false;
      }

      if (NetworkSource.ID != other.NetworkSource.ID)
      {
        return false;
      }

      if (GlobalID != other.GlobalID)
      {
        return false;
      }

      // A missing asset group compares as code -1, so two elements without groups match each
      // other; asset types below follow the same rule.
      var assetGroupCode1 = AssetGroup != null ? AssetGroup.Code : -1;
      var assetGroupCode2 = other.AssetGroup != null ? other.AssetGroup.Code : -1;
      if (assetGroupCode1 != assetGroupCode2)
      {
        return false;
      }

      var assetTypeCode1 = AssetType != null ? AssetType.Code : -1;
      var assetTypeCode2 = other.AssetType != null ? other.AssetType.Code : -1;
      if (assetTypeCode1 != assetTypeCode2)
      {
        return false;
      }

      if (TerminalID != other.TerminalID)
      {
        return false;
      }

      // An unset position matches anything: 0.25 against -1 passes, and 0.25 against 0.5 fails.
      // The return line applies the same rule to PositionTo.
      if (PositionFrom != -1 && other.PositionFrom != -1 && PositionFrom != other.PositionFrom)
      {
        return false;
      }

      return PositionTo == -1 || other.PositionTo == -1 || PositionTo == other.PositionTo;
    }

    public override bool Equals(object obj) => Equals(obj as Element);

    /// <summary>
    /// Leaves out the terminal and the positions, so elements matched through an unset position
    /// still hash alike. A missing group or type adds a fixed 17.
    /// </summary>
    public override int GetHashCode()
    {
      var hashCode1 = AssetGroup != null ? AssetGroup.GetHashCode() * 17 : 17;
      var hashCode2 = AssetType != null ? AssetType.GetHashCode() * 17 : 17;
      return
        _networkSource.GetHashCode() * 17 +
        GlobalID.GetHashCode() * 17 +
        hashCode1 + hashCode2;
    }

    /// <summary>
    /// If either side is null, object.Equals gives true only when both are null and false when just
    /// one is.
    /// </summary>
    public static bool operator ==(Element thisElement, Element otherElement)
    {
      if (thisElement is null || otherElement is null)
      {
        return Equals(thisElement, otherElement);
      }

      return thisElement.Equals(otherElement);
    }

    public static bool operator !=(Element thisElement, Element otherElement)
    {
      if (thisElement is null || otherElement is null)
      {
        return !Equals(thisElement, otherElement);
      }

      return !thisElement.Equals(otherElement);
    }

    #endregion
  }
}
