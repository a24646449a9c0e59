using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Registry;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Locates the configuration past a set of rules controlled by the admin
  /// </summary>
  internal class ConfigurationLocator
  {
    private string _fullName ;
    /// <summary>
    /// Gets the name of the application.
    /// </summary>
    /// <value>
    /// The name of the application.
    /// </value>
    internal string ApplicationName { get; private set; }


    #region Methods
    /// <summary>
    /// Processes the specified configuration name.
    /// </summary>
    /// <param name="configurationName">Name of the configuration.</param>
    /// <param name="regSettings">The registry settings.</param>
    /// <returns></returns>
    internal ConfigurationOverrides Process(string configurationName, RegistrySettings regSettings)
    {
      ConfigurationOverrides configOverrides = new ConfigurationOverrides();
      Script configScript = null;
      bool found = false;
      bool esriConfig = false;
      // Handle ESRI configurations first
      configScript = CheckEsriConfigurations(configurationName);
      // A built-in configuration next to the startup assembly wins over every admin, shared or
      // personal folder, so a user file of the same name is never reached.
      if (null != configScript)
        esriConfig = true;

      if (null == configScript)
      {
        // The name is normalized to end in .proConfigX, so "Demo" and "Demo.txt" both look for a
        // file ending in .proConfigX, while "Demo.PROCONFIGX" is kept as is because the comparison
        // ignores case.
        if (Path.HasExtension(configurationName))
        {
          if (string.Compare(Path.GetExtension(configurationName), ".proConfigX", true) != 0)
            configurationName = configurationName + ".proConfigX";

        }
        else
        {
          configurationName = configurationName + ".proConfigX";
        }

        //Check for Configuration folders
        found = CheckForAdminFolder(regSettings, configurationName, configOverrides);

        //Check for All User folder
        if (!found && regSettings.UsePublicConfigurationFolders)
          found = CheckAllUsers(configurationName);

        //Check for current user folder
        if (!found)
          found = CheckCurrentUser(configurationName);

        EventLog.Write(EventLog.EventType.Information, string.Format("Loading configuration: {0}", configurationName), false);

        // Every search order failure leads here; null tells the caller that no configuration was
        // applied.
        if (!found)
        {
          EventLog.Write(EventLog.EventType.Error, string.Format("Couldn't find configuration: {0}", configurationName), false);
          return null;
        }

        // _fullName is whatever the last ProcessFolder call set; reaching here with found true
        // means it names the matched file in the folder that succeeded.
        configScript = new Script(_fullName, null);
      }
      if (configScript.IsValid && configScript.IsCompatible)
      {
        // Built-in configurations skip the signature check; files from admin, shared or personal
        // folders must pass it or the method returns null.
        if (esriConfig || configScript.AreSignaturesValid(true))
        {
          string fullName = configScript.GetFullName();
          XDocument xmlDoc = configScript.XMLDoc();

          if (xmlDoc != null)
          {
            // Process the configuration file
            configOverrides.ConfigurationPath = fullName;
            // isConfigMgr is true, so the settings are read from the Configuration child element
            // and a ConfigurationManager class is looked up instead of DAML and splash screen
            // entries.
            if (configOverrides.Process(xmlDoc, configScript.CacheFolder, true))
            {
              return configOverrides;
            }
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Checks the esri configurations.
    /// </summary>
    /// <param name="configName">Name of the config.</param>
    /// <returns></returns>
    private Script CheckEsriConfigurations(string configName)
    {
      Assembly startupAssembly = null;
      if (!FrameworkApplication.TestMode)
      {
        startupAssembly = Assembly.GetEntryAssembly();
      }
      else {
        // Under tests the entry assembly is the test runner, so the search starts from this
        // assembly's folder instead.
        startupAssembly = Assembly.GetExecutingAssembly();   //will be ArcGIS.Desktop.Core assembly since this class is included in the framework
      }
      
      string path = Path.GetDirectoryName(startupAssembly.Location);
      // Extension test assemblies sit two folders below the layout root, so the path is moved up
      // two levels before Configurations is added.
      if (FrameworkApplication.TestMode && path.ToLower().Contains("extensions"))
      {
        //core tests will be one level up
        path = Directory.GetParent(path).Parent.FullName;
      }
      path = Path.Combine(path, "Configurations", configName);

      // The built-in layout is Configurations/<configName>/<configName>.daml; for "Demo" that is
      // Configurations/Demo/Demo.daml.
      string framework = Path.ChangeExtension(configName, "daml");

      string fullName = Path.Combine(path, framework);

      if (File.Exists(fullName))
      {
        Script configScript = new Script(fullName, null);
        // The configuration's own folder is the base for resolving the manager assembly later.
        configScript.CacheFolder = path;
        return configScript;
      }
      return null;
    }

    /// <summary>
    /// Checks the folder.
    /// </summary>
    /// <param name="folder">The folder.</param>
    /// <param name="configName">Name of the configuration.</param>
    /// <returns></returns>
    private bool CheckFolder(string folder, string configName)
    {
      if (!string.IsNullOrEmpty(folder))
      {
        // Any failure reading the folder, such as a missing path or denied access, counts as not
        // found so the search moves on to the next location.
        try
        {
          FileAttributes attributes = File.GetAttributes(folder);

          if (attributes.HasFlag(FileAttributes.Directory))
          {
            if (ProcessFolder(folder, configName))
              return true;
          }
        }
        catch
        {
        }
      }
      return false;
    }

    /// <summary>
    /// Checks for admin folder.
    /// </summary>
    /// <param name="regSettings">The reg settings.</param>
    /// <param name="configName">Name of the configuration.</param>
    /// <param name="configOverrides">The configuration overrides.</param>
    /// <returns></returns>
    private bool CheckForAdminFolder(RegistrySettings regSettings, string configName, ConfigurationOverrides configOverrides)
    {
      string folder = regSettings.ConfigurationFolder;

      //Test main configuration folder
      if (CheckFolder(folder, configName))
      {
        // The folder holding the configuration is also added as an add-in folder; the HashSet
        // drops a repeat of the same string.
        configOverrides.AddInFolders.Add(folder);
        return true;
      }

      //Test add-in folders. This allows organizations to specify a separate configuratoin folder when
      //using additional add-in folders. 
      string[] folders = regSettings.ConfigurationFolders;
      if (null != folders)
      {
        // Folders are tried in registry order and the first match wins.
        foreach (string configFolder in folders)
        {
          if (CheckFolder(configFolder, configName))
          {
            configOverrides.AddInFolders.Add(configFolder);
            return true;
          }
        }

      }

      return false;
    }

    /// <summary>
    /// Checks the current user.
    /// </summary>
    /// <param name="configName">Name of the configuration.</param>
    /// <returns></returns>
    private bool CheckCurrentUser(string configName)
    {

      string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
      folderPath = Path.Combine(folderPath, "ArcGIS", "AddIns", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID, "Configurations");
      return ProcessFolder(folderPath, configName);
    }

    /// <summary>
    /// Checks all users.
    /// </summary>
    /// <param name="configName">Name of the configuration.</param>
    /// <returns></returns>
    private bool CheckAllUsers(string configName)
    {

      string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
      folderPath = Path.Combine(folderPath, "ArcGIS", ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID, "Configurations");
      return ProcessFolder(folderPath, configName);
    }

    /// <summary>
    /// Processes the folder.
    /// </summary>
    /// <param name="folderPath">The folder path.</param>
    /// <param name="configName">Name of the configuration.</param>
    /// <returns></returns>
    private bool ProcessFolder(string folderPath, string configName)
    {
      if (!Directory.Exists(folderPath))
      {
        return false;
      }

      // Subfolders are searched too, but a match only counts when the full path equals folderPath
      // plus configName, case-insensitively, so a file of the same name in a subfolder never
      // matches.
      IEnumerable<string> files = Directory.EnumerateFiles(folderPath, "*.proConfigX", SearchOption.AllDirectories).Select(file => file);
      // Set even when no file matches, so _fullName is only meaningful after a true return.
      _fullName = Path.Combine(folderPath, configName);
      foreach (string file in files)
      {
        if (string.Compare(file, _fullName, true) == 0)
        {
          return true;
        }
      }
      return false;
    }

    #endregion
  }

  /// <summary>
  /// Class for holding configuration overrides
  /// </summary>
  internal class ConfigurationOverrides
  {
    private XNamespace _ns;
    private string _defaultNS;
    private string _defaultAssembly;


    #region Properties

    public string AssemblyName { get; private set; }

    /// <summary>
    /// Gets the Splash Screen resource identifier.
    /// </summary>
    /// <value>
    /// The splash screen resource identifier.
    /// </value>
    public string SplashScreenResourceID { get; private set; }

    /// <summary>
    /// Gets the name of the application.
    /// </summary>
    /// <value>
    /// The name of the application.
    /// </value>
    public string ApplicationName { get; private set; }

    /// <summary>
    /// Gets the string associated with the BlockCustomizeDialog property
    /// </summary>
    public string BlockCustomizeDialog { get; private set; }

    /// <summary>
    /// Gets a path to the DAML script file
    /// </summary>
    public string DAML { get; private set; }

    /// <summary>
    /// Gets the application theme.
    /// </summary>
    /// <value>
    /// The application theme.
    /// </value>
    public ApplicationTheme ApplicationTheme { get; private set; }

    /// <summary>
    /// Gets the add in security level.
    /// </summary>
    /// <value>
    /// The add in security level.
    /// </value>
    public int AddInSecurityLevel { get; private set; }

    /// <summary>
    /// Gets the add in folders.
    /// </summary>
    /// <value>
    /// The add in folders.
    /// </value>
    public HashSet<string> AddInFolders { get; private set; }

    /// <summary>
    /// Gets a value indicating whether [check for updates at startup].
    /// </summary>
    /// <value>
    /// <c>true</c> if [check for updates at startup]; otherwise, <c>false</c>.
    /// </value>
    public bool CheckForUpdatesAtStartup { get; private set; }

    /// <summary>
    /// Gets the string associated with the BlockPerfMeter property
    /// </summary>
    public string BlockPerfMeter { get; private set; }

    /// <summary>
    /// Gets the string associated with the BlockAddInTab property
    /// </summary>
    public bool BlockAddInTab { get; private set; }

    public string ConfigurationPath { get; set; }

    /// <summary>
    /// Gets a value indicating whether this instance has a valid configuration
    /// </summary>
    public bool HasValidConfiguration { get; private set; }

    #endregion 


    #region ctor
    /// <summary>
    /// Initializes a new instance of the <see cref="ConfigurationOverrides"/> class.
    /// </summary>
    internal ConfigurationOverrides()
    {
      AddInFolders = new HashSet<string>();
    }
    #endregion

    #region Methods

    /// <summary>
    /// Processes the specified path.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <returns></returns>
    internal bool Process(string path)
    {
      XDocument xmlDoc = XDocument.Load(path);
      string folder = Path.GetDirectoryName(Path.GetFullPath(path));

      return Process(xmlDoc, folder, false);
    }

    /// <summary>
    /// Processes the specified XML document.
    /// </summary>
    /// <param name="xmlDoc">The XML document.</param>
    /// <param name="directory">The directory.</param>
    /// <param name="isConfigMgr">Whether the document is a configuration with a configuration manager.</param>
    /// <returns></returns>
    internal bool Process(XDocument xmlDoc, string directory, bool isConfigMgr)
    {
      try
      {


        // All child element lookups below use this namespace; attributes are unqualified.
        _ns = xmlDoc.Root.GetDefaultNamespace();


        XElement root = xmlDoc.Root;
        {
          XAttribute attribute = root.Attribute("defaultNamespace");
          if (null != attribute)
          {
            _defaultNS = attribute.Value;
          }
        }
        {
          XAttribute attribute = root.Attribute("defaultAssembly");
          if (null != attribute)
          {
            _defaultAssembly = attribute.Value;
          }
        }

        //Get the starting root folder
        XElement element = root;
        // Throws NullReferenceException later if Configuration is missing; the outer catch turns
        // that into a false return.
        if (isConfigMgr)
          element = xmlDoc.Root.Element(_ns + "Configuration");


        // Get the application name
        {
          XAttribute attribute = element.Attribute("appName");
          if (null != attribute)
          {
            ApplicationName = attribute.Value;
          }
        }

        // Determine if the user can override the current configuration
        {
          XAttribute attribute = element.Attribute("blockCustomizeDialog");
          if (null != attribute)
          {
            BlockCustomizeDialog = attribute.Value;
          }
        }

        // Determine if the performance meter is blocked
        {
          XAttribute attribute = element.Attribute("blockPerfMeter");
          if (null != attribute)
          {
            BlockPerfMeter = attribute.Value;
          }
        }

        // Determine if the addin tab is blocked
        {
          XAttribute attribute = element.Attribute("blockAddInTab");
          if (null != attribute)
          {
            try
            {
              // An unparsable value falls back to false instead of failing the whole file.
              this.BlockAddInTab = Convert.ToBoolean(attribute.Value);
            }
            catch
            {
              this.BlockAddInTab = false;
            }
          }
        }

        // Determine how to check for add-in updates.
        {
          XAttribute attribute = element.Attribute("checkForUpdatesAtStartup");
          if (attribute != null)
          {
            // Not guarded, unlike blockAddInTab: a value other than true or false throws and makes
            // Process return false.
            this.CheckForUpdatesAtStartup = Convert.ToBoolean(attribute.Value);
          }
          else
          {
            // Notification for updates is on by default for custom configurations.
            this.CheckForUpdatesAtStartup = true;
          }
        }

        if (!isConfigMgr)
        {
          XElement child = element.Element(_ns + "DAML");
          if (null != child)
          {
            XAttribute attribute = child.Attribute("path");
            if (null != attribute)
            {
              //path to the DAML file
              string path = attribute.Value;
              // An existing path is kept as given; otherwise it is taken relative to the
              // configuration's folder.
              if (!File.Exists(path))
               path = Path.Combine(directory, path);

                DAML = path;
            }
          }

          //Now get to the splash screen
          child = element.Element(_ns + "SplashScreen");
          if (null != child)
          {
            XAttribute attribute = child.Attribute("assembly");
            if (null != attribute)
            {
              string assembly = System.IO.Path.Combine(directory, attribute.Value);
              //Splashscreen assembly
              AssemblyName = assembly;
            }

            attribute = null;
            attribute = child.Attribute("image");
            if (null != attribute)
            {
              SplashScreenResourceID = attribute.Value;
            }
          }
        }
        else if (ProcessConfigurationManager(element, directory))
        {
          HasValidConfiguration = true;
        }

        // Load the application theme, if it exists.
        ProcessTheme(element);

        // Grab the add-in folders
        ProcessAddIns(element);

        // Clears only the local parameter; the caller still holds its reference.
        xmlDoc = null;

      }
      catch
      {
        //The configuration file is corrupt, go back to the startup XML.
        return false;
      }
      return true;
    }

    /// <summary>
    /// Processes the configuration manager.
    /// </summary>
    /// <param name="root">The root.</param>
    /// <param name="cacheFolder">The cache folder.</param>
    /// <returns></returns>
    private bool ProcessConfigurationManager(XElement root, string cacheFolder)
    {
      XElement element = root.Element(_ns + "ConfigurationManager");
      if (null == element) return false;

      XAttribute attribute = element.Attribute("className");
      if (null == attribute) return false;

      string className = attribute.Value;

      attribute = element.Attribute("assembly");
      string assembly = string.Empty;
      if (null == attribute)
      {
        //use the default assembly
        assembly = this._defaultAssembly;
      }
      else
      {
        assembly = attribute.Value;
      }

      // With no assembly attribute and no defaultAssembly on the root there is nothing to load, so
      // no manager is set.
      if (string.IsNullOrEmpty(assembly)) return false;

      try
      {
        assembly = Path.Combine(cacheFolder, assembly);
        ConfigurationManager configurationManager = Factory.CreateInstance(null as ICustomizationRecord, "", assembly, "", "", className) as ConfigurationManager;

        //if the class is not found, prefix className with the default namespace
        if (null == configurationManager && (false == string.IsNullOrEmpty(this._defaultNS)))
        {
          // With defaultNamespace "My.Ns" and className "Mgr", the second try uses "My.Ns.Mgr".
          className = this._defaultNS + "." + className;
          configurationManager = Factory.CreateInstance(null as ICustomizationRecord, "", assembly, "", "", className) as ConfigurationManager;
        }

        // A class that is found in neither form still returns true, leaving the current manager in
        // place.
        if (null != configurationManager)
        {
          ((FrameworkApplication)(Application.Current)).ConfigurationManager = configurationManager;
        }
      }
      catch
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Processes the add ins.
    /// </summary>
    /// <param name="root">The root.</param>
    private void ProcessAddIns(XElement root)
    {
      XElement element = root.Element(_ns + "AddIns");

      if (null == element) return;

      //security level
      {
        XAttribute attribute = element.Attribute("securityLevel");
        if (null != attribute)
        {
          try
          {
            // A non-numeric level is ignored and the previous value, zero by default, is kept.
            AddInSecurityLevel = Convert.ToInt32(attribute.Value);
          }
          catch { }
        }
      }

      //Get list of folders
      foreach (XElement folder in element.Elements(_ns + "AdditionalWellKnownFolder"))
      {
        // Entries are added in document order; duplicates collapse in the HashSet.
        AddInFolders.Add(folder.Value);
      }
    }

    /// <summary>
    /// Processes the theme.
    /// </summary>
    /// <param name="root">The root.</param>
    private void ProcessTheme(XElement root)
    {
      //Determine application theme
      XAttribute attribute = root.Attribute("appTheme");
      // Default if the theme is missing.
      if (attribute == null)
      {
        // A missing appTheme keeps the running application's theme instead of forcing Default.
        ApplicationTheme = FrameworkApplication.ApplicationTheme;
        return;
      }

      // Theme provided.
      switch (attribute.Value.ToUpper())
      {
        case "DEFAULT":
          //Default theme (the default)... always white
          ApplicationTheme = ApplicationTheme.Default;
          break;
        case "DARK":
          //Customized as dark
          ApplicationTheme = ApplicationTheme.Dark;
          break;
        default:
          ApplicationTheme = ApplicationTheme.Default;
          break;
      }
    }
    #endregion
  }
}
