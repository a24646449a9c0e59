using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using ArcGIS.Core.SystemCore;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Collects .esriAddInX files into _app.AddInList from config, admin registry, user registry and
  /// Documents folders, as far as the security level allows.
  /// </summary>
  internal sealed class AddInManager
  {
    [SuppressMessage("Style", "IDE0052:Remove unread private members", Justification = "<Pending>")]
    private ArcGIS.Desktop.Framework.FrameworkApplication _app;
    private ConfigurationOverrides _overrides;
    private RegistrySettings _regSettings;
    private string _activeInstall;
    [SuppressMessage("Style", "IDE0052:Remove unread private members", Justification = "<Pending>")]
    private string _userRegPath;

    #region Constructor

    /// <summary>
    /// The same registry subpath is opened under both HKEY_CURRENT_USER and HKEY_LOCAL_MACHINE.
    /// </summary>
    internal AddInManager(ArcGIS.Desktop.Framework.FrameworkApplication app, RegistrySettings regSettings, ConfigurationOverrides overrides, string activeInstallation)
    {
      _userRegPath = $@"Software\ESRI\{ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID}\Settings\Add-In Folders";
      _app = app;
      _regSettings = regSettings;
      _overrides = overrides;
      _activeInstall = activeInstallation;
    }
    #endregion

    internal void ProbeForAddIns()
    {
      // The higher of the admin and user levels applies. For example, admin 2 with user 4 gives 4,
      // so the method returns at once.
      int securityLevel = Math.Max(_app.AdminSecurityLevel, _app.UserSecurityLevel);

      //If policy is set to Disable, then don't continue
      if (securityLevel == 4)
        return;

      //Get Config/Admin folders...
      GetConfigAdminFolders();

      //get user's security level from kiosk
      securityLevel = Math.Max(securityLevel, _app.ConfigSecurityLevel);

      //match _app & application to the config admin security level
      _app.AdminSecurityLevel = Math.Max(_app.AdminSecurityLevel, _app.ConfigSecurityLevel);

      //If policy is set to Disable, then don't continue
      if (securityLevel == 4)
        return;

      // Config folders were probed before ConfigSecurityLevel was combined in, so the level checks
      // from here on limit only admin, user and Documents folders.
      GetAdminFolders();

      //For HighSecure and Guarded, we're good to go. Otherwise, add all user add-ins and stand alone tools.
      if (securityLevel == 3 || securityLevel == 5)
        return;

      // Reached only for levels other than 3, 4 and 5.
      GetUserFolders();
      // The Documents folder is probed last, after all registry folders.
      GetMyAddIns();

    }

    /// <summary>
    /// Probes Documents\ArcGIS\AddIns\&lt;active installation&gt;. For example, "ElraVo" gives
    /// ...\Documents\ArcGIS\AddIns\ElraVo. Path.Combine lets a rooted _activeInstall replace the
    /// whole prefix.
    /// </summary>
    private void GetMyAddIns()
    {
      if (String.IsNullOrEmpty(_activeInstall))
        return;

      var productLocation = _activeInstall;
      string productAddInFolder = String.Empty;

      // Find "MyDocuments" folder and append the add-in folder of the active installation
      try
      {
        productAddInFolder = Path.Combine(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "ArcGIS", "AddIns"), productLocation);
      }
      catch (Exception e)
      {
        // The failure is only traced. Folders from other sources are unaffected.
        System.Diagnostics.Trace.WriteLine("Failure reading AddIns from Documents folder. Exception: " + e.Message);
        //managed to not find the Documents folder ,,, so simply return
        return;
      }
      // Add Add-Ins from the Documents folder path.
      ProcessFolder(productAddInFolder, AddInLocation.Documents);   
    }

    /// <summary>
    /// Each value name under the key is itself a folder path. The values' data is never read.
    /// </summary>
    private void GetUserFolders()
    {
      //look in the user's registry for Add-In folder entries...
      RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(_userRegPath);

      //root user key doesn't exist, so return
      if (key == null)
        return;

      foreach (string folderPath in key.GetValueNames())
      {
        ProcessFolder(folderPath, AddInLocation.User); 
      }
      key.Close();
    }

    private void GetConfigAdminFolders()
    {
      //look in the client config file for Add-In folder entries...
      if (_overrides != null && _overrides.AddInFolders != null)
      {
        foreach (string folderPath in _overrides.AddInFolders)
        {
          // Config folders get the User location. isFromConfig is what distinguishes them from
          // registry folders.
          ProcessFolder(folderPath, AddInLocation.User, true);
          //this function, as used for user (and admin in this case), already checks if the folder exists in list, and doesn't add it if it exists.
        }
      }
    }

    /// <summary>
    /// Reads the same subpath in the local machine hive. Its folders are also tagged with the User
    /// location.
    /// </summary>
    private void GetAdminFolders()
    {
      //look in the admin's registry for Add-In folder entries...
      RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(_userRegPath);
      if (key == null)
        return;


      foreach (string folderPath in key.GetValueNames())
      {
        ProcessFolder(folderPath, AddInLocation.User);
        //the user list already checks if the folder exists in the list, and doesn't add it if it exists.
      }
      key.Close();
    }

    /// <summary>
    /// Never throws. A missing folder returns quietly, and access errors are written to the event
    /// log.
    /// </summary>
    private void ProcessFolder(string folderPath, AddInLocation isUserAddIn, bool isFromConfig = false)
    {
      try
      {
        if(!Directory.Exists(folderPath))
          return;

          // A bare drive root such as "C:\" is skipped so a whole drive is not searched
          // recursively. The test is exact string equality.
          if (Directory.GetLogicalDrives().Contains(folderPath))
            return;

          // Enumeration is lazy and recursive. An error while walking subfolders jumps to the
          // outer catch, and the remaining files are skipped.
          IEnumerable<string> addinFiles = from file in
                                              Directory.EnumerateFiles(folderPath, "*.esriAddInX", System.IO.SearchOption.AllDirectories)
                                            select file;

          //load eligible files
          foreach (var file in addinFiles)
          {
            // A file that cannot be turned into an entry is logged, and the loop continues with
            // the next file.
            try
            {
                 //add the file to the list
                AddInEntry entry = new AddInEntry(file, isUserAddIn, isFromConfig);
                _app.AddInList.Add(entry);
            }
            catch (Exception)
            {
              //not accessible
              EventLog.Write(EventLog.EventType.Error, $"Error accessing add-in file: {file}. Please check the security privileges.");
            }
          }
      }
      catch
      {
        //not accessible
        EventLog.Write(EventLog.EventType.Error, $"Error accessing add-in folder: {folderPath}. Please check the security privileges.");
      }
    }

    /// <summary>
    /// For "3.2" and appName "ElraVo", this probes ElraVo3.1 and then ElraVo3.0 under
    /// myDocumentsFolder. A minor version of 0 probes nothing. currentVersion needs at least two
    /// dot-separated parts with a numeric second part, or the indexing or Convert throws.
    /// </summary>
    private void AddBackwardCompatibleFolders(string appName, string currentVersion, string myDocumentsFolder)
    {
      //split current version up
      string[] cversions = currentVersion.Split('.');
      for (int i = Convert.ToInt32(cversions[1]) - 1; i >= 0; i--)
      {
        string pversion = cversions[0] + @"." + i.ToString();
        string folder = appName + pversion;
        string priorAddIn = Path.Combine(myDocumentsFolder, folder);
        ProcessFolder(priorAddIn, AddInLocation.Documents);
      }
    }
  }
}
