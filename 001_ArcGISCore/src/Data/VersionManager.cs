using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// Provides access to data versioning.
  /// This class facilitates the access to versions and historic versions available in the current workspace, as well as 
  /// allows to create new versions, historic versions and get version information.
  /// </summary>
  public sealed class VersionManager : CoreObjectsBase
  {
    #region Protected methods
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override Guid GetCLSID()
    {
      return Guid.Empty;
    }
    #endregion

    #region Constructors
    /// <param name="versionedWorkspaceHandle">An IWorkspaceHandle handle.</param>
    /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="versionedWorkspaceHandle"/>
    /// is <see cref="IntPtr.Zero"/></exception>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal VersionManager(IntPtr versionedWorkspaceHandle)
    {
      // A zero handle is rejected before Attach, so every instance wraps a native workspace
      // handle.
      if (versionedWorkspaceHandle == IntPtr.Zero)
        throw new ArgumentNullException("versionedWorkspaceHandle");

      Attach(versionedWorkspaceHandle);
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// Gets the type of version associated with the versioned data in the current geodatabase workspace.
    /// </summary>
    /// <returns>The current version's VersionBaseType.</returns>
    public VersionBaseType GetCurrentVersionBaseType()
    {
      ValidateCall();

      VersionBaseType versionBaseType = Interop.VersionManager.VersionManager_GetVersionBaseType(Handle);

      // The test relies on the enum order: any native value outside Version through
      // HistoricalVersion is reported as a version exception rather than returned as an undefined enum
      // value.
      if (versionBaseType < VersionBaseType.Version || versionBaseType > VersionBaseType.HistoricalVersion)
        throw new Exceptions.GeodatabaseVersionException("The current VersionBase is invalid.");

      return versionBaseType;
    }

    /// <summary>
    /// Gets the type of version associated with the versioned data in the current geodatabase workspace.
    /// </summary>
    /// <returns>The current VersionType.</returns>
    public VersionType GetVersioningType()
    {
      ValidateCall();

      try
      {
        // A feature service workspace is reported as Branch without asking about the branching
        // model. Any other workspace is Branch only if it supports that model, and Traditional
        // otherwise.
        if (Internal.Data.SharedInternalGeodatabaseUtil.IsFeatureServiceDBWorkspace(Handle))
          return VersionType.Branch;

        if (Internal.Data.SharedInternalGeodatabaseUtil.IsBranchVersioningModelSupported(Handle))
          return VersionType.Branch;

        return VersionType.Traditional;
      }
      catch (COMException exception)
      {
        // Native failures arrive as COMException and are translated to the geodatabase exception
        // types. Other exceptions pass through unchanged.
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Gets the default version in the current workspace.
    /// </summary>
    /// <returns>A Version.</returns>
    public Version GetDefaultVersion()
    {
      ValidateCall();

      try
      {
        // Each call builds a new Version wrapper, so two calls give two distinct objects.
        return new Version(Interop.VersionManager.VersionManager_GetDefaultVersion(Handle));
      }
      catch (COMException exception)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Gets the current version in the current workspace.
    /// </summary>
    /// <returns>A Version.</returns>
    public Version GetCurrentVersion()
    {
      ValidateCall();

      try
      {
        return new Version(Interop.VersionManager.VersionManager_GetCurrentVersion(Handle));
      }
      catch (COMException exception)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Gets the list of versions in the current workspace.  
    /// Consider using <see cref="GetVersionNames"/> and <see cref="GetVersion"/> to get the desired version.
    /// </summary>
    /// <returns>A list of version names.</returns>
    public IReadOnlyList<string> GetVersionNames()
    {
      ValidateCall();

      string[] versionNames;

      try
      {
        versionNames = Interop.VersionManager.VersionManager_GetVersionNames(Handle);
      }
      catch (COMException exception)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(exception);
      }

      // A null array from the native side becomes an empty read-only list, so callers never get
      // null.
      return (versionNames != null) ? versionNames : new List<string>(0).AsReadOnly();
    }

    /// <summary>
    /// Gets a list of the versions definition in the current workspace.
    /// </summary>
    /// <returns>A list of VersionDefinition.</returns>
    public IReadOnlyList<VersionDefinition> GetVersionDefinitions()
    {
      ValidateCall();

      try
      {
        string[] versionNames, versionDescriptions;
        VersionAccessType[] versionAccessTypes;
        object[] versionCreationTimeStamps, versionModificationTimeStamps;

        // The native call fills five parallel arrays. Entry i of each array describes the same
        // version, so all of them are indexed by position in versionNames.
        Interop.VersionManager.VersionManager_GetVersionDefinitions(
          Handle,
          out versionNames,
          out versionDescriptions,
          out versionAccessTypes,
          out versionCreationTimeStamps,
          out versionModificationTimeStamps);

        // No names means no definitions, and the other arrays are not read in that case.
        if (versionNames == null || versionNames.Length == 0)
          return new List<VersionDefinition>(0).AsReadOnly();

        List<VersionDefinition> versionDefinitions = new List<VersionDefinition>(versionNames.Length);

        for (int i = 0; i < versionNames.Length; i++)
        {
          // Timestamps arrive as objects and are unboxed here. An entry that is not a DateTime
          // throws InvalidCastException, which the COMException handler does not translate.
          versionDefinitions.Add(
            new VersionDefinition(
              versionNames[i],
              versionDescriptions[i],
              versionAccessTypes[i],
              (DateTime)versionCreationTimeStamps[i],
              (DateTime)versionModificationTimeStamps[i]));
        }

        return versionDefinitions.AsReadOnly();
      }
      catch (COMException exception)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Gets the list of versions in the current workspace.
    /// </summary>
    /// <remarks>GetVersions is deprecated at 3.3</remarks>
    /// <returns>A list of Version.</returns>
    [Obsolete("GetVersions is deprecated at 3.3. Please use GetVersionNames and GetVersion to obtain the desired version.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public IReadOnlyList<Version> GetVersions()
    {
      ValidateCall();

      IntPtr[] versionHandles;

      try
      {
        versionHandles = Interop.VersionManager.VersionManager_GetVersions(Handle);
      }
      catch (COMException exception)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(exception);
      }

      // A null handle array gives an empty list, not null.
      if (versionHandles == null)
        return new List<Version>(0).AsReadOnly();

      List<Version> versions = new List<Version>(versionHandles.Length);

      for (int i = 0; i < versionHandles.Length; i++)
      {
        // One Version is built per handle, in the order the native call returned them.
        versions.Add(new Version(versionHandles[i]));
      }

      return versions.AsReadOnly();
    }

    /// <summary>
    /// Gets the version corresponding to a specific name.
    /// </summary>
    /// <param name="name">The version name.</param>
    /// <returns>A Version.</returns>
    public Version GetVersion(string name)
    {
      ValidateCall();

      // The name is trimmed before the lookup, so " v1 " is looked up as "v1". A null or all-blank
      // name is rejected.
      string trimmedName = (name != null) ? name.Trim() : string.Empty;

      if (trimmedName.Length < 1)
        throw new ArgumentException("The version name cannot be null or an empty string.");

      try
      {
        return new Version(Interop.VersionManager.VersionManager_GetVersion(Handle, trimmedName));
      }
      catch (COMException exception)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Gets the current historical version in the current workspace, i.e., the most recent historical version.
    /// </summary>
    /// <returns>A HistoricalVersion.</returns>
    public HistoricalVersion GetCurrentHistoricalVersion()
    {
      ValidateCall();

      try
      {
        string markerName;
        object timeStamp;

        IntPtr historicalVersionHandle =
          Interop.VersionManager.VersionManager_GetCurrentHistoricalVersion(Handle, out markerName, out timeStamp);

        // A null marker name is replaced before wrapping. The timestamp is unboxed and must be a
        // DateTime.
        return new HistoricalVersion(historicalVersionHandle, (markerName != null) ? markerName : string.Empty, (DateTime)timeStamp);
      }
      catch (COMException exception)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Gets the list of historical versions in the current workspace.
    /// </summary>
    /// <returns>A list of HistoricalVersion.</returns>
    public IReadOnlyList<HistoricalVersion> GetHistoricalVersions()
    {
      ValidateCall();

      IntPtr[] historicalVersionHandles;
      string[] historicalVersionMarkerNames;
      object[] historicalVersionTimeStamps;

      try
      {
        historicalVersionHandles =
          Interop.VersionManager.VersionManager_GetHistoricalVersions(
            Handle,
            out historicalVersionMarkerNames,
            out historicalVersionTimeStamps);
      }
      catch (COMException exception)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(exception);
      }

      // A null handle array gives an empty list, not null.
      if (historicalVersionHandles == null)
        return new List<HistoricalVersion>(0).AsReadOnly();

      List<HistoricalVersion> historicalVersions = new List<HistoricalVersion>(historicalVersionHandles.Length);

      for (int i = 0; i < historicalVersionHandles.Length; i++)
      {
        // Marker names and timestamps are parallel to the handles and are read at the same index.
        historicalVersions.Add(
          new HistoricalVersion(
            historicalVersionHandles[i],
            historicalVersionMarkerNames[i],
            (DateTime)historicalVersionTimeStamps[i]));
      }

      return historicalVersions.AsReadOnly();
    }

    /// <summary>
    /// Gets the historical version corresponding to a specific marker name.
    /// </summary>
    /// <param name="markerName">The historical version marker name.</param>
    /// <returns>A HistoricalVersion.</returns>
    /// <exception cref="System.ArgumentException">Thrown if <paramref name="markerName"/> is null or an empty string.</exception>
    /// <exception cref="System.InvalidOperationException">Thrown if <paramref name="markerName"/> does not belong to any historical version.</exception>
    public HistoricalVersion GetHistoricalVersion(string markerName)
    {
      ValidateCall();

      // Validation sits outside the try block. The blank-name ArgumentException therefore reaches
      // the caller as is, and is not turned into the InvalidOperationException below.
      string trimmedMarkerName = (markerName != null) ? markerName.Trim() : string.Empty;

      if (trimmedMarkerName.Length < 1)
        throw new ArgumentException("The historical version name cannot be null or an empty string.");

      try
      {
        object timeStamp;

        IntPtr historicalVersionHandle =
          Interop.VersionManager.VersionManager_GetHistoricalVersionByMarkerName(
            Handle,
            trimmedMarkerName,
            out timeStamp);

        return new HistoricalVersion(historicalVersionHandle, trimmedMarkerName, (DateTime)timeStamp);
      }
      catch (ArgumentException)
      {
        // An ArgumentException from the native lookup means the marker name is unknown. It is
        // rethrown as the documented InvalidOperationException.
        throw new InvalidOperationException("The input marker name does not belong to any historical version.");
      }
      catch (COMException exception)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Gets the historical version pertaining to an input timestamp.
    /// </summary>
    /// <param name="moment">The timestamp to select the historical version by.</param>
    /// <returns>A HistoricalVersion.</returns>
    public HistoricalVersion GetHistoricalVersion(DateTime moment)
    {
      ValidateCall();

      try
      {
        IntPtr historicalVersionHandle =
          Interop.VersionManager.VersionManager_GetHistoricalVersionByTimeStamp(Handle, moment);

        // The lookup is by time, so the wrapper carries the requested moment as its timestamp and
        // no marker name.
        return new HistoricalVersion(historicalVersionHandle, "", moment);
      }
      catch (COMException exception)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Create a new version.
    /// </summary>
    /// <param name="versionDescription">The version's description.</param>
    /// <returns>A new version.</returns>
    /// <remarks>CreateVersion will throw a GeodatabaseVersionException if the data format does not 
    /// support versioning or the specified name is already in use</remarks>
    /// <exception cref="System.ArgumentException">Thrown if <paramref name="versionDescription.Name"/>
    /// is null or an empty string.</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">Thrown if <paramref name="versionDescription.AccessType"/>
    /// is invalid.</exception>
    public Version CreateVersion(VersionDescription versionDescription)
    {
      ValidateCall();
      return CreateVersionInternal(versionDescription, null);
    }

    /// <summary>
    /// Create a new version.
    /// </summary>
    /// <param name="versionDescription">The version's description.</param>
    /// <param name="parent">Parent version in the version hierarchy.</param>
    /// <returns>A new version.</returns>
    /// <remarks>CreateVersion will throw GeodatabaseVersionException if the data format does not 
    /// support versioning or the version has different geodatabase of origin or
    /// the name is already in use.</remarks>
    /// <exception cref="System.ArgumentException">Thrown if <paramref name="versionDescription.Name"/>
    /// is null or an empty string.</exception>
    /// <exception cref="System.ArgumentOutOfRangeException">Thrown if <paramref name="versionDescription.AccessType"/>
    /// is invalid.</exception>
    /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="parent"/>
    /// is null</exception>
    public Version CreateVersion(VersionDescription versionDescription, Version parent)
    {
      ValidateCall();
      // This overload insists on a parent. Only CreateVersion(description) passes null, which
      // CreateVersionInternal treats as no parent.
      GeodatabaseUtil.ThrowIfArgumentIsNull(parent, "parent");
      return CreateVersionInternal(versionDescription, parent);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Version CreateVersionInternal(VersionDescription versionDescription, Version parent)
    {
      // Checks run in this order: description, name, access type, then parent. The first one that
      // fails decides the exception.
      GeodatabaseUtil.ThrowIfArgumentIsNull(versionDescription, "versionDescription");
      string trimmedName = (versionDescription.Name != null) ? versionDescription.Name.Trim() : string.Empty;
      VersionAccessType accessType = versionDescription.AccessType;
      IntPtr parentHandle = IntPtr.Zero;

      if (trimmedName.Length < 1)
        throw new ArgumentException("The version name cannot be null or an empty string.");

      // The range test relies on the enum order from Private to Protected. Anything outside it is
      // rejected before the native call.
      if (accessType < VersionAccessType.Private || accessType > VersionAccessType.Protected)
        throw new ArgumentOutOfRangeException("versionDescription", "The VersionAccessType is invalid.");

      if (parent != null)
      {
        // The parent is validated before its handle is read. With no parent, the handle stays
        // IntPtr.Zero.
        parent.ValidateCall();
        parentHandle = parent.Handle;
      }

      try
      {
        // The trimmed name is sent. The description text is passed as given and may be null.
        return new Version(Interop.VersionManager.VersionManager_CreateVersion(
          Handle,
          trimmedName,
          versionDescription.Description,
          accessType,
          parentHandle));
      }
      catch (COMException exception)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }

    /// <summary>
    /// Creates a new historical version.
    /// </summary>
    /// <param name="historicalVersionDescription">The Historical version option.</param>
    /// <returns>A new historical version.</returns>
    /// <exception cref="System.ArgumentNullException">Thrown if <paramref name="historicalVersionDescription"/>
    /// is null.</exception>
    /// <exception cref="System.ArgumentException">Thrown if <paramref name="historicalVersionDescription.Name"/>
    /// is null or an empty string.</exception>
    /// <exception cref="System.ArgumentException">Thrown if <paramref name="historicalVersionDescription.TimeStamp"/>
    /// is null.</exception>
    /// <exception cref="System.NotSupportedException">Thrown if the underlying data format does not support
    /// historical versions.</exception>
    public HistoricalVersion CreateHistoricalVersion(HistoricalVersionDescription historicalVersionDescription)
    {
      ValidateCall();

      GeodatabaseUtil.ThrowIfArgumentIsNull(historicalVersionDescription, "historicalVersionDescription");
      string trimmedMarkerName =
        (historicalVersionDescription.Name != null) ? historicalVersionDescription.Name.Trim() : string.Empty;
      DateTime timeStamp = historicalVersionDescription.TimeStamp;

      if (trimmedMarkerName.Length < 1)
        throw new ArgumentException("The historical version name cannot be null or an empty string.");

      // DateTime is a value type, so default(DateTime) stands for an unset time stamp and is
      // rejected.
      if (timeStamp == default(DateTime))
        throw new ArgumentException("The historical version time stamp cannot be null.");

      try
      {
        IntPtr historicalVersionHandle =
          Interop.VersionManager.VersionManager_CreateHistoricalVersion(
            Handle,
            trimmedMarkerName,
            historicalVersionDescription.TimeStamp);

        // The wrapper uses the trimmed marker name, matching what was sent to the native call.
        return new HistoricalVersion(historicalVersionHandle, trimmedMarkerName, historicalVersionDescription.TimeStamp);
      }
      catch (NotImplementedException)
      {
        // A data store without historical versions signals this with NotImplementedException,
        // which is reported as NotSupportedException.
        throw new NotSupportedException("The underlying data store does not support this operation.");
      }
      catch (COMException exception)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(exception);
      }
    }
    #endregion
  }
}
