using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Runtime.InteropServices;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Core.Internal
{
  /// <summary>
  /// provides Spatial reference information
  /// </summary>
  [ComVisible(true)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Serializable]
  public struct SpatialReferenceProperties
  {
    /// <summary>
    /// The bits of _properties that tell the kind of a coordinate system; a value can carry more
    /// than one. Their values stand for the absent engine's.
    /// </summary>
    [System.Flags]
    internal enum SpatialReferencePropertyTypes
    {
      spatialReferencePropGeographic = 1,
      spatialReferencePropProjected = 2,
      spatialReferencePropImage = 4,
      spatialReferencePropUnknownCS = 8,
      spatialReferencePropPannable = 16,
    }

    /// <summary>
    /// Field order and the MarshalAs attributes define the layout the native side fills in, so
    /// fields must not be reordered, inserted or retyped.
    /// </summary>
    public int _wkid;
    public int _latestWkid;
    public int _gcsWkid;
    public int _vWkid;
    public int _properties;
    public int _xyUnitID;
    public int _zUnitID;
    /// <summary>
    /// VariantBool marshals as a two-byte VARIANT_BOOL rather than the default four-byte Win32
    /// BOOL.
    /// </summary>
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool _isHighPrecision;
    public double _xyTolerance;
    public double _zTolerance;
    public double _mTolerance;
    public double _xyScale;
    public double _zScale;
    public double _mScale;
    public double _falseX;
    public double _falseY;
    public double _falseZ;
    public double _falseM;
    public double _leftLongitude;
    public double _rightLongitude;
    public double _centralMeridian;
    public double _vShift;
    public int _vPositiveDirection;
    [MarshalAs(UnmanagedType.VariantBool)]
    public bool HasValue;
    [MarshalAs(UnmanagedType.BStr)]
    public string _wkt;
    [MarshalAs(UnmanagedType.BStr)]
    public string _name;
    [MarshalAs(UnmanagedType.BStr)]
    public string _gcsWkt;
    [MarshalAs(UnmanagedType.BStr)]
    public string _vWkt;
    [MarshalAs(UnmanagedType.BStr)]
    public string _xyUnitWkt;
    [MarshalAs(UnmanagedType.BStr)]
    public string _zUnitWkt;
    [MarshalAs(UnmanagedType.BStr)]
    public string _projectionName;

    // convert to SpatialReferenceTiny format
    internal SpatialReferenceTiny ToSpatialReferenceTiny()
    {
      // A default SpatialReferenceTiny leaves _isNotNull at zero, so callers read it as no spatial
      // reference instead of as wkid 0.
      if (!HasValue) return new SpatialReferenceTiny();  // empty struct

      // Only the numeric fields are copied: the latest, GCS and vertical-shift details, the WKT
      // and name strings and _rightLongitude and _centralMeridian are dropped.
      var tiny = new SpatialReferenceTiny
      {
        _wkid = _wkid,
        _vWkid = _vWkid,
        _xyUnitID = _xyUnitID,
        _zUnitID = _zUnitID,
        _xyTolerance = _xyTolerance,
        _zTolerance = _zTolerance,
        _mTolerance = _mTolerance,
        _xyScale = _xyScale,
        _zScale = _zScale,
        _mScale = _mScale,
        _falseX = _falseX,
        _falseY = _falseY,
        _falseZ = _falseZ,
        _falseM = _falseM,
        _leftLongitude = _leftLongitude,
        _isHighPrecision = _isHighPrecision ? 1 : 0,
        _isNotNull = 1
      };
      return tiny;
    }

  }

  /// <summary>
  /// provides vectorized graph element information intended for efficient client-server communication
  /// </summary>
  [ComVisible(true)]
  public struct GraphElementsWithExternalIndex
  {
    /// <summary>
    /// Maps an sequential external index to a database row uid.  Externals indix values are 0-offset,
    /// sequential values which can be used as an index into any externally provided tabular data.
    /// </summary>
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    public object[] externalIndexToUID;

    /// <summary>
    /// An array of map/scene layer names reflecting the underlying geometric feature sources.
    /// </summary>
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
    public string[] namedTypes;

    /// <summary>
    /// An array of 64-bit values, one for each named type, that mark the ranges of uids
    /// within uidsOrderedByType belonging to that named type.
    /// </summary>
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI8)]
    public ulong[] endType;

    /// <summary>
    /// An array of database key uids which are grouped by named types.  Each range of this array (from end type of the previous named types to the beginning of the next one)
    /// in intended to be translated into map/scene layers using the instantiation of the corresponding NamedType values.
    /// </summary>
    [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
    public object[] uidsOrderedByType;

    /// <summary>
    /// Counts entries in externalIndexToUID, so a null array throws here rather than returning
    /// zero.
    /// </summary>
    public int CountElements()
    {
      return externalIndexToUID.Length;
    }

    public bool IsEmpty()
    {
      // Empty means no external indices; namedTypes and uidsOrderedByType are not checked.
      return (CountElements() == 0);
    }

    // expensive method, do not call unless you have to.
    public Dictionary<object, long> CreateUIDToExternalIndexDict()
    {
      // Uses the default object equality, so boxed uids match only if their runtime types and
      // values match.
      Dictionary<object, long> dict = new Dictionary<object, long>();

      long externalIndex = 0;
      // The position in externalIndexToUID becomes the value, giving the 0-based external index;
      // for uids [a, b, c] the result is a→0, b→1, c→2.
      foreach (var uid in externalIndexToUID)
      {
        // Add throws on a repeated uid, so externalIndexToUID must hold each uid once.
        dict.Add(uid, externalIndex++);
      }
      return dict;
    }
  }
}

