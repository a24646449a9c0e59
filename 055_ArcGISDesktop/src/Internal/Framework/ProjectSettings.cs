using ArcGIS.Desktop.Framework;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// Administration settings for the project save 
  /// </summary>
  public static class ProjectSettings
  {
    /// <summary>
    /// Project save management: Backup option
    /// </summary>
    public static AdministratorSetting<bool> CreateBackup
    {
      get
      {
        // Every setting here is under the "Projects/" prefix, and the nested classes add
        // "LocalProject/" or "PortalProject/".
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Projects/CreateBackup");
      }
    }

    /// <summary>
    /// Project save management: Backup interval
    /// </summary>
    public static AdministratorSetting<int> BackupIntervalMinutes
    {
      get
      {
        // An interval in whole minutes as an int; a value of 15 means 15 minutes.
        return FrameworkApplication.AdministratorSettings.ReadSetting<int>(@"Projects/BackupIntervalMinutes");
      }
    }

    /// <summary>
    /// Specifies whether portal projects are permitted to save using the save command
    /// Applies to offline projects only
    /// </summary>
    public static AdministratorSetting<bool> CreatePortalProjects
    {
      get
      {
        return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Projects/CreatePortalProjects");
      }
    }

    /// <summary>
    /// Project creation settings when creating ArcGIS local projects
    /// </summary>
    public class LocalProject
    {
      /// <summary>
      /// Project creation: Custom default project location
      /// </summary>
      public static AdministratorSetting<string> CustomDefaultLocation
      {
        get
        {
          // LocalProject and PortalProject both define HomeFolder, DefaultGeodatabase and
          // DefaultToolbox, and only the key prefix differs. Callers must reach through the right
          // nested class.
          return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Projects/LocalProject/CustomDefaultLocation");
        }
      }

        /// <summary>
        /// Project creation: Create new project in new folder option
        /// </summary>
        public static AdministratorSetting<bool> CreateProjectInNewFolder
        {
          get
          {
            return FrameworkApplication.AdministratorSettings.ReadSetting<bool>(@"Projects/LocalProject/CreateProjectInNewFolder");
          }
        }


      /// <summary>
      /// Project creation: default folders for project
      /// </summary>
      public static AdministratorSetting<string> HomeFolder
      {
        get
        {
          return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Projects/LocalProject/HomeFolder");
        }
      }

      /// <summary>
      /// Project creation: Default file geodatabase name for projects
      /// </summary>
      public static AdministratorSetting<string> DefaultGeodatabase
      {
        get
        {
          return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Projects/LocalProject/DefaultGeodatabase");
        }
      }

      /// <summary>
      /// Project creation: Default toolbox name for projects
      /// </summary>
      public static AdministratorSetting<string> DefaultToolbox
      {
        get
        {
          return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Projects/LocalProject/DefaultToolbox");
        }
      }
    }

    /// <summary>
    /// Project creation settings when connected to a portal
    /// </summary>
    /// 
    public class PortalProject
    {
      /// <summary>
      /// Project creation: Default project project location
      /// </summary>
      public static AdministratorSetting<string> LocalCacheLocation
      {
        get
        {
          // LocalProject has no LocalCacheLocation; its location setting is CustomDefaultLocation.
          return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Projects/PortalProject/LocalCacheLocation");
        }
      }

      /// <summary>
      /// Project creation: default folders for project
      /// </summary>
      public static AdministratorSetting<string> HomeFolder
      {
        get
        {
          return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Projects/PortalProject/HomeFolder");
        }
      }

      /// <summary>
      /// Project creation: Default file geodatabase name for projects
      /// </summary>
      public static AdministratorSetting<string> DefaultGeodatabase
      {
        get
        {
          return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Projects/PortalProject/DefaultGeodatabase");
        }
      }

      /// <summary>
      /// Project creation: Default toolbox name for projects
      /// </summary>
      public static AdministratorSetting<string> DefaultToolbox
      {
        get
        {
          return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Projects/PortalProject/DefaultToolbox");
        }
      }

      /// <summary>
      /// The initial timeout duration, in milliseconds, before the conflict dialog is displayed when auto-saving is enabled
      /// </summary>
      public static AdministratorSetting<int> ConflictsDialogOpenTimerDuration
      {
        get
        {
          // In milliseconds: 5000 means five seconds before the conflict dialog opens.
          return FrameworkApplication.AdministratorSettings.ReadSetting<int>(@"Projects/PortalProject/ConflictsDialogOpenTimerDuration");
        }
      }

      /// <summary>
      /// The timeout duration, in milliseconds, before the conflict dialog warning message is displayed when auto-saving is enabled
      /// </summary>
      public static AdministratorSetting<int> ConflictsDialogWarningMessageTimerDuration
      {
        get
        {
          // Also in milliseconds and read separately from ConflictsDialogOpenTimerDuration; 30000
          // means 30 seconds.
          return FrameworkApplication.AdministratorSettings.ReadSetting<int>(@"Projects/PortalProject/ConflictsDialogWarningMessageTimerDuration");
        }
      }

      /// <summary>
      /// Location where save points are stored
      /// </summary>
      public static AdministratorSetting<string> SavePointsLocation
      {
        get
        {
          return FrameworkApplication.AdministratorSettings.ReadSetting<string>(@"Projects/PortalProject/SavePointsLocation");
        }
      }

        /// <summary>
        /// Project creation: Limit the number of Pro projects that can be saved
        /// </summary>
        public static AdministratorSetting<int> SaveProProjectLimit
        {
            get
            {
                // An int limit returned as read. This accessor does no range checking, so zero or
                // a negative value reaches the caller unchanged.
                return FrameworkApplication.AdministratorSettings.ReadSetting<int>(@"Projects/PortalProject/SaveProProjectLimit");
            }
        }


    } // end project item settings

  }
}
