/*
 * Declares the COM contract for server connections: adding, renaming, updating and cleaning up
 * connection files and favorites, reading CIM XML, encoding passwords and OAuth sign-in. It also
 * declares a callback interface for rename events and the credential storage choice that several
 * calls take. Both interfaces are ComImport, so the runtime binds each one to a native object
 * through its GUID.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// The values are 0 to 3 by implicit numbering and cross COM as integers. Renumbering or
  /// reordering the members changes what the native side receives.
  /// </summary>
  public enum esriServerCredentialStorageOption
  {
    None = 0,
    SaveToManager,
    SaveToFile,
    SaveToBoth
  }

  /// <summary>
  /// This interface is ComImport and IUnknown-based, so the order of its methods fixes their vtable
  /// slots. Inserting, removing or reordering members sends calls to the wrong native methods.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("6A3D47AB-702F-49BD-A999-8FA49EE39BC1")]
  public interface IServerConnectionService
  {
    /// <summary>
    /// Results come back through the out parameters. Note that mode is a plain int here, not
    /// ConnectionMode.
    /// </summary>
    void AddServerConnection(int projectId, string cimServerConnectionXml, string connFilePath,
                             [MarshalAs(UnmanagedType.VariantBool)] bool isConnModeUnknown,
                             esriServerCredentialStorageOption storageOpts, [MarshalAs(UnmanagedType.VariantBool)] bool isFromPro,
                             string favoritesCacheFolderPath,out string url, out int mode);

    string AddExternalServerConnection(int projectId, string name, string connFilePath);

    /// <summary>
    /// VariantBool marshals the result as a 16-bit VARIANT_BOOL, where true is -1.
    /// </summary>
    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool RenameServerConnection(int projectId, string oldPath, string newPath);

    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool IsFederatedServer(string inputURL, bool bConfirmedURL, out string updatedURL);

    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool CanSwitchConnectionMode(string connFilePath);

    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool AreCredentialsStoredInCredentialManager(string inputURL, ConnectionMode mode);

    string GetCIMServerConnection(string connFilePath);

    string GetCIMServiceConnection(string connFilePath);

    string PasswordEncryptEncode(string strIn);

    string PasswordDecodeDecrypt(string strIn);

    string PasswordDecrypt(string strIn);

    string AddServerConnectionToFavorites(int projectId, string cimServerConnectionXml, 
                                             [MarshalAs(UnmanagedType.VariantBool)] bool isConnModeUnknown,
                                              esriServerCredentialStorageOption storageOpts,
                                              out string url, out int mode, string favoritesCacheFolderPath);

    string UpdateServerConnection(int projectId, string connectionFilePath, string cimServerConnectionXml,
                                         esriServerCredentialStorageOption storageOpts,
                                         string favoritesCacheFolderPath);

    void CleanUp(string input, esriServerCredentialStorageOption storageOpts);

    string GetOAuthConnectionsJSONArray();

    [return: MarshalAs(UnmanagedType.VariantBool)]
    bool SignIn(string oAuthConnectionUniqueId);
  }

  /// <summary>
  /// The same slot-order rule applies here. Its single method receives the old and new CIM XML of a
  /// renamed connection.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("CCB91F1C-9CF4-41A0-A027-C9ECB5589E28")]
  internal interface IServerConnectionSync
  {
    void OnRenameServerConnection(string cimServerConnectionXml, string cimServerConnectionNewXml);
  }
}
