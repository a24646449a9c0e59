using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data.UtilityNetwork
{
  /// <summary>
  ///   Asset type.
  /// </summary>
  public sealed class AssetType : CoreObjectsBase
  {
    #region Instance members

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly AssetGroup _assetGroup;

    /// <summary>
    /// This is set only in the constructor and is used to resolve the terminal configuration ID.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private UtilityNetworkDefinition Definition { get; set; }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly int _code;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly string _name;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly bool _isTerminalConfigurationSupported;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly int _terminalConfigurationID;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly bool _isLinearConnectivityPolicySupported;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly ConnectivityPolicy _connectivityPolicy;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly AssociationRoleType _associationRoleType;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly AssociationDeleteType _associationDeleteSemantics;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly double _containerViewScale;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly IReadOnlyList<string> _categories;

    #endregion

    #region Setup/Teardown

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    /// <exception cref="ArgumentNullException">Thrown if <paramref name="assetTypeHandle" />
    /// is <see cref="IntPtr.Zero" /></exception>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal AssetType(
      IntPtr assetTypeHandle,
      AssetGroup assetGroup,
      UtilityNetworkDefinition utilityNetworkDefinition)
    {
      // A zero handle is rejected before Attach. The group and the definition must both be
      // non-null.
      if (assetTypeHandle == IntPtr.Zero)
        throw new ArgumentNullException("assetTypeHandle");

      Attach(assetTypeHandle);

      GeodatabaseUtil.ThrowIfArgumentIsNull(assetGroup, "assetGroup");
      GeodatabaseUtil.ThrowIfArgumentIsNull(utilityNetworkDefinition, "utilityNetworkDefinition");

      _assetGroup = assetGroup;
      Definition = utilityNetworkDefinition;

      string[] assetTypeCategories = null;
      bool isContainerSplitPolicySet = false;

      // All scalar settings are read from the native object in one call and kept in readonly
      // fields. The getters never query the native object again.
      Interop.AssetType.AssetType_GetAssetTypeInfo(Handle,
        out _code,
        out _name,
        out _terminalConfigurationID,
        out _isLinearConnectivityPolicySupported,
        out _connectivityPolicy,
        out _associationRoleType,
        out _associationDeleteSemantics,
        out _containerViewScale,
        out assetTypeCategories,
        out isContainerSplitPolicySet);

      // Categories are never null: a null array becomes an empty list.
      _categories = (assetTypeCategories != null)
        ? Array.AsReadOnly(assetTypeCategories)
        : new List<string>(0).AsReadOnly();

      // Terminal support comes from the network source's supported properties, not from this asset
      // type. Every asset type whose group's source lists Terminals therefore reports support.
      _isTerminalConfigurationSupported = assetGroup.NetworkSource.SupportedProperties
        .Any(property => property == NetworkSourceSupportedProperty.Terminals);
      // When the native flag is set, splitting is disallowed. When it is unset, the policy maps to
      // SplitContent.
      _containerSplitPolicy = isContainerSplitPolicySet ? ContainerSplitPolicy.DoNotSplitContent : ContainerSplitPolicy.SplitContent;
      // A SimpleConnectivity role overrides the delete semantics read from the native call with
      // None.
      if (_associationRoleType == AssociationRoleType.SimpleConnectivity)
        _associationDeleteSemantics = AssociationDeleteType.None;
    }

    #endregion

    /// <summary>
    ///   Asset Group that this asset type belongs to.
    /// </summary>
    public AssetGroup AssetGroup
    {
      get { return _assetGroup; }
    }

    /// <summary>
    ///   Asset Type code.
    /// </summary>
    public int Code
    {
      get { return _code; }
    }

    /// <summary>
    ///   Asset Type name.
    /// </summary>
    public string Name
    {
      get { return _name; }
    }

    /// <summary>
    ///   The Association role type.
    /// </summary>
    public AssociationRoleType AssociationRoleType
    {
      get { return _associationRoleType; }
    }

    /// <summary>
    ///   The Container View Scale.
    /// </summary>
    public double ContainerViewScale
    {
      get { return _containerViewScale; }
    }

    /// <summary>
    ///   The Association DeleteType.
    /// </summary>
    public AssociationDeleteType AssociationDeletionSemantics
    {
      get { return _associationDeleteSemantics; }
    }

    /// <summary>
    ///   This method returns whether this instance of AssetType supports terminals. If this returns
    ///   false, calling GetTerminalConfiguration will throw an exception.
    /// </summary>
    public bool IsTerminalConfigurationSupported()
    {
      return _isTerminalConfigurationSupported;
    }

    /// <summary>
    ///   Returns the asset type's settings for terminals.
    /// </summary>
    /// <returns>
    ///   TerminalConfiguration for this instance of AssetType.
    /// </returns>
    public TerminalConfiguration GetTerminalConfiguration()
    {
      if (!_isTerminalConfigurationSupported)
      {
        throw new NotSupportedException("Terminal configuration is not supported for this instance of AssetType.");
      }

      // The ID is resolved through the network definition. An unknown ID throws here instead of
      // returning null.
      TerminalConfiguration terminalConfiguration = Definition.GetTerminalConfiguration(_terminalConfigurationID);

      if (terminalConfiguration == null)
        throw new InvalidOperationException(string.Format(
          "Could not find the TerminalConfiguration whose ID is {0}.", _terminalConfigurationID));

      return terminalConfiguration;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private TerminalConfiguration _terminalConfiguration;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal TerminalConfiguration GetTerminalConfigurationInternal()
    {
      // Only a successful lookup is cached. A throwing call leaves the field null, so the next
      // call tries again.
      if (_terminalConfiguration == null)
      {
        _terminalConfiguration = GetTerminalConfiguration();
      }

      return _terminalConfiguration;
    }

    /// <summary>
    ///   The Container Split Behavior
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private ContainerSplitPolicy _containerSplitPolicy;

    /// <summary>
    ///   This method returns whether this instance of AssetType supports linear connectivity policy.
    ///   If this returns
    ///   false, calling GetLinearConnectivityPolicy will throw an exception.
    /// </summary>
    public bool IsLinearConnectivityPolicySupported()
    {
      return _isLinearConnectivityPolicySupported;
    }

    /// <summary>
    ///   Returns the asset type's settings for linear connectivity policy.
    /// </summary>
    /// <returns>
    ///   Connectivity Policy for this instance of AssetType.
    /// </returns>
    public ConnectivityPolicy GetLinearConnectivityPolicy()
    {
      // The policy value is always read in the constructor, but it is handed out only when support
      // is flagged.
      if (!_isLinearConnectivityPolicySupported)
      {
        throw new NotSupportedException(
          "Linear connectivity policy is not supported for this instance of AssetType.");
      }

      return _connectivityPolicy;
    }

    /// <summary>
    ///   Returns whether this instance of the asset type supports container split policy.
    /// </summary>
    /// <returns>
    ///   Whether this instance of the asset type supports container split policy.
    /// </returns>
    public bool IsContainerSplitPolicySupported()
    {
      // Split policy needs both linear connectivity support and the Container role. Without both,
      // GetContainerSplitPolicy throws even though a value was computed.
      return IsLinearConnectivityPolicySupported()
             && AssociationRoleType == AssociationRoleType.Container;
    }

    /// <summary>
    ///   Returns the asset type's settings for container split policy.
    /// </summary>
    public ContainerSplitPolicy GetContainerSplitPolicy()
    {
      if (!IsContainerSplitPolicySupported())
      {
        throw new NotSupportedException("Container split policy is not supported for this instance of AssetType.");
      }

      return _containerSplitPolicy;
    }

    /// <summary>
    ///   Provides access to an instance of the Categories interface.
    /// </summary>
    public IReadOnlyList<string> CategoryList
    {
      get { return _categories; }
    }
  }
}
