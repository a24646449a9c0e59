/*
 * Wraps a native asset group handle and exposes its code, name, network source and asset types.
 * The constructor attaches the handle and reads the code and name once. GetAssetTypes wraps each
 * native asset-type handle in a new AssetType tied to this group and the utility network
 * definition. GetAssetTypesInternal caches one such list, and the name and code lookups build
 * their dictionaries from that cached list the first time they are used. Dispose releases only the
 * cached list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data.UtilityNetwork
{
  /// <summary>
  ///   Asset group.
  /// </summary>
  public sealed class AssetGroup : CoreObjectsBase
  {
    /// <summary>
    /// Guards Dispose so the cached asset types are released at most once, even if Dispose is
    /// called again.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool _disposed;

    #region Instance members

    [EditorBrowsable(EditorBrowsableState.Never)]
    private NetworkSource _networkSource;

    /// <summary>
    /// Passed unchanged to every AssetType built here. The AssetType constructor rejects a null
    /// definition, so a null stored here only fails once asset types are requested.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private UtilityNetworkDefinition _utilityNetworkDefinition;

    #endregion

    #region Setup/Teardown

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }

    /// <summary>
    ///   Constructor.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal AssetGroup()
    {
    }

    /// <exception cref="ArgumentNullException">Thrown if <paramref name="assetGroupHandle" />
    /// is <see cref="IntPtr.Zero" /></exception>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal AssetGroup(
      IntPtr assetGroupHandle,
      NetworkSource networkSource,
      UtilityNetworkDefinition utilityNetworkDefinition)
    {
      // Checked before Attach so a zero handle is rejected without attaching anything.
      if (assetGroupHandle == IntPtr.Zero)
        throw new ArgumentNullException("assetGroupHandle");

      // Must come before the interop call below, which reads the attached handle through Handle.
      Attach(assetGroupHandle);

      GeodatabaseUtil.ThrowIfArgumentIsNull(networkSource, "networkSource");

      _networkSource = networkSource;
      _utilityNetworkDefinition = utilityNetworkDefinition;

      // Code and name are fetched once and kept in fields, so the Code and Name getters never call
      // native code.
      Interop.AssetGroup.AssetGroup_GetAssetGroupInfo(Handle, out _code, out _name);
    }

    #endregion

    /// <summary>
    ///   Asset group code.
    /// </summary>
    public int Code
    {
      get { return _code; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private int _code;

    /// <summary>
    ///   Asset group name.
    /// </summary>
    public string Name
    {
      get { return _name; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private string _name;

    /// <summary>
    ///   Provides the network source to which this asset group belongs.
    /// </summary>
    public NetworkSource NetworkSource
    {
      get { return _networkSource; }
    }

    /// <summary>
    ///   Gets all asset types contained in this asset group.
    /// </summary>
    /// <returns>Returns a list of all <see cref="AssetType" />s contained in this asset group.</returns>
    public IReadOnlyList<AssetType> GetAssetTypes()
    {
      ValidateCall();

      try
      {
        IntPtr[] assetTypeHandles = Interop.AssetGroup.AssetGroup_GetAssetTypes(Handle);

        // A null array from native code is treated as a group with no asset types and yields an
        // empty list rather than null.
        if (assetTypeHandles == null)
          return new List<AssetType>(0).AsReadOnly();

        var assetTypes = new List<AssetType>(assetTypeHandles.Length);

        for (int i = 0; i < assetTypeHandles.Length; i++)
        {
          try
          {
            assetTypes.Add(new AssetType(assetTypeHandles[i], this, _utilityNetworkDefinition));
          }
          catch (Exception)
          {
            // We failed to wrap one. We have to decrement the extra reference on every handle
            // that comes after this one.
            for (int j = i + 1; j < assetTypeHandles.Length; j++)
            {
              Interop.DecrementReference(assetTypeHandles[j]);
            }

            throw;
          }
        }

        return assetTypes.AsReadOnly();
      }
      catch (COMException exception)
      {
        // Translates COM failures raised anywhere in the call, including inside an AssetType
        // constructor, into geodatabase exceptions.
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Filled by GetAssetTypesInternal and shared by both lookup tables, so every internal lookup
    /// returns the same AssetType instances, which Dispose later releases.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private IReadOnlyList<AssetType> _assetTypes;

    /// <summary>
    ///   Internally used method. Builds the list of asset types once and caches it.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal IReadOnlyList<AssetType> GetAssetTypesInternal()
    {
      if (_assetTypes == null)
      {
        // The public GetAssetTypes builds fresh wrappers on every call. Only this internal path
        // caches, so callers who own the public lists are unaffected by Dispose.
        _assetTypes = GetAssetTypes();
      }

      return _assetTypes;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    private IDictionary<string, AssetType> _nameToAssetTypeLookupTable;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private IDictionary<int, AssetType> _codeToAssetTypeLookupTable;

    /// <summary>
    ///   Gets an asset type corresponding to the supplied name.
    /// </summary>
    /// <param name="assetTypeName">The name of the asset type to return.</param>
    /// <returns>Returns the asset type corresponding to the supplied asset type name.</returns>
    public AssetType GetAssetType(string assetTypeName)
    {
      ValidateCall();

      // Surrounding whitespace is ignored: "  Pole " is searched as "Pole", while a
      // whitespace-only name such as "   " trims to empty and is rejected below.
      string trimmedAssetTypeName = (assetTypeName != null) ? assetTypeName.Trim() : string.Empty;

      if (trimmedAssetTypeName.Length <= 0)
      {
        throw new ArgumentException("The 'assetTypeName' argument cannot be null or an empty string.");
      }

      AssetType assetType = GetAssetTypeInternal(trimmedAssetTypeName);

      if (assetType == null)
      {
        throw new ArgumentException(
          string.Format("Could not find the asset type corresponding to '{0}'.", trimmedAssetTypeName));
      }

      return assetType;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal AssetType GetAssetTypeInternal(string assetTypeName)
    {
      if (string.IsNullOrEmpty(assetTypeName))
      {
        return null;
      }

      if (_nameToAssetTypeLookupTable == null)
      {
        IReadOnlyList<AssetType> assetTypes = GetAssetTypesInternal();

        // Case-insensitive keys let "pole" find an asset type named "Pole".
        _nameToAssetTypeLookupTable = new Dictionary<string, AssetType>(
          assetTypes.Count,
          StringComparer.OrdinalIgnoreCase);

        foreach (AssetType at in assetTypes)
        {
          // If two asset types share a name, differing only in case or not at all, the first in
          // native order wins and later ones cannot be reached by name.
          if (!_nameToAssetTypeLookupTable.ContainsKey(at.Name))
          {
            _nameToAssetTypeLookupTable.Add(at.Name, at);
          }
        }
      }

      // The name is matched as given, without trimming. Only the public GetAssetType trims first.
      if (_nameToAssetTypeLookupTable.ContainsKey(assetTypeName))
      {
        return _nameToAssetTypeLookupTable[assetTypeName];
      }

      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal AssetType GetAssetTypeInternal(int assetTypeCode)
    {
      if (_codeToAssetTypeLookupTable == null)
      {
        _codeToAssetTypeLookupTable = new Dictionary<int, AssetType>();

        foreach (AssetType at in GetAssetTypesInternal())
        {
          // As with names, the first asset type seen for a duplicate code is the one returned.
          if (!_codeToAssetTypeLookupTable.ContainsKey(at.Code))
          {
            _codeToAssetTypeLookupTable.Add(at.Code, at);
          }
        }
      }

      if (_codeToAssetTypeLookupTable.ContainsKey(assetTypeCode))
      {
        return _codeToAssetTypeLookupTable[assetTypeCode];
      }

      return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal AssetGroup Clone()
    {
      AssetGroup result = Interop.CreateWrapperOnHandle<AssetGroup>(Handle, true);

      // Copies the already-read values so the clone needs no native call for them. Caches and
      // lookup tables are not copied, so the clone rebuilds them on first use.
      result._networkSource = _networkSource;
      result._utilityNetworkDefinition = _utilityNetworkDefinition;
      result._code = _code;
      result._name = _name;

      return result;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void Dispose(bool disposing)
    {
      if (_disposed)
      {
        return;
      }

      if (disposing)
      {
        // Releases only the cached list. The lookup dictionaries point to these same instances and
        // are not disposed separately.
        Interop.Dispose(_assetTypes);
      }

      // Set before base.Dispose so a re-entrant call returns early.
      _disposed = true;

      base.Dispose(disposing);
    }
  }
}
