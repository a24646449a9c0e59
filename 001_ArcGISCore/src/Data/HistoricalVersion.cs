using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Internal.Data;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Data
{
  /// <summary>
  /// A historical version allows the users to browse the history of a versioned geodatabase. The historical version is created by a process at 5 minute intervals. 
  /// This historical version is named after the time-stamp when it was created. 
  /// Historical versions are read-only versions. </summary>
  /// <remarks>
  /// <para>
  /// This datastore supports the IDisposable interface. Once a datastore is disposed, all methods called on the datastore or any of its children (for example for a Geodatabase this includes all of the tables and feature classes it refers to) will throw an <see cref="InvalidOperationException"/>. You should always call Dispose() when done using the datastore. 
  /// </para>
  /// <note type="caution">Do not store the reference to the opened instance as it could be disposed of at any time. Use the static <see cref="HistoricalVersionDescription"/> method to get the list of historical versions.</note>
  /// <para>See the ArcGIS Pro SDK for .Net ArcGIS.Core.Data help documentation for list of all connection paths or dataset types supported with this datastore.</para>
  /// </remarks>
  public sealed class HistoricalVersion : VersionBase
  {
    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly string _name;

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly DateTime _timeStamp;

    /// <exclude />
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal HistoricalVersion(IntPtr historicalVersionHandle, 
                               string name, 
                               DateTime timeStamp)
    {
      // A zero handle would leave the object attached to nothing, so it is refused before Attach.
      if (historicalVersionHandle == IntPtr.Zero)
      {
        throw new ArgumentNullException("historicalVersionHandle");
      }

      // Name and time stamp are stored here and never reread from the native object, so GetName
      // and GetTimeStamp return the values given at construction.
      Attach(historicalVersionHandle);
      _name = name;
      _timeStamp = timeStamp;
    }

    #region Overridden HistoricalVersion Methods

    /// <summary>
    /// Connects to the historical version.
    /// </summary>
    /// <returns>
    /// A Geodatabase object for the historical version.
    /// </returns>
    /// <exception cref="GeodatabaseNotFoundOnServerException">If access to the specified database was denied, and the workspace could not be returned. Check your network connection and/or the server status.</exception>
    /// <exception cref="GeodatabaseServerNotFoundException">If a connection to the specified server could not be established.</exception>
    /// <exception cref="ArgumentException">If a connection to the specified database could not be established because a valid database was not specified.</exception>
    /// <exception cref="GeodatabaseTableException">When the underlying datastore returns an error.</exception>
    /// <exception cref="InvalidOperationException">Invalid call, see remarks section for more details.</exception>
    /// <exception cref="System.NotSupportedException">The method is not supported on the datastore specified.</exception>
    /// <exception cref="ArcGIS.Core.Data.NotImplementedException">The method is not supported on the dataset
    /// type specified.</exception>
    /// <remarks>
    /// <inheritdoc cref="Geodatabase.Connect()"/> 
    /// </remarks>
    public override Geodatabase Connect()
    {
      // ValidateCall runs before the native call so a disposed instance fails fast instead of
      // reaching native code.
      ValidateCall();

      try
      {
        // The returned Geodatabase wraps the versioned workspace behind this handle; disposing it
        // is the caller's job.
        return new Geodatabase(Core.Internal.Interop.Geodatabase.Geodatabase_GetVersionedWorkspace(Handle), true);
      }
      catch (COMException e)
      {
        // COM errors are translated so callers see geodatabase exception types rather than raw
        // COMException.
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// Permanently deletes an historical version.
    /// </summary>
    /// <exception cref="GeodatabaseTableException">When the underlying datastore returns an error.</exception>
    /// <exception cref="InvalidOperationException">Invalid method call, see remarks section.</exception>
    /// <remarks>
    /// <inheritdoc cref="VersionBase.Delete()"/> 
    /// </remarks>
    public override void Delete()
    {
      // Delete passes the stored name along with the handle, so the name must match the one the
      // native side knows.
      ValidateCall();

      try
      {
        Core.Internal.Interop.HistoricalVersion.HistoricalVersion_Delete(Handle, _name);
      }
      catch (System.NotImplementedException)
      {
        // A native NotImplementedException is reported as NotSupportedException so the store's
        // lack of support is not mistaken for an unfinished method.
        throw new System.NotSupportedException(
            "The underlying data store does not support this operation.");
      }
      catch (COMException e)
      {
        throw GeodatabaseExceptionUtil.TranslateException(e);
      }
    }

    /// <summary>
    /// Returns the historical version name.
    /// </summary>
    /// <returns>The name of this historical version.</returns>
    public override string GetName()
    {
      return _name;
    }

    /// <summary>
    /// Returns the creation time for this historical version.
    /// </summary>
    /// <returns>
    /// The time this historical version was created.
    /// </returns>
    /// <remarks>
    /// <para>
    ///In ArcObjects, versioning timestamps are stored in the TIMEINFO column in UTC using the SQL data type
    /// timestamp().Java clients, such as ArcGIS Server Administrator, use milliseconds since a fixed point in
    /// time as a timestamp.All date types are converted to local time before being passed to the ArcGIS Pro
    /// SDK.To convert to milliseconds since epoch:
    /// </para>
    /// <code>
    ///VersionManager versionManager = geodatabase.GetVersionManager();
    ///IReadOnlyList<HistoricalVersion> historicalVersions = versionManager.GetHistoricalVersions().ToList();
    ///HistoricalVersion historicalVersion = null;
    ///if (historicalVersions.Count > 0)
    ///{
    ///  // Only extract the name of the first historical version.
    ///  historicalVersion = historicalVersions[0];
    ///}
    ///DateTime utcTime = TimeZoneInfo.ConvertTimeToUtc(historicalVersion.GetTimeStamp());
    ///DateTime epoch = new DateTime(1970, 1, 1);
    ///TimeSpan timeSpan = utcTime - epoch;
    ///double milisSinceEpoch = timeSpan.TotalMilliseconds; // milliseconds since January 1, 1970
    /// </code>
    /// <para>
    /// For more information, see <i>Working with the Esri UserType and TimeStamp fields</i> in geodatabase help.
    /// </para>
    /// </remarks>
    public DateTime GetTimeStamp()
    {
      // Returns the stored value without touching native code, so it works without a ValidateCall
      // check.
      return _timeStamp;
    }
    #endregion
  }

  /// <summary>
  /// Description of the historical version consisting of name and time created as specified by their properties.
  /// </summary>
  public sealed class HistoricalVersionDescription
  {
    /// <summary>
    /// Initializes a new instance of <see cref="HistoricalVersionDescription"/>.
    /// </summary>
    /// <param name="name">Name of the historical version.</param>
    /// <param name="timeStamp">The creation time of the historical version.</param>
    public HistoricalVersionDescription(string name, DateTime timeStamp)
    {
      // Both properties stay publicly settable, so a description may be changed after it is built.
      Name = name;
      TimeStamp = timeStamp;
    }

    /// <summary>
    /// Name of the historical version.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// The creation time of the historical version.
    /// </summary>
    public DateTime TimeStamp { get; set; }
  }
}
