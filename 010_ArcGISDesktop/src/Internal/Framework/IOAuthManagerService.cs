namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// The engine's store of OAuth connections (cloud drives and other OAuth services): the
  /// connections as JSON, adding, editing, refreshing and removing one, signing in and out. A
  /// service of the engine (ServiceManager.Find): declarations only, as the callers call them.
  /// </summary>
  internal interface IOAuthManagerService
  {
    /// <summary>The connections, a JSON array of connection items.</summary>
    string ListOAuthConns();
    bool Add(string connectionName, string connectionInfoJson, ref string errorMessage);
    bool AddMultiTenantConn(string displayName, string userEmail, ref string errorMessage);
    /// <summary>Edits the connection; returns its JSON as stored.</summary>
    string Edit(string connectionName, string connectionInfoJson, ref string errorMessage);
    /// <summary>Reads the connection again; returns its JSON.</summary>
    string Refresh(string connectionName, ref string errorMessage);
    bool Remove(string connectionName, ref string errorMessage);
    /// <summary>Signs in to the connection; returns its JSON after the sign-in.</summary>
    string OAuthSignIn(string connectionName, ref string errorMessage);
    /// <summary>Signs out of the connection; returns its JSON after the sign-out.</summary>
    string OAuthSignOut(string connectionName, ref string errorMessage);
    void EnableCloudDriveSupport(bool enable);
    /// <summary>The cloud drive accounts of this machine, a JSON array of OneDriveItem; script is the engine's own.</summary>
    string ListOneDriveConn(ref string script);
  }

  /// <summary>
  /// The callbacks of the engine's OAuth connection store (handed to it through
  /// IDesktopServiceRegisterSync.Advise): a connection signed in or out, added, removed or edited.
  /// </summary>
  internal interface IOAuthConnSync
  {
    void OnOAuthSignedOnStateChanged(string strOAuthConnName, bool bSignedOn);
    void OnNewOAuthConnAdded(string strOAuthConnInfo);
    void OnOAuthConnRemoved(string strOAuthConnName);
    void OnOAuthConnEdited(string strOAuthConnInfo);
  }
}