namespace ArcGIS.Core.Internal.SystemCore
{
  /// <summary>
  /// Mixed mode wrapper for Cloud Drive methods
  /// </summary>
  public class CloudDriveManager
  {
    /// <summary>
    /// Every member shown is static, so the single instance carries no state of its own.
    /// </summary>
    private static readonly CloudDriveManager _instance;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private CloudDriveManager()
    {
    }

    static CloudDriveManager()
    {
      _instance = new CloudDriveManager();
    }

    public static CloudDriveManager Instance => _instance;

    /// <summary>
    /// Determines if the file is a One drive File
    /// </summary>
    public static bool IsOneDriveFile(string file)
    {
      // An empty path is rejected together with null, though both raise ArgumentNullException.
      if (string.IsNullOrEmpty(file))
        throw new System.ArgumentNullException(nameof(file), "File path cannot be null or empty.");

      return Interop.CloudDriveManagerIO.IsOnOneDrive(file);
    }

    /// <summary>
    /// Locks the specified file for OneDrive locking scheme.
    /// </summary>
    /// <param name="file">Path to the file to lock</param>
    /// <param name="failureMessage">Failure message</param>
    /// <returns>true if the file has been locked, false otherwise</returns>
    public static bool LockFile(string file, out string failureMessage)
    {
      if (string.IsNullOrEmpty(file))
        throw new System.ArgumentNullException(nameof(file), "File path cannot be null or empty.");

      // The bool reports lock failure; failureMessage holds the native reason, and only bad
      // arguments throw.
      return Interop.CloudDriveManagerIO.LockFile(file, out failureMessage);
    }

    /// <summary>
    /// Renames the specified path to the new name.
    /// </summary>
    /// <param name="path">Path to the file or folder to rename</param>
    /// <param name="newName">File name with extension</param>
    /// <param name="failureMessage">Failure message</param>
    /// <returns>true if the file has been renamed, false otherwise</returns>
    public static bool RenameItem(string path, string newName, out string failureMessage)
    {
      if (string.IsNullOrEmpty(path))
        throw new System.ArgumentNullException(nameof(path), "File path cannot be null or empty.");

      // Both arguments are checked before anything is passed to native code, so a bad newName
      // never leaves the path half-processed.
      if (string.IsNullOrEmpty(newName))
        throw new System.ArgumentNullException(nameof(newName), "New name cannot be null or empty.");

      return Interop.CloudDriveManagerIO.RenameItem(path, newName, out failureMessage);
    }

