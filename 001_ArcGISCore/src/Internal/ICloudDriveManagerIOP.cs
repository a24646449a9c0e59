using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  /// <exclude />
  [ComImport, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [Guid("858C46C6-22E5-4C31-B891-44FDAB9B6B4E")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  internal interface ICloudDriveManagerIOP
  {
    /// <summary>
    /// Determines whether given path or one of its base folders is an instance of OneDrive for Business.
    /// </summary>
    bool IsOnOneDrive(string localFilePath);

    /// <summary>
    /// Returns false on failure and explains why in failureMessage.
    /// </summary>
    bool LockFile(string localFilePath, out string failureMessage);

    bool UnlockFile(string localFilePath, out string failureMessage);

    /// <summary>
    /// Does nothing if filePath/folderPath is not on OneDrive. 
    /// If one of base folders is OneDrive instance, the signIn prompt will be reset 
    /// so the other OneDrive instance could ask to authenticate if required.
    /// </summary>
    void ResetOneDriveSignInPrompt(string localFilePath);

    /// <summary>
    /// Checks by OAuth connection name, not by file path.
    /// </summary>
    bool HasLocks(string oauthConnName);

    /// <summary>
    /// Gets all folder connections currently registered, both general folder connections and project folder connections.
    /// </summary>
    void GetAllFolderConnections(out string baseFoldersJson);

    /// <summary>
    /// Both input and output are JSON strings.
    /// </summary>
    void GetDriveItemInfo(string filesJsonArrar, out string result);

    /// <summary>
    /// The file IDs are passed as a JSON array, and the root folder scopes the discard.
    /// </summary>
    void DiscardCheckout(string rootFolder, string fileIdsJsonArrar, out string result);

    void GetChildrenDriveItemInfo(string rootFolder, string folderJsonArrar, out string result);

    /// <summary>
    /// Covers only the files checked out during this session.
    /// </summary>
    void GetSessionCheckedOutFiles(out string result);

    /// <summary>
    /// Determines whether there are any dangling file locks recorded as part of checkout operations.
    /// </summary>
    /// <returns>True if there are any, false if not</returns>
    bool HasDanglingLocks();

    /// <summary>
    ///  Unlocks files left in a locked state that have losts their locksid's for one reason or another, mostly likely a crash.
    /// </summary>
    void UnlockDanglingFileLocks(out string failureMessage);

    /// <summary>
    /// Aborts checkout operation to stop OneDrive authentication.
    /// </summary>
    void CancelUnlockDanglingFileLocks();

    /// <summary>
    /// Renames the item at the path to newName, and reports any failure through failureMessage.
    /// </summary>
    bool RenameItem(string path, string newName, out string failureMessage);
  }
}
