/*
 * Adapts a native workflow configuration service for managed callers. Most members pass straight
 * through, while the user, status, hold-type, property and version queries run on QueuedTask.Run
 * and turn native two-dimensional object arrays or UserStruct values into managed models. A native
 * COMException is logged; the user error codes checked in each method are raised as
 * InvalidUserException, and any other code is rethrown unchanged. Advise registers this wrapper
 * with the native service and stores a managed parent sync, and the On... callback methods forward
 * each notification to that parent after converting ids or user structs, so callbacks rely on
 * Advise having run first.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Workflow.Models.SupportClasses;
using ArcGIS.Desktop.Workflow;
using ArcGIS.Desktop.Workflow.Exceptions;
using ArcGIS.Desktop.Workflow.Models.ConfigItems;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using JobStatus = ArcGIS.Desktop.Workflow.Models.JobModels.JobStatus;
using ArcGIS.Desktop.Workflow.Models.Exceptions;

namespace ServiceContracts.NativeWrappers
{
  /// <summary>
  /// Class wraps around the native code of ConfigurationServiceClass.
  /// Responsible for the communication wrapper and exposing the required methods, properties and verifications.
  /// </summary>
  /// <seealso cref="ServiceContracts.IConfigurationService" />
  /// <seealso cref="ServiceContracts.IConfigurationSyncNative" />
  /// <seealso cref="ArcGIS.Desktop.Internal.Framework.Utilities.IDesktopServiceRegisterSync" />
  /// <seealso cref="IDesktopServiceRegisterSync" />
  internal class ConfigurationServiceWrapper
    : IConfigurationService, IConfigurationSyncNative, IDesktopServiceRegisterSync
  {
    /// <summary>
    /// Managed listener that every IConfigurationSyncNative callback forwards to; Advise sets it
    /// and Unadvise clears it.
    /// </summary>
    private IConfigurationSync parentSync;
    /// <summary>
    /// Native service that every member delegates to; only the constructor assigns it.
    /// </summary>
    private INativeConfigurationService configurationService;

    #region IDesktopServiceRegisterSync Members

    /// <summary>
    /// Registers this wrapper, not pSync, with the native service so native notifications reach the
    /// callback methods below, then keeps pSync as their target. Registration is skipped when the
    /// native object is not an IDesktopServiceRegisterSync, and the parent becomes null when pSync
    /// is not an IConfigurationSync.
    /// </summary>
    public void Advise(object pSync)
    {
      IDesktopServiceRegisterSync nativeConfigurationService = ConfigurationService as IDesktopServiceRegisterSync;
      nativeConfigurationService?.Advise(this);
      parentSync = pSync as IConfigurationSync;
    }

    /// <summary>
    /// Reverses Advise: it unregisters from the native service when that service supports
    /// registration, then clears the parent sync.
    /// </summary>
    public void Unadvise()
    {
      IDesktopServiceRegisterSync nativeConfigurationService = ConfigurationService as IDesktopServiceRegisterSync;
      nativeConfigurationService?.Unadvise();
      parentSync = null;
    }

    #endregion

    private INativeConfigurationService ConfigurationService
    {
      get { return configurationService; }
    }

    /// <summary>
    /// The service is stored without a null check, and every later call goes through it.
    /// </summary>
    public ConfigurationServiceWrapper(INativeConfigurationService svc)
    {
      configurationService = svc;
    }

    #region IConfigurationService Members

    public void AddTaskAssistantWorkflow(string alias, string filePath)
    {
      ConfigurationService.AddTaskAssistantWorkflow(alias, filePath);
    }

    public bool CanUserViewObject(string username, string objectGUID, string objectType)
    {
      return ConfigurationService.CanUserViewObject(username, objectGUID, objectType);
    }

    public bool CanUserViewUIElement(string username, string objectGUID, string propKeyName)
    {
      return ConfigurationService.CanUserViewUIElement(username, objectGUID, propKeyName);
    }

    /// <summary>
    /// The UserInfo is converted before queuing, so only the native create runs on the QueuedTask
    /// thread. A COMException is logged and becomes InvalidUserException when its code is
    /// E_JTXCORE_ERR_OTHER_USER_NAME.
    /// </summary>
    public async Task CreateUser(UserInfo userInfo)
    {
      try
      {
        UserStruct userStruct = GetUserStruct(userInfo);

        await QueuedTask.Run(() =>
        {
          ConfigurationService.CreateUser(userStruct);
        });
      }
      catch (COMException exception)
      {
        Logger.Log(() => string.Format("Failed creating new user '{0}' : {1}", userInfo.UserName, exception.ToString()),
          LogLevel.Error,
          "CreateUser");
        if (exception.ErrorCode == WorkflowErrorCodes.E_JTXCORE_ERR_OTHER_USER_NAME)
        {
          throw new InvalidUserException(exception.Message, exception);
        }
        // A bare throw keeps the original COMException and its stack trace for every other error
        // code.
        throw;
      }
    }

    /// <summary>
    /// Uses the same error mapping as CreateUser, but here E_UNKNOWN_USER is the code turned into
    /// InvalidUserException.
    /// </summary>
    public async Task DeleteUser(string username)
    {
      try
      {
        await QueuedTask.Run(() =>
        {
          ConfigurationService.DeleteUser(username);
        });
      }
      catch (COMException exception)
      {
        Logger.Log(() => string.Format("Failed deleting user '{0}' : {1}", username, exception.ToString()),
          LogLevel.Error,
          "DeleteUser");
        if (exception.ErrorCode == WorkflowErrorCodes.E_UNKNOWN_USER)
        {
          throw new InvalidUserException(exception.Message, exception);
        }
        throw;
      }
    }

    /// <summary>
    /// Unlike the queued members, this and the other void pass-throughs call the native service
    /// directly on the caller's thread.
    /// </summary>
    public void GetActivityTypes()
    {
      ConfigurationService.GetActivityTypes();
    }

    /// <summary>
    /// The returned Task completes when the native call finishes, and no value is passed back.
    /// </summary>
    public Task GetAllGroups()
    {
      return QueuedTask.Run(() =>
      {
        ConfigurationService.GetAllGroups();
      });
    }

    public Task GetAllUsers()
    {
      return QueuedTask.Run(() =>
      {
        ConfigurationService.GetAllUsers();
      });
    }

    /// <summary>
    /// Returns null rather than an empty dictionary when the native service gives no array.
    /// </summary>
    public Task<Dictionary<string, string>> GetConfigurationProperties()
    {
      return QueuedTask.Run(() =>
      {
        string[,] props = ConfigurationService.GetConfigurationProperties();
        if (props == null)
        {
          return null;
        }
        Dictionary<string, string> configurationProperties = new Dictionary<string, string>();
        // Length counts every cell, so dividing by two gives the row count of a key/value table: a
        // 3 by 2 array has Length 6 and yields 3 entries. A repeated key keeps its last value
        // because the indexer overwrites.
        for (int index = 0; index < props.Length / 2; index++)
        {
          string key = props[index, 0];
          string value = props[index, 1];
          configurationProperties[key] = value;
        }

        return configurationProperties;
      });
    }
    public Task<int> GetDatabaseConnectionType()
    {
      return QueuedTask.Run(() => ConfigurationService.GetDatabaseConnectionType());
    }

    public void GetDataWorkspaces()
    {
      ConfigurationService.GetDataWorkspaces();
    }

    public string[] GetDataWorkspaceLogin(string dataWorkspaceID, string username)
    {
      return ConfigurationService.GetDataWorkspaceLogin(dataWorkspaceID, username);
    }
    /// <summary>
    /// Tests the data workspace login.  Returns true if the specified data workspace username and password are valid
    /// </summary>
    /// <param name="strID">The str identifier.</param>
    /// <param name="strUN">The username to the geodatabase.</param>
    /// <param name="strPW">The password.</param>
    /// <param name="encrypted">if set to <c>true</c> [encrypted].</param>
    /// <returns>True if valid username and password to access the geodatabase.</returns>
    public bool TestDataWorkspaceLogin(string strID, string strUN, nint strPW, bool encrypted)
    {
      return ConfigurationService.TestDataWorkspaceLogin(strID, strUN, strPW, encrypted);
    }

    public void AddDataWorkspaceLogin(string dataWorkspaceID, string jtxUsername, string dbUsername, nint password, bool update)
    {
      ConfigurationService.AddDataWorkspaceLogin(dataWorkspaceID, jtxUsername, dbUsername, password, update);
    }

    /// <summary>
    /// The await sits inside the using block, so the progressor lives until the queued query and
    /// conversion finish and is disposed after that.
    /// </summary>
    public async Task<IReadOnlyList<JobVersionInfo>> GetDataWorkspaceVersions(string dataWorkspaceID)
    {
      using (var progSource = new ProgressorSource(ArcGIS.Desktop.Internal.Workflow.Properties.Resources.LoadingVersions, false))
      {
        return await QueuedTask.Run(() =>
        {
          object[,] results = ConfigurationService.GetDataWorkspaceVersions(dataWorkspaceID);
          return GetDataWorkspaceVersionsFromResults(dataWorkspaceID, results);

        }, progSource.Progressor);
      }
    }

    public object[,,] GetExtTableProperties()
    {
      return ConfigurationService.GetExtTableProperties();
    }

    /// <summary>
    /// Only the native fetch is queued, and the conversion runs after the await. Each row holds an
    /// ID, a name and a description, so Length divided by three is the row count; for example, 12
    /// cells give 4 hold types.
    /// </summary>
    public async Task<List<JobHoldType>> GetHoldTypes()
    {
      var results = await QueuedTask.Run(() => ConfigurationService.GetHoldTypes());
      int numResults = results.Length / 3;

      List<JobHoldType> holdTypes = new List<JobHoldType>();
      for (int index = 0; index < numResults; index++)
      {
        JobHoldType type = new JobHoldType();
        type.ID = (int)results[index, 0];
        type.Name = (string)results[index, 1];
        type.Description = (string)results[index, 2];

        holdTypes.Add(type);
      }
      return holdTypes;
    }
    public void GetJobPriorities()
    {
      ConfigurationService.GetJobPriorities();
    }

    /// <summary>
    /// Follows the GetHoldTypes pattern with four columns (ID, name, description and caption), so 8
    /// cells give 2 statuses.
    /// </summary>
    public async Task<List<JobStatus>> GetJobStatueses()
    {
      var results = await QueuedTask.Run(() => ConfigurationService.GetStatuses());
      int numResults = results.Length/4;

      List<JobStatus> jobStatueses = new List<JobStatus>();
      for (int index = 0; index < numResults; index++)
      {
        JobStatus status = new JobStatus();
        status.ID = (int)results[index, 0];
        status.Name = (string)results[index, 1];
        status.Description = (string)results[index, 2];
        status.Caption = (string)results[index, 3];

        jobStatueses.Add(status);
      }
      return jobStatueses;
    }

    /// <summary>
    /// The lambda captures userStruct, so the native ref write fills the same local that is
    /// converted after the await, with WorkflowModule.Path passed to the details object.
    /// </summary>
    public async Task<UserDetails> GetUserDetails(string username)
    {
      try
      {
        UserStruct userStruct = new UserStruct();

        await QueuedTask.Run(() =>
        {
          ConfigurationService.GetUserDetails(username, ref userStruct);
        });

        return GetUserDetails(userStruct, WorkflowModule.Path);
      }
      catch (COMException exp)
      {
        Logger.Log(() => "Failed getting user details " + exp.ToString(), LogLevel.Error,
          "GetUserDetails");
        if (exp.ErrorCode == WorkflowErrorCodes.E_UNKNOWN_USER)
        {
          throw new InvalidUserException(exp.Message, exp);
        }        
        throw;
      }      
    }

    public Task GetVisibleJobTypes()
    {
      return QueuedTask.Run(() =>
      {
        ConfigurationService.GetVisibleJobTypes();
      });
    }

    public void ReplaceTaskAssistantWorkflow(string alias, string filePath)
    {
      ConfigurationService.ReplaceTaskAssistantWorkflow(alias, filePath);
    }

    public void StoreMapInDatabase(string alias, string filepath, int projectID, bool overwrite)
    {
      ConfigurationService.StoreMapInDatabase(alias, filepath, projectID, overwrite);
    }

    public bool TaskAssistantWorkflowExists(string alias)
    {
      return ConfigurationService.TaskAssistantWorkflowExists(alias);
    }

    /// <summary>
    /// The struct is built from UserInfo, so isAdministrator and groups stay at their defaults.
    /// Unknown users become InvalidUserException, as in DeleteUser.
    /// </summary>
    public async Task UpdateUserProfiles(UserInfo userInfo)
    {
      try
      {
        UserStruct userStruct = GetUserStruct(userInfo);
        await QueuedTask.Run(() =>
        {
          ConfigurationService.UpdateUserProfile(userStruct);
        });
      }
      catch (COMException exp)
      {
        Logger.Log(() => "Failed updating user profile " + exp.ToString(), LogLevel.Error,
          "UpdateUserProfiles");
        if (exp.ErrorCode == WorkflowErrorCodes.E_UNKNOWN_USER)
        {
          throw new InvalidUserException(exp.Message, exp);
        }       
        throw;
      }
    }

    /// <summary>
    /// The native result is copied into a List after the await, and failures follow the same
    /// mapping as UpdateUserProfiles.
    /// </summary>
    public async Task<List<string>> UpdateUserGroups(string username, string[] addedGroups, string[] removedGroups)
    {
      try
      {
        return (await QueuedTask.Run(() =>
        {
          return ConfigurationService.UpdateUserGroups(username, addedGroups, removedGroups);
        })).ToList();
      }
      catch (COMException exp)
      {
        Logger.Log(() => "Failed updating user groups " + exp.ToString(), LogLevel.Error,
          "UpdateUserGroups");
        if (exp.ErrorCode == WorkflowErrorCodes.E_UNKNOWN_USER)
        {
          throw new InvalidUserException(exp.Message, exp);
        }       
        throw;
      }      
    }
  

    #endregion

    #region private

    /// <summary>
    /// Copies each scalar field and wraps the group array read-only, turning a null array into an
    /// empty collection. It then hands the raw privileges to SetPrivileges, and path goes to the
    /// UserDetails constructor.
    /// </summary>
    private UserDetails GetUserDetails(UserStruct userStruct, string path)
    {
      UserDetails userDetails = new UserDetails(path)
      {
        UserName = userStruct.userName,
        FullName = userStruct.fullName,
        FirstName = userStruct.firstName,
        LastName = userStruct.lastName,
        Email = userStruct.email,
        Address = userStruct.address,
        ZipCode = userStruct.zipCode,
        RoomNumber = userStruct.roomNumber,
        PhoneNumber = userStruct.phoneNumber,
        FaxNumber = userStruct.faxNumber,
        IsAdministrator = userStruct.isAdministrator,
      };

      userDetails.Groups = userStruct.groups != null
        ? new ReadOnlyCollection<string>(userStruct.groups)
        : new ReadOnlyCollection<string>(new List<string>());

      userDetails.SetPrivileges(userStruct.privileges);

      return userDetails;
    }

    /// <summary>
    /// Gets the user structure.
    /// </summary>
    /// <param name="userInfo">The user information.</param>
    private UserStruct GetUserStruct(UserInfo userInfo)
    {
      // Leaves isAdministrator, groups and privileges unset; the UserDetails overload fills in the
      // first two.
      return new UserStruct
      {
        userName = userInfo.UserName,
        fullName = userInfo.FullName,
        firstName = userInfo.FirstName,
        lastName = userInfo.LastName,
        email = userInfo.Email,
        address = userInfo.Address,
        zipCode = userInfo.ZipCode,
        roomNumber = userInfo.RoomNumber,
        phoneNumber = userInfo.PhoneNumber,
        faxNumber = userInfo.FaxNumber,
      };
    }

    /// <summary>
    /// Gets the user structure.
    /// </summary>
    /// <param name="userDetails">The user details.</param>
    private UserStruct GetUserStruct(UserDetails userDetails)
    {
      // Reuses the UserInfo overload through a cast, then adds the admin flag and groups. A null
      // Groups list is sent as an empty array rather than null.
      var userStruct = GetUserStruct((UserInfo)userDetails);
      userStruct.isAdministrator = userDetails.IsAdministrator;
      userStruct.groups = userDetails.Groups != null
        ? userDetails.Groups.ToArray()
        : new string[] {};

      return userStruct;
    }

    /// <summary>
    /// Reads one version per row: column 0 is the full name, column 1 the parent and column 2 the
    /// access level.
    /// </summary>
    private IReadOnlyList<JobVersionInfo> GetDataWorkspaceVersionsFromResults(string dataWorkspaceID, object[,] vals)
    {
      List<JobVersionInfo> dataWorkspaceVersions = new List<JobVersionInfo>();
      int numResults = vals.GetLength(0);
      for (int index = 0; index < numResults; index++)
      {
        string versionName = (string)vals[index, 0];
        // Rows with a null or empty name are skipped rather than turned into versions.
        if (string.IsNullOrEmpty(versionName))
        {
          continue;
        }

        JobVersionInfo version = new JobVersionInfo();
        version.DataWorkspaceID = dataWorkspaceID;
        version.FullName = versionName;
        // The full name is split at its first dot, so "SDE.Default" gives owner "SDE" and name
        // "Default", and "A.B.C" gives owner "A" and name "B.C".
        version.Owner = versionName.Substring(0, versionName.IndexOf('.'));
        version.Name = versionName.Substring(versionName.IndexOf('.') + 1);
        version.Parent = (string)vals[index, 1];
        // A null access cell falls back to Private; otherwise the boxed int is cast to the enum.
        version.Access = (VersionAccessLevel)(vals[index, 2] != null ? (int)vals[index, 2] : (int)VersionAccessLevel.Private);
        dataWorkspaceVersions.Add(version);
      }
      // Wrapped read-only so callers cannot change the list.
      return new ReadOnlyCollection<JobVersionInfo>(dataWorkspaceVersions);
    }
    #endregion

    #region IConfigurationSyncNative Members

    /// <summary>
    /// Native callbacks arrive here once Advise has run, and the numeric job type id is passed on
    /// to the parent as a string.
    /// </summary>
    public void OnAddJobType(int id, string name, string category, string description, bool autoExecuteOnCreate)
    {
      parentSync.OnAddJobType(id.ToString(), name, category, description, autoExecuteOnCreate);
    }

    public void OnAddJobPriority(int priorityValue, string name, string description)
    {
      parentSync.OnAddJobPriority(priorityValue, name, description);
    }


    public void OnAddActivityType(int id, string name, string description, string message)
    {
      parentSync.OnAddActivityType(id, name, description, message);
    }

    public void OnAddDataWorkspace(string id, string name, string version, bool individual, bool isFS)
    {
      parentSync.OnAddDataWorkspace(id, name, version, individual, isFS);
    }

    public void OnAddGroup(int id, string name, string description, string[] users)
    {
      parentSync.OnAddGroup(id, name, description, users);
    }

    /// <summary>
    /// The native UserStruct, groups and privileges included, is converted to UserDetails before
    /// the parent receives it.
    /// </summary>
    public void OnAddUser(UserStruct user)
    {
      parentSync.OnAddUser(this.GetUserDetails(user, WorkflowModule.Path));
    }

    #endregion
  }
}
