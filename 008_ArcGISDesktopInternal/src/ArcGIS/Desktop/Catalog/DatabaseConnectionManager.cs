/*
 * Routes database-connection work from the desktop UI to a connection service that it finds at run
 * time, and answers that service's callbacks by showing dialogs. Most static wrappers run the
 * service call inside QueuedTask.Run. Where they take a SecureString password, they turn it into
 * an unmanaged BSTR that is zeroed and freed in a finally block. COMExceptions go through
 * TranslateException, which turns connection-range HRESULTs into DatabaseConnectionException. The
 * DatabaseConnectionService getter finds the service on first use and advises it with a shared
 * manager instance; Dispose unadvises and clears the cached service, so the next access repeats
 * that setup. The callback methods use the WPF dispatcher to ask the user for credentials,
 * passwords or a license file, and the BigQuery helpers decrypt a stored token to drive a
 * CDWInterface.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using CoreSearch = ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using System.Runtime.InteropServices;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using System.Security;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Catalog.DatabaseConnections;
using ArcGIS.Desktop.Internal.Framework;
using Microsoft.Win32;
using ExceptionTranslator = ArcGIS.Core.ExceptionTranslator;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.DatabaseConnection;

namespace ArcGIS.Desktop.Catalog
{
  /// <summary>
  /// One instance at a time is held in _activeInstance and registered with the service for
  /// callbacks, while nearly all connection work is done through static members that share the
  /// cached service.
  /// </summary>
  internal class DatabaseConnectionManager : IDatabaseConnectionSync, ArcGIS.Desktop.Internal.DesktopService.IItemCrawlerSync, IDisposable
  {
    /// <summary>
    /// Manager currently advised to the service; the getter replaces it when it is null or already
    /// disposed.
    /// </summary>
    private static DatabaseConnectionManager _activeInstance;
    /// <summary>
    /// Search module cached after the first lookup; if the lookup yields null it is tried again on
    /// the next connection-file update.
    /// </summary>
    private static CoreSearch.IArcGISSearch _searchModule;
    /// <summary>
    /// Shared helper used to decrypt stored passwords and tokens; RequestSdeNewPassword creates one
    /// directly while the BigQuery helpers take GeoDatabaseModule's, and whichever runs first sets
    /// it for the rest.
    /// </summary>
    private static ServerConnectionManager _serverConnectionManager;
    /// <summary>
    /// PasteAsync checks for this HRESULT before general translation; it has the same value as
    /// E_DBMS_AO_CONNECTION_MIN_ERROR, so without that check it would fall into the connection
    /// range and become a DatabaseConnectionException.
    /// </summary>
    internal const int E_GDB_PASTE_FAILURE = -2147220991;

    #region IDatabaseConnectionService
    /// <summary>
    /// Cached service; null before first use and again after Dispose, which is what triggers a
    /// fresh lookup and advise.
    /// </summary>
    private static IDatabaseConnectionService _databaseConnectionService;
    internal static IDatabaseConnectionService DatabaseConnectionService
    {
      get
      {
        // The whole setup block runs only when the cache is empty, so Advise is called once per
        // lookup and not on every property read.
        if (_databaseConnectionService == null)
        {
          _databaseConnectionService = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager.Find<IDatabaseConnectionService>();
          // Stays null when the service does not implement the register interface, in which case
          // no manager is advised and callbacks never reach this class.
          var registerDB = _databaseConnectionService as ArcGIS.Desktop.Internal.Framework.Utilities.IDesktopServiceRegisterSync;
          // instantiate the manager
          if (_activeInstance == null || _activeInstance._disposed)
          {
            _activeInstance = new DatabaseConnectionManager();
          }

          // advise server for events
          if (registerDB != null)
            registerDB.Advise(_activeInstance);
        }
        return _databaseConnectionService;
      }
    }
    /// <summary>
    /// Creates a connection file, or updates the named one, through the service on the queued
    /// thread and returns the service's string result; COM failures are rethrown as translated
    /// exceptions with the default message.
    /// </summary>
    internal static Task<string> AddDatabaseConnectionAsync(int repositoryId, string databasePlatform, string databaseName,
                      string serverName, string userName, SecureString userPassword, int osAuthentication, GDBVersionType versionType, bool historicalVersionByName,
                      string versionName, string schemaName, string connectionFileName, int connectionFlag, bool saveCredential,
                      DatabaseConnectionFileLocation databaseConnectionFileLocation, Progressor progressor)
    {
      // The BSTR is made on the caller's thread before queuing, so the SecureString can be
      // released as soon as this method returns; a null password makes this call throw
      // ArgumentNullException.
      IntPtr userPW = Marshal.SecureStringToBSTR(userPassword);
      // A null or empty file name means a new connection file is to be created.
      var createNew = string.IsNullOrEmpty(connectionFileName) ? true : false;
      return QueuedTask.Run(() =>
      {

        // Read inside the task, so the favorites cache location is resolved on the queued thread
        // and passed to the service as the target folder.
        var folderPath = Util.GetFavoritesCacheFolderLocation();
        try
        {
          var retVal = DatabaseConnectionService.AddDatabaseConnection(repositoryId, databasePlatform, databaseName,
                      serverName, userName, userPW, osAuthentication, versionType, historicalVersionByName,
                      versionName, schemaName, connectionFileName, connectionFlag, saveCredential, databaseConnectionFileLocation, createNew, folderPath);

          // The search index is refreshed only for a named connection file, so new files created
          // with an empty name are not reindexed here.
          if (!string.IsNullOrEmpty(connectionFileName))
          {
            // The as-cast leaves the field null if the module is missing or of another type, and
            // the lookup is then repeated on later calls.
            if (_searchModule == null)
              _searchModule = Framework.FrameworkApplication.FindModule("esri_search_module") as CoreSearch.IArcGISSearch;

            if (_searchModule != null)
              _searchModule.UpdateSDEConnectionIndex(connectionFileName);
          }

          return retVal;
        }
        catch (COMException e)
        {
          throw TranslateException(e);
        }
        finally
        {
          // Freed inside the queued lambda rather than after QueuedTask.Run returns, because the
          // service call still needs the pointer; the finally runs on success and on failure.
          Marshal.ZeroFreeBSTR(userPW);
        }

      }, progressor);
    }
    /// <summary>
    /// Unlike most wrappers here, a COMException is swallowed and null is returned, so callers see
    /// failure as a null result rather than an exception.
    /// </summary>
    internal static Task<string> CreateOLEDBConnectionAsync(int repositoryId, string path, IntPtr hParent,
                                                            Progressor progressor = null)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return DatabaseConnectionService.CreateOLEDBConnection(repositoryId, path, hParent);
        }
        catch (COMException)
        {
          return null;
        }
      }, progressor);
    }
    /// <summary>
    /// On success the project items under the path are refreshed; that refresh task is not awaited,
    /// so the returned value does not wait for it.
    /// </summary>
    internal static Task<string> EditOLEDBConnectionPropertiesAsync(int repositoryId, string path, IntPtr hParent,
                                                                    Progressor progressor = null)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          var retVal = DatabaseConnectionService.EditOLEDBConnectionProperties(repositoryId, path, hParent);
          var internalProject = Core.Project.Current.GetInternal();
          internalProject.RefreshProjectItemsAsync(path);
          return retVal;
        }
        catch (COMException)
        {
          return null;
        }
      }, progressor);
    }
    /// <summary>
    /// Lists databases for the given server and credentials; repositoryId is accepted but not
    /// passed to the service.
    /// </summary>
    internal static Task<string[]> GetDatabaseListAsync(int repositoryId, string databasePlatform, string databaseName,
                        string serverName, string userName, SecureString userPassword, int osAuthentication, Progressor progressor)
    {

      IntPtr userPW = Marshal.SecureStringToBSTR(userPassword);
      return QueuedTask.Run(() =>
      {
        try
        {
          return DatabaseConnectionService.GetDatabaseList(databasePlatform, databaseName,
                                          serverName, userName, userPW, osAuthentication);
        }
        catch (COMException e)
        {
          // SourceUI 1 puts the database-list error text in front of the driver message for
          // connection-range errors.
          throw TranslateException(e, 1);
        }
        finally
        {
          Marshal.ZeroFreeBSTR(userPW);
        }

      }, progressor);
    }
    internal static Task<string[]> GetDatabaseConnectionPropertiesAsync(string connectionPath)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return DatabaseConnectionService.GetDatabaseConnectionProperties(connectionPath);
        }
        catch (COMException e)
        {
          throw TranslateException(e);
        }
      });
    }
    /// <summary>
    /// The caller owns userPW; this method neither copies nor frees it, so it must stay valid until
    /// the returned task completes.
    /// </summary>
    internal static Task<string[]> GetDatabaseConnectionPropertiesWithConnectionInfoAsync(string dbPlatform,
                      string databaseName, string serverName, string username, IntPtr userPW, int authType)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return DatabaseConnectionService.GetDatabaseConnectionPropertiesWithConnectionInfo(dbPlatform, databaseName, serverName, username, userPW, authType);
        }
        catch (COMException e)
        {
          throw TranslateException(e);
        }
      });
    }
    /// <summary>
    /// Awaits the raw "name=value" property strings and hands them to the shared utility for
    /// conversion into a dictionary.
    /// </summary>
    internal static async Task<IDictionary<string, string>> GetDatabaseConnectionPropertyDictionaryAsync(string connectionPath)
    {
      var properties = await GetDatabaseConnectionPropertiesAsync(connectionPath);
      return DatabaseConnectionUtil.ConvertDatabaseConnectionPropertiesArraytToDictionary(properties);
    }
    internal static Task<string[]> GetDatabasePropertiesAsync(string connectionPath)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return DatabaseConnectionService.GetDatabaseProperties(connectionPath);
        }
        catch (COMException e)
        {
          throw TranslateException(e);
        }
      });
    }
    internal static Task<IDatabaseInstanceListInterop[]> GetGeoDatabaseConnectionPropertiesArrayAsync(
                                            string connectionPath, long versionType)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return DatabaseConnectionService.GetGeoDatabaseConnectionProperties(connectionPath, versionType);
        }
        catch (COMException e)
        {
          throw TranslateException(e);
        }
      });
    }
    /// <summary>
    /// Here the BSTR is created inside the queued task, so the SecureString must still be usable
    /// when the task runs, unlike AddDatabaseConnectionAsync.
    /// </summary>
    internal static Task<IDatabaseInstanceListInterop[]> GetGeoDatabaseConnectionPropertiesArrayWithConnectionInfoAsync(
                          string dbPlatform, string databaseName, string serverName, string username, 
                          SecureString password, int authType, long versionType, string versionName, string instanceName)
    {
      return QueuedTask.Run(() =>
      {
        IntPtr passwordPtr = Marshal.SecureStringToBSTR(password);
        try
        {
          return DatabaseConnectionService.GetGeoDatabaseConnectionPropertiesWithConnectionInfo(dbPlatform, databaseName, serverName, username, passwordPtr, authType, versionType, versionName, instanceName);
        }
        catch (COMException e)
        {
          throw TranslateException(e);
        }
        finally
        {
          Marshal.ZeroFreeBSTR(passwordPtr);
        }
      });
    }
    /// <summary>
    /// Checks if we can connect as a geodatabase with a .sde connection file
    /// </summary>
    public static bool CanConnectAsGeodatabase(string connectionFileName, bool isRefresh, Progressor progressor)
    {
      // Runs on the calling thread; an empty file name returns false without contacting the
      // service.
      if (string.IsNullOrEmpty(connectionFileName))
        return false;

      try
      {
        return DatabaseConnectionService.GetCanConnectAsGeodatabase(connectionFileName, isRefresh);
      }
      catch (COMException e)
      {
        throw TranslateException(e);
      }
    }
    /// <summary>
    /// Synchronous counterpart of TestDatabaseConnectionAsync; the call blocks until the service
    /// answers.
    /// </summary>
    public static bool TestDatabaseConnection(string connectionFileName, bool isRefresh, Progressor progressor)
    {
      if (string.IsNullOrEmpty(connectionFileName))
        return false;

      try
      {
        return DatabaseConnectionService.TestDatabaseConnection(connectionFileName, isRefresh);
      }
      catch (COMException e)
      {
        throw TranslateException(e);
      }
    }
    public static Task<bool> TestDatabaseConnectionAsync(string connectionFileName, bool isRefresh, Progressor progressor)
    {
      // Returns an already completed false task, so nothing is queued for an empty name.
      if (string.IsNullOrEmpty(connectionFileName))
        return Task.FromResult(false);

      return QueuedTask.Run(() =>
      {
        try
        {
          return DatabaseConnectionService.TestDatabaseConnection(connectionFileName, isRefresh);
        }
        catch (COMException e)
        {
          throw TranslateException(e);
        }
      }, progressor);
    }
    public static Task RenameConnectionAsync(string connectionFileName, string connectionTypeID, string newName, Progressor progressor)
    {
      // If any argument is missing, a completed task is returned and nothing is renamed.
      if (string.IsNullOrEmpty(connectionFileName) ||
           string.IsNullOrEmpty(connectionTypeID) ||
            string.IsNullOrEmpty(newName) )
        return Task.FromResult(0);

      return QueuedTask.Run(() =>
      {
        RenameConnection(connectionFileName, connectionTypeID, newName);
      }, progressor);
    }
    public static void RenameConnection(string connectionFileName, string connectionTypeID, string newName)
    {
      if (string.IsNullOrEmpty(connectionFileName) ||
           string.IsNullOrEmpty(connectionTypeID) ||
            string.IsNullOrEmpty(newName))
        return;

      try
      {
        DatabaseConnectionService.RenameConnection(connectionFileName, connectionTypeID, newName);
      }
      catch (COMException e)
      {
        // SourceUI 2 drops the generic connection-error prefix from the message of a
        // connection-range error.
        throw TranslateException(e, 2);
      }
    }
    internal static Task<IDatabaseConnectionInfoListInterop> GetConnectedUsersInfoArrayAsync(string connectionPath)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return DatabaseConnectionService.GetDatabaseConnectionInfo(connectionPath);
        }
        catch (COMException e)
        {
          throw TranslateException(e);
        }
      });
    }
    internal static Task<IDatabaseLockInfoListInterop> GetDatabaseLocksInfoArrayAsync(string connectionPath)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return DatabaseConnectionService.GetDatabaseLocksInfo(connectionPath);
        }
        catch (COMException e)
        {
          throw TranslateException(e);
        }
      });
    }
    internal static Task<IDatabaseGdbVersionHistoryInfoListInterop> GetGeodatabaseVersionHistoryInfoArrayAsync(string connectionPath)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return DatabaseConnectionService.GetGeodatabaseVersionHistoryInfo(connectionPath);
        }
        catch (COMException e)
        {
          throw TranslateException(e);
        }
      });
    }
    /// <summary>
    /// Ends the given session on the database behind the connection file; failures are translated
    /// with the default message.
    /// </summary>
    internal static Task OnDisconnectAsync(string connectionPath, int sessionID)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          DatabaseConnectionService.DisconnectUser(connectionPath, sessionID);
        }
        catch (COMException e)
        {
          throw TranslateException(e);
        }
      });
    }
    internal static Task RemoveBranchLockAsync(string connectionPath, string sessionID, int branchID, string lockType, string lockMode)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          DatabaseConnectionService.RemoveBranchLock(connectionPath, sessionID, branchID, lockType, lockMode);
        }
        catch (COMException e)
        {
          throw TranslateException(e);
        }
      });
    }
    internal static Task OnSetConnectionStatusAsync(string connectionPath, bool connectionStatus)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          DatabaseConnectionService.SetConnectionStatus(connectionPath, connectionStatus);
        }
        catch (COMException e)
        {
          throw TranslateException(e);
        }
      });
    }
    internal static Task SetEditorTrackingRealmAsync(string connectionPath, string realm)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          DatabaseConnectionService.SetEditorTrackingRealm(connectionPath, realm);
        }
        catch (COMException e)
        {
          throw TranslateException(e);
        }
      });
    }
    internal static Task<string[]> GetConfigKeywordListAsync(int repositoryId, string connectionFileName, Progressor progressor)
    {

      return QueuedTask.Run(() =>
      {
        try
        {
          return DatabaseConnectionService.GetConfigKeywordList(connectionFileName);
        }
        catch (COMException e)
        {
          // SourceUI 3 drops the generic prefix, as for rename and paste.
          throw TranslateException(e, 3);
        }
      }, progressor);
    }
    internal static Task<string[]> GetNameMappingMultipleAsync(int repositoryId, string[] sourceName, string[] sourceType, string sourcePath, string destinationPath, string targetFeatureDatasetName)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return DatabaseConnectionService.GetNameMappingMultiple(sourceName, sourceType, sourcePath, destinationPath, targetFeatureDatasetName);
        }
        catch (COMException e)
        {
          throw TranslateException(e, 3);
        }
      });
    }
    internal static Task<string> GetDatabaseTimeAsync(string connectionPath)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return DatabaseConnectionService.GetDatabaseTime(connectionPath);
        }
        catch (COMException e)
        {
          throw TranslateException(e);
        }
      });
    }
    internal static Task<string> GetDatabaseDefaultVersionNameAsync(string connectionPath, long versionType)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return DatabaseConnectionService.GetDatabaseDefaultVersionName(connectionPath, versionType);
        }
        catch (COMException e)
        {
          throw TranslateException(e);
        }
      });
    }
    /// <summary>
    /// Copies or moves the source items into the destination through the service, using the same
    /// progressor as the caller.
    /// </summary>
    internal static Task PasteAsync(string[] sourcePaths, string[] typeIDs, string destPath, string typeID, bool isMove, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          // Exceptions thrown from the COMException handler are not caught by the later catch
          // (Exception) clause, because catch clauses guard only the try block.
          DatabaseConnectionService.Paste(sourcePaths, typeIDs, destPath, typeID, isMove);
        }
        catch (COMException e)
        {
          // The paste-failure HRESULT becomes InvalidMoveException, so callers can tell it apart
          // from connection errors.
          if (e.ErrorCode == E_GDB_PASTE_FAILURE)
            throw new ArcGIS.Desktop.Internal.Core.InvalidMoveException(e.Message);

          throw TranslateException(e, 3);
        }
        catch (Exception e) {
          // Any non-COM failure reaches the caller as a base Exception carrying only the original
          // message.
          throw new Exception(e.Message);
        }
      }, progressor);
    }
    internal static Task<string[]> GetNoSQLDatabaseConnectionPropertiesAsync(string connectionPath)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return DatabaseConnectionService.GetNoSQLDatabaseConnectionProperties(connectionPath);
        }
        catch (COMException e)
        {
          throw TranslateException(e);
        }
      });
    }
    /// <summary>
    /// Splits each "name=value" string at its first '='. For example "Port=9200" gives key "Port"
    /// and value "9200", and "a=b=c" gives key "a" and value "b=c". A null array gives an empty
    /// dictionary.
    /// </summary>
    internal static async Task<IDictionary<string, string>> GetNoSQLDatabaseConnectionPropertyDictionaryAsync(string connectionPath)
    {
      var properties = await GetNoSQLDatabaseConnectionPropertiesAsync(connectionPath);
      IDictionary<string, string> dict = new Dictionary<string, string>();
      if (properties == null)
        return dict;

      foreach (var prop in properties)
      {
        string[] split = new string[] { string.Empty, string.Empty };
        
        int idx = prop.IndexOf("="); // Find the first '='.
        // idx > 0 skips strings with no '=' (idx -1) and strings whose key would be empty (idx 0),
        // such as "=x".
        if (idx > 0)
        {
          split[1] = prop.Remove(0, idx + 1); // value on right side of '='
          split[0] = prop.Remove(idx); // property on left side of '='

          // The indexer is used instead of Add, so a repeated key overwrites the earlier value
          // rather than throwing.
          dict[split[0]] = split[1];
        }
      }
      return dict;
    }
    #endregion

    /// <summary>
    /// SourceUI picks the message form: 1 adds list-database text, 2 to 4 drop the generic prefix,
    /// and any other value keeps the default prefix. The callback returns null for HRESULTs outside
    /// both ranges, so no DatabaseConnectionException is built for them.
    /// </summary>
    internal static Exception TranslateException(Exception e, int SourceUI = 0)
    {
      return ExceptionTranslator.Translate(e, (hr) =>
      {
        // && binds tighter than ||, so this tests two separate inclusive ranges; for example
        // -2147196000 lies between -2147196928 and -2147194881 and matches the second one.
        if (hr >= DatabaseConnectionException.E_DBMS_AO_CONNECTION_MIN_ERROR && hr <= DatabaseConnectionException.E_DBMS_AO_CONNECTION_MAX_ERROR ||
                hr >= DatabaseConnectionException.E_DBMS_CONNECTION_MIN_ERROR && hr <= DatabaseConnectionException.E_DBMS_CONNECTION_MAX_ERROR)
        {
          // The result reads as the generic connection error, a newline, the list error, another
          // newline, then the driver message and a period.
          if (SourceUI == 1)
            return new DatabaseConnectionException(hr, e, Internal.Catalog.DatabaseConnections.DatabaseConnectionViewRes.AddDatabaseListErrorDBMS + "\n");

          // Supress the generic message if caller will display more useful message
          if (SourceUI == 2 || SourceUI == 3 || SourceUI == 4)
            return new DatabaseConnectionException(hr, e, true);

          // SourceUI 0 and any value not handled above get the generic prefix.
          return new DatabaseConnectionException(hr, e);
        }
        return null;
      });
    }

    /// <summary>
    /// Each constructor builds its message text and sets HResult to the translated code so callers
    /// can still test the code.
    /// </summary>
    [global::System.Serializable]
    internal class DatabaseConnectionException : Exception
    {
      #region Constructors
      /// <summary>
      /// Inclusive bounds compared with the int HRESULT, which is widened to long for the
      /// comparison.
      /// </summary>
      internal const long E_DBMS_AO_CONNECTION_MIN_ERROR = -2147220991;
      internal const long E_DBMS_AO_CONNECTION_MAX_ERROR = -2147208558;
      internal const long E_DBMS_CONNECTION_MIN_ERROR = -2147196928;
      internal const long E_DBMS_CONNECTION_MAX_ERROR = -2147194881;

      /// <summary>
      /// Message is the generic error text, a newline, then the inner message plus ".".
      /// </summary>
      internal DatabaseConnectionException(int code, Exception inRExp)
          : base(Internal.Catalog.DatabaseConnections.DatabaseConnectionViewRes.DatabaseConnectionError + "\n" + inRExp.Message + ".")
      {
        this.HResult = code;
      }
      /// <summary>
      /// Chosen by passing a bool; either value gives the inner message plus "." with no prefix.
      /// </summary>
      internal DatabaseConnectionException(int code, Exception inRExp, bool supressLocalConnectionError = true)
          : base(inRExp.Message + ".")
      {
        this.HResult = code;
      }
      /// <summary>
      /// SourceUIError is placed between the generic text and the inner message, so it should end
      /// in its own separator.
      /// </summary>
      internal DatabaseConnectionException(int code, Exception inRExp, string SourceUIError)
          : base(Internal.Catalog.DatabaseConnections.DatabaseConnectionViewRes.DatabaseConnectionError + "\n" + SourceUIError + inRExp.Message + ".")
      {
        this.HResult = code;
      }

      #endregion Constructors
    }
    #region IDisposable
    /// <summary>
    /// The finalizer still unadvises the service if Dispose was never called.
    /// </summary>
    ~DatabaseConnectionManager()
    {
      this.Dispose(false);
    }

    public void Dispose()
    {
      this.Dispose(true);
    }

    private bool _disposed = false;
    /// <summary>
    /// The flag makes repeat calls no-ops; unadvising uses the static service, so disposing this
    /// instance cuts the callback link for the whole manager.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (!this._disposed)
      {
        this._disposed = true;

        // unadvise server for events
        var desktopSrv = _databaseConnectionService as ArcGIS.Desktop.Internal.Framework.Utilities.IDesktopServiceRegisterSync;
        if (desktopSrv != null)
          desktopSrv.Unadvise();

        // Clearing the static field makes the next DatabaseConnectionService access find the
        // service again and advise a new manager in place of this disposed one.
        _databaseConnectionService = null;

        // Only the explicit Dispose() path suppresses finalization; the finalizer path has no need
        // to.
        if (disposing)
          GC.SuppressFinalize(this);
      }
    }
    #endregion //IDisposable

    #region IItemCrawlerSync
    /// <summary>
    /// All five search-crawler callbacks throw NotSupportedException, so this class serves that
    /// interface only for the connection callbacks below.
    /// </summary>
    public void OnSearchStart(string token)
    {
      throw new NotSupportedException();
    }

    public void OnSearchComplete(string token)
    {
      throw new NotSupportedException();
    }

    public bool OnSearchResult(string token, string[] addedItems, bool bBrowsingFileMode)
    {
      throw new NotSupportedException();
    }

    public void OnRemoveStaleSearchResult(string token, string[] removedItems)
    {
      throw new NotSupportedException();
    }

    public void OnSearchCanceled(string token)
    {
      throw new NotSupportedException();
    }
    /// <summary>
    /// Called by the service when it needs credentials. It blocks on the UI dispatcher until the
    /// dialog closes, then returns a BSTR holding "user/password", or "Cancelled" when the dialog
    /// is dismissed. The BSTR is not freed here, so whoever receives the pointer owns it.
    /// </summary>
    public IntPtr RequestSdeConnectionProperties(string serverName, string databasePlatform, int authenticationType, string databaseName, string userName, string connFilePath)
    {
      SecureString userCredential = new SecureString();

      System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
      {
        // The newer connections dialog is used unless the registry setting asks for the old one.
        if (CheckRegistryForShowNewDatabaseConnectionUISetting())
        {
          string dbPlatform = string.Empty;
          // Matching is by substring in this order, and the first hit wins; an unrecognized
          // platform leaves an empty display name for the dialog.
          if (databasePlatform.Contains("sqlserver"))
            dbPlatform = "SQL Server";
          else if (databasePlatform.Contains("postgresql"))
            dbPlatform = "PostgreSQL";
          else if (databasePlatform.Contains("oracle"))
            dbPlatform = "Oracle";
          else if (databasePlatform.Contains("db2"))
            dbPlatform = "DB2";
          else if (databasePlatform.Contains("snowflake"))
            dbPlatform = "Snowflake";
          else if (databasePlatform.Contains("redshift"))
            dbPlatform = "Redshift";
          else if (databasePlatform.Contains("bigquery"))
            dbPlatform = "BigQuery";
          else if (databasePlatform.Contains("hana"))
            dbPlatform = "SAP HANA";
          else if (databasePlatform.Contains("dameng"))
            dbPlatform = "Dameng";
          else if (databasePlatform.Contains("elasticsearch"))
            dbPlatform = "Elasticsearch";
          else if (databasePlatform.Contains("opensearch"))
            dbPlatform = "OpenSearch";
          else if (databasePlatform.Contains("teradata"))
            dbPlatform = "Teradata";

          var cdvm = new ConnectionsDialogViewModel(serverName, dbPlatform, authenticationType, databaseName, userName, connFilePath, null, null, null, 3);

          var ndcvm = cdvm.NewDatabaseConnectionDialogViewModel;

          Internal.Framework.DialogManager.ShowDialog(cdvm);

          // Cancel, close, or both name and password empty count as cancelled; a name with an
          // empty password, or the reverse, is accepted.
          if (cdvm.DialogResult == null || cdvm.DialogResult == false || (ndcvm.UserName.Length == 0 && ndcvm.UserPassword.Length == 0))
          {
            userCredential = ToSecureString("Cancelled");
            return;
          }

          // For user "gis" and password "pw" the returned text is "gis/pw".
          userCredential = ToSecureString(ndcvm.UserName + "/" + SecureStringToString(ndcvm.UserPassword));

          IntPtr userPW = IntPtr.Zero;
          try
          {
            userPW = Marshal.SecureStringToBSTR(ndcvm.UserPassword);
            // In this branch only, the new credentials are also written back to the connection
            // file; a failure is only traced, so the caller still gets the credentials.
            DatabaseConnectionService.UpdateDatabaseConnectionCredentials(connFilePath, ndcvm.UserName, userPW);
          }
          catch (Exception exc)
          {
            Trace.WriteLine("Failed to write the new user and password to the connection file: " + exc.Message);
          }
          finally
          {
            if (userPW != IntPtr.Zero)
              Marshal.ZeroFreeBSTR(userPW);
          }
        }
        else
        {
          // Older dialog path. The platform checks are independent ifs, so every one that matches
          // is applied in turn.
          var dcdvm = new DatabaseConnectionDialogViewModel();

          dcdvm.DBMSInstance = serverName;
          if (databasePlatform.Contains("sqlserver"))
          {
            dcdvm.DatabasePlatform = "SQL Server";
            dcdvm.DatabaseName = databaseName;
            dcdvm.ProcessSQLServerInstance(serverName);
          }
          if (databasePlatform.Contains("postgresql"))
          {
            dcdvm.DatabasePlatform = "PostgreSQL";
            dcdvm.DatabaseName = databaseName;
            dcdvm.DBMSInstance = serverName;
          }
          if (databasePlatform.Contains("oracle"))
          {
            dcdvm.DatabasePlatform = "Oracle";
            dcdvm.DatabaseName = string.Empty;
            dcdvm.DBMSInstance = serverName;
          }
          if (databasePlatform.Contains("db2"))
          {
            dcdvm.DatabasePlatform = "DB2";
            dcdvm.DatabaseName = string.Empty;
            dcdvm.DBMSInstance = serverName;
          }
          if (databasePlatform.Contains("snowflake"))
          {
            dcdvm.DatabasePlatform = "Snowflake";
            dcdvm.ParseSnowflakeInstance(serverName);
          }
          if (databasePlatform.Contains("redshift"))
          {
            dcdvm.DatabasePlatform = "Redshift";
            dcdvm.ParseRedshiftInstance(serverName);
          }
          // Auth codes map as follows: 1 is database authentication (user authentication for
          // Snowflake) and also prefills the user name, 2 is OS authentication, and 3, 6 and 7 are
          // the three Azure variants. Any other code leaves the dialog's default.
          if (authenticationType == 1 || authenticationType == 2)
          {
            if (authenticationType == 1)
            {
              if (databasePlatform.Contains("snowflake"))
                dcdvm.AuthenticationType = DatabaseConnectionViewRes.UserAuthentication;
              else
                dcdvm.AuthenticationType = DatabaseConnectionViewRes.DBAuthentication;

              if (!string.IsNullOrEmpty(userName))
                dcdvm.UserName = userName;
            }
            else
              dcdvm.AuthenticationType = DatabaseConnectionViewRes.OSAuthentication;
          }
          if (authenticationType == 3 || authenticationType == 6 || authenticationType == 7)
          {
            if (authenticationType == 3)
              dcdvm.AuthenticationType = DatabaseConnectionViewRes.AzureActiveDirectoryMFAAuthentication;
            else if (authenticationType == 6)
              dcdvm.AuthenticationType = DatabaseConnectionViewRes.AzureActiveDirectoryPasswordAuthentication;
            else
              dcdvm.AuthenticationType = DatabaseConnectionViewRes.AzureActiveDirectoryIntegratedAuthentication;
          }

          // Locks the connection settings so the user can only supply credentials for the
          // connection the service asked about.
          dcdvm.UpdateConnectionPropertiesEnabled = false;
          dcdvm.DatabasePlatformEnabled = false;
          dcdvm.DBMSInstanceEnabled = false;
          dcdvm.AuthenticationTypeEnabled = false;
          // The list-databases control is shown only where the platform supports it, but it is
          // disabled just below either way.
          if (dcdvm.CanListDatabases())
            dcdvm.ListDatabasesIsVisible = true;
          else
            dcdvm.ListDatabasesIsVisible = false;
          dcdvm.ListDatabasesEnabled = false;
          dcdvm.SaveCredentialEnabled = false;
          dcdvm.SaveCredential = false;
          dcdvm.IsCallbackCall = true;


          Internal.Framework.DialogManager.ShowDialog(dcdvm);

          // Same cancel rule as the newer dialog. This branch does not write the credentials back
          // to the connection file.
          if (dcdvm.DialogResult == null || dcdvm.DialogResult == false || (dcdvm.UserName.Length == 0 && dcdvm.UserPassword.Length == 0))
          {
            userCredential = ToSecureString("Cancelled");
            return;
          }

          userCredential = ToSecureString(dcdvm.UserName + "/" + SecureStringToString(dcdvm.UserPassword));
        }
      }));

      return Marshal.SecureStringToBSTR(userCredential);
    }
    /// <summary>
    /// Asks the user for a new password when the service reports one is needed, and returns a BSTR
    /// that holds the new password, or an empty string on cancel. As above, the caller owns the
    /// returned pointer.
    /// </summary>
    public IntPtr RequestSdeNewPassword(string serverName, string databasePlatform, string userName, string userPassword, 
            bool OSA, string databaseName, string passwordMessage)
    {
      SecureString newPassword = new SecureString();

      System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
      {
        ChangePasswordDialogViewModel cpdvm = new ChangePasswordDialogViewModel();
        if (databasePlatform.Contains("sqlserver"))
        {
          cpdvm.DatabasePlatform = "SQL Server";
          cpdvm.DatabaseName = databaseName;
        }
        if (databasePlatform.Contains("postgresql"))
        {
          cpdvm.DatabasePlatform = "PostgreSQL";
          cpdvm.DatabaseName = databaseName;
        }
        if (databasePlatform.Contains("oracle"))
        {
          cpdvm.DatabasePlatform = "Oracle";
          cpdvm.DatabaseName = string.Empty;
        }
        if (databasePlatform.Contains("db2"))
        {
          cpdvm.DatabasePlatform = "DB2";
          cpdvm.DatabaseName = string.Empty;
        }
        if (!OSA)
        {
          cpdvm.AuthenticationType = DatabaseConnectionViewRes.DBAuthentication;
        }
        else
        {
          cpdvm.AuthenticationType = DatabaseConnectionViewRes.OSAuthentication;
        }

        if (_serverConnectionManager == null)
          _serverConnectionManager = new ServerConnectionManager();
        // The stored password arrives encoded and is decrypted so that the old-password field can
        // be prefilled.
        string password = _serverConnectionManager.PasswordDecodeDecrypt(userPassword);
        cpdvm.UserPassword.Clear();
        cpdvm.UserPassword = ToSecureString(password);
        cpdvm.DBMSInstance = serverName;
        cpdvm.UserName = userName;
        // This assignment runs after the platform checks, so the passed databaseName wins over the
        // empty names set for Oracle and DB2.
        cpdvm.DatabaseName = databaseName;
        cpdvm.PasswordMessage = passwordMessage;


        // Shows the database-name label and field when a name is present, and collapses them
        // otherwise.
        if (!string.IsNullOrWhiteSpace(cpdvm.DatabaseName) || cpdvm.DatabaseName.Length > 0)
        {
          cpdvm.IsDatabaseNameLabelVisibile = "Vissible";
          cpdvm.IsDatabaseNameVisibile = "Vissible";
        }
        else
        {
          cpdvm.IsDatabaseNameLabelVisibile = "Collapsed";
          cpdvm.IsDatabaseNameVisibile = "Collapsed";
        }

        cpdvm.OldPasswordEnabled = true;
        cpdvm.NewPasswordEnabled = true;
        cpdvm.ConfirmNewPasswordEnabled = true;
        // Called after every field is filled in, so that the OK state reflects the prefilled
        // values.
        cpdvm.SetOKStatus();
        Internal.Framework.DialogManager.ShowDialog(cpdvm);
        if (cpdvm.DialogResult == null || cpdvm.DialogResult == false || cpdvm.NewPassword.Length == 0)
        {
          newPassword = ToSecureString(string.Empty);
          return;
        }

        newPassword = ToSecureString(SecureStringToString(cpdvm.NewPassword));
      }));
      return Marshal.SecureStringToBSTR(newPassword);
    }
    /// <summary>
    /// Returns the chosen license file path, or "Cancelled" when the dialog is dismissed or no file
    /// name was entered.
    /// </summary>
    public string RequestEnterpriseLicenseFile()
    {
      string NewLicenseFileName = string.Empty;
      string cancelTextString = "Cancelled";
      System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
      {
        AuthorizationFileDialogViewModel cfdvm = new AuthorizationFileDialogViewModel();

        Internal.Framework.DialogManager.ShowDialog(cfdvm);
        if (cfdvm.DialogResult == null || cfdvm.DialogResult == false || cfdvm.NewLicenseFileName.Length == 0)
        {
          NewLicenseFileName = cancelTextString;
          return;
        }

        NewLicenseFileName = cfdvm.NewLicenseFileName;
      }));
      return NewLicenseFileName;
    }

    public void SetProjectPasswordChanged()
    {
      Project.Current.SetProjectPasswordChanged();
    }

    /// <summary>
    /// Copies the string one character at a time; a null argument throws inside foreach, and the
    /// result is left writable.
    /// </summary>
    public static System.Security.SecureString ToSecureString(string str)
    {
      SecureString secureString = new SecureString();
      secureString.Clear();
      foreach (char c in str)
      {
        secureString.AppendChar(c);
      }

      return secureString;
    }
    /// <summary>
    /// A null value gives an empty string; otherwise the text is read through a temporary BSTR that
    /// is zeroed and freed in finally, so only the managed copy remains.
    /// </summary>
    public static string SecureStringToString(SecureString value)
    {
      if (value == null) return string.Empty;

      IntPtr valuePtr = IntPtr.Zero;
      try
      {
        valuePtr = Marshal.SecureStringToBSTR(value);
        return System.Runtime.InteropServices.Marshal.PtrToStringUni(valuePtr);
      }
      finally
      {
        System.Runtime.InteropServices.Marshal.ZeroFreeBSTR(valuePtr);
      }
    }
    #endregion

    #region Dialog methods
    /// <summary>
    /// UI overload: instead of throwing, it shows the failure in a message box and returns false.
    /// </summary>
    public static async Task<bool> TestDatabaseConnectionAsync(string connectionPath, bool isRefresh)
    {
      bool canConnectToDatabase = false;
      using (ProgressorSource progSource = new ProgressorSource(Resources.ConnectingProgressorTitle, false))
      {
        // On refresh no progress is shown; otherwise the "connecting" progressor from this source
        // is used.
        var prog = isRefresh ? Progressor.None : progSource.Progressor;
        try
        {
          canConnectToDatabase = await TestDatabaseConnectionAsync(connectionPath, isRefresh, prog);

        }
        catch (Exception exc)
        {
          Internal.Framework.DialogManager.ShowMessageBox(Internal.Catalog.DatabaseConnections.DatabaseConnectionViewRes.FailedConnectionMessage
                    + "\n\n" + exc.Message, Internal.Catalog.DatabaseConnections.DatabaseConnectionViewRes.ConnectionError,
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        }
      }
      return canConnectToDatabase;
    }

    /// <summary>
    /// Blocking version of the overload above, with the same message-box handling.
    /// </summary>
    public static bool TestDatabaseConnection(string connectionPath, bool isRefresh)
    {
      bool canConnectToDatabase = false;
      using (ProgressorSource progSource = new ProgressorSource(Resources.ConnectingProgressorTitle, false))
      {
        var prog = isRefresh ? Progressor.None : progSource.Progressor;
        try
        {
          canConnectToDatabase = TestDatabaseConnection(connectionPath, isRefresh, prog);

        }
        catch (Exception exc)
        {
          Internal.Framework.DialogManager.ShowMessageBox(Internal.Catalog.DatabaseConnections.DatabaseConnectionViewRes.FailedConnectionMessage
                    + "\n\n" + exc.Message, Internal.Catalog.DatabaseConnections.DatabaseConnectionViewRes.ConnectionError,
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        }
      }
      return canConnectToDatabase;
    }

    /// <summary>
    /// Returns false (old UI) only when the value exists and is greater than zero; a missing key or
    /// value, or 0, gives true. A non-numeric value makes Convert.ToInt32 throw.
    /// </summary>
    public static bool CheckRegistryForShowNewDatabaseConnectionUISetting()
    {
      RegistryKey ck = Registry.CurrentUser.OpenSubKey("SOFTWARE\\ESRI\\" + Internal.Framework.FrameworkApplication.ProductID + "\\Settings\\");
      if (ck != null)
      {
        object oldConnection = ck.GetValue("ShowOldDatabaseConnectionUI");
        ck.Close();
        if ((oldConnection != null) && (Convert.ToInt32(oldConnection) > 0))
          return false;
      }
      return true;
    }

    /// <summary>
    /// Service authentication with a token sets a key-file credential, user authentication with a
    /// token returns an empty array without querying, and anything else queries with type -1 and no
    /// credential.
    /// </summary>
    public string[] GetBigQueryProjectIDList(string authType, string refreshToken)
    {
      ObservableCollection<string> projList = new ObservableCollection<string>();
      string[] projIDList;

      CDWInterface cdw = new CDWInterface();
      if (_serverConnectionManager == null)
        _serverConnectionManager = GeoDatabaseModule.Current.ServerConnectionManager;

      string refreshTokenDecrepted = _serverConnectionManager.PasswordDecodeDecrypt(refreshToken);

      if (authType.Equals("BIGQUERY_SERVICE_AUTHENTICATION") && !string.IsNullOrWhiteSpace(refreshTokenDecrepted))
      {
        cdw.AuthenticationType = 0;
        cdw.SetCredential(GetKeyFileValue(refreshTokenDecrepted));
      }
      else if (authType.Equals("BIGQUERY_USER_AUTHENTICATION") && !string.IsNullOrWhiteSpace(refreshTokenDecrepted))
      {
        projIDList = System.Array.Empty<string>();
        return projIDList;
      }
      else
      {
        cdw.AuthenticationType = -1;
        cdw.SetCredential(string.Empty);
      }
      // No project is set on the client before the project list is fetched.
      cdw.SetClient(null);
      projList = cdw.GetProjectList();

      // The observable collection is copied into a plain array; an empty list returns Array.Empty.
      int projCount = projList.Count();
      if (projCount > 0)
      {
        projIDList = new string[projCount];
        for (int i = 0; i < projCount; i++)
        {
          projIDList[i] = projList[i];
        }
      }
      else
        projIDList = System.Array.Empty<string>();

      return projIDList;
    }

    /// <summary>
    /// Follows the same authentication rules as GetBigQueryProjectIDList, but binds the client to
    /// projectID before listing datasets.
    /// </summary>
    public string[] GetBigQueryDatasetList(string authType, string refreshToken, string projectID)
    {
      ObservableCollection<string> dsList = new ObservableCollection<string>();
      string[] dsIDList;

      CDWInterface cdw = new CDWInterface();
      if (_serverConnectionManager == null)
        _serverConnectionManager = GeoDatabaseModule.Current.ServerConnectionManager;

      string refreshTokenDecrepted = _serverConnectionManager.PasswordDecodeDecrypt(refreshToken);

      if (authType.Equals("BIGQUERY_SERVICE_AUTHENTICATION") && !string.IsNullOrWhiteSpace(refreshTokenDecrepted))
      {
        cdw.AuthenticationType = 0;
        cdw.SetCredential(GetKeyFileValue(refreshTokenDecrepted));
      }
      else if (authType.Equals("BIGQUERY_USER_AUTHENTICATION") && !string.IsNullOrWhiteSpace(refreshTokenDecrepted))
      {
        dsIDList = System.Array.Empty<string>();
        return dsIDList;
      }
      else
      {
        cdw.AuthenticationType = -1;
        cdw.SetCredential(string.Empty);
      }
      cdw.SetClient(projectID);
      dsList = cdw.GetDatasetsList();

      int dsCount = dsList.Count;
      if (dsCount > 0)
      {
        dsIDList = new string[dsCount];
        for (int i = 0; i < dsCount; i++)
        {
          dsIDList[i] = dsList[i];
        }
      }
      else
        dsIDList = System.Array.Empty<string>();

      return dsIDList;
    }

    /// <summary>
    /// Unlike the listing methods, user authentication here passes the decrypted token as the
    /// credential with type 1. The method returns whatever the load call returns.
    /// </summary>
    public int LoadParquetFile(string authType, string refreshToken, string projectID, string datasetName, string tableName, string parquetFilePath)
    {
      CDWInterface cdw = new CDWInterface();
      if (_serverConnectionManager == null)
        _serverConnectionManager = GeoDatabaseModule.Current.ServerConnectionManager;

      string refreshTokenDecrepted = _serverConnectionManager.PasswordDecodeDecrypt(refreshToken);

      if (authType.Equals("BIGQUERY_SERVICE_AUTHENTICATION") && !string.IsNullOrWhiteSpace(refreshTokenDecrepted))
      {
        cdw.AuthenticationType = 0;
        cdw.SetCredential(GetKeyFileValue(refreshTokenDecrepted));
      }
      else if (authType.Equals("BIGQUERY_USER_AUTHENTICATION") && !string.IsNullOrWhiteSpace(refreshTokenDecrepted))
      {
        cdw.AuthenticationType = 1;
        cdw.SetCredential(refreshTokenDecrepted);
      }
      else
      {
        cdw.AuthenticationType = -1;
        cdw.SetCredential(string.Empty);
      }
      cdw.SetClient(projectID);
      // The dataset is set as the default so that tableName is resolved within it.
      cdw.SetDefaultDataset(datasetName);
      return cdw.LoadFromParquetFile(tableName, parquetFilePath);
    }

    /// <summary>
    /// Expects a single "KeyFile=..." pair. Any other key, a missing '=', or an empty or whitespace
    /// input gives an empty string.
    /// </summary>
    internal string GetKeyFileValue(string keyFile)
    {
      string keyFileValue = string.Empty;

      if (string.IsNullOrWhiteSpace(keyFile))
        return keyFileValue;

      string[] split = new string[] { string.Empty, string.Empty };
      System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();
      int idx = keyFile.IndexOf("="); // Find the first '='.
      if (idx > 0)
      {
        split[1] = keyFile.Remove(0, idx + 1); // value on right side of '='
        split[0] = keyFile.Remove(idx); // property on left side of '='
        dict[split[0]] = split[1];
        if (dict.ContainsKey("KeyFile"))
          keyFileValue = dict["KeyFile"];
        // Remove leading { and closing }
        idx = keyFileValue.IndexOf("{");
        // Without a '{' the value is returned as is; otherwise everything up to and including the
        // first '{' is removed, and then the tail is cut starting one character before the last
        // '}'.
        if (idx >= 0)
        {
          keyFileValue = keyFileValue.Remove(0, idx + 1);
          idx = keyFileValue.LastIndexOf("}");
          if (idx > 0)
            keyFileValue = keyFileValue.Remove(idx - 1);
        }
      }
      return keyFileValue;
    }

    #endregion
  }
}