    /// <summary>
    /// Unlocks the specified file for OneDrive locking scheme.
    /// </summary>
    /// <param name="file">Path to the file to unlock</param>
    /// <param name="failureMessage">Failure message</param>
    /// <returns>true if the file has been unlocked, false otherwise</returns>
    public static bool UnlockFile(string file, out string failureMessage)
    {
      if (string.IsNullOrEmpty(file))
        throw new System.ArgumentNullException(nameof(file), "File path cannot be null or empty.");

      return Interop.CloudDriveManagerIO.UnlockFile(file, out failureMessage);
    }

    /// <summary>
    /// Resets the onedrive sign in prompts
    /// </summary>
    /// <param name="file"></param>
    public static void resetOneDriveSignInPrompt(string file)
    {
      // Unlike the lock and rename methods, the file argument is passed on without a null or empty
      // check.
      Interop.CloudDriveManagerIO.ResetOneDriveSignInPrompt(file);
    }

    /// <summary>
    /// Checks whether there are any checked out file locks which match
    /// the specified OAuth Connection Name
    /// </summary>
    public static bool HasLocks(string oauthConnName)
    {
      return Interop.CloudDriveManagerIO.HasLocks(oauthConnName);
    }

    /// <summary>
    /// Gets all available CloudDrive connections
    /// </summary>
    public static void GetAllFolderConnections(out string baseFoldersJson)
    {
      Interop.CloudDriveManagerIO.GetAllFolderConnections(out baseFoldersJson);
    }

    /// <summary>
    /// Gets the base folder information for files in a CloudDrive
    /// </summary>
    public static void GetDriveItemInfo(string filesJsonArrar, out string result)
    {
      Interop.CloudDriveManagerIO.GetDriveItemInfo(filesJsonArrar, out result);
    }

    /// <summary>
    /// Discards the checkout of the files on OneDrive if they were checked out as part of this session
    /// </summary>
    public static void DiscardCheckout(string rootFolder, string fileIdsJsonArrar, out string result)
    {
      Interop.CloudDriveManagerIO.DiscardCheckout(rootFolder, fileIdsJsonArrar, out result);
    }

    /// <summary>
    /// Gets the root folder information for files in a Cloud folder container
    /// </summary>
    public static void GetChildrenDriveItemInfo(string rootFolder, string folderJsonArrar, out string result)
    {
      Interop.CloudDriveManagerIO.GetChildrenDriveItemInfo(rootFolder, folderJsonArrar, out result);
    }

    /// <summary>
    /// Returns the list of files checked out as part of the current session
    /// </summary>
    public static void GetSessionCheckedOutFiles(out string result)
    {
      Interop.CloudDriveManagerIO.GetSessionCheckedOutFiles(out result);
    }

    /// <summary>
    /// Determines if the CloudDrive registry contains entries
    /// </summary>
    public static bool HasDanglingLocks()
    {
      return Interop.CloudDriveManagerIO.HasDanglingLocks();
    }

    /// <summary>
    /// Calls the Unlock Dangling Locks extension by loading the OneDrive assemblies
    /// </summary>
    public static void UnlockDanglingFileLocks(out string failureMessage)
    {
      Interop.CloudDriveManagerIO.UnlockDanglingFileLocks(out failureMessage);
    }

    /// <summary>
    /// Cancels the unlocking of dangling file locks
    /// </summary>
    public static void CancelUnlockDanglingFileLocks()
    {
      Interop.CloudDriveManagerIO.CancelUnlockDanglingFileLocks();
    }
  }
}
