/*
 * Backs a licensed ribbon drop-down gallery whose bound ICommand properties each open a dock pane,
 * open a geoprocessing tool dialog or call the Business Analyst module. On the first drop-down
 * opening, Initialize checks the extension license. If the license is present, InitGroups reads
 * which groups are hidden from the current user's registry, and Initialize creates the data source
 * header. Every later opening refreshes that header and recomputes three visibility flags from the
 * active data source type. Every closing writes the group visibility back to the registry.
 * OpenDataSourceSetupCommand shows the country switcher and, when the serialized selection
 * changes, writes it into the "baDataSource" geoprocessing environment and announces the change.
 */
using ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher;
using ArcGIS.Desktop.BusinessAnalyst.CountrySwitcher.Settings;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource;
using ArcGIS.Desktop.BusinessAnalyst.Exceptions;
using ArcGIS.Desktop.BusinessAnalyst.ImportWizard.Views;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.AnalysisRibbon;
using ArcGIS.Desktop.BusinessAnalyst.Modules;
using ArcGIS.Desktop.BusinessAnalyst.ReportDataShelper;
using ArcGIS.Desktop.BusinessAnalyst.ReportEditor;
using ArcGIS.Desktop.BusinessAnalyst.Utilities;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.GeoProcessing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.BusinessAnalyst.ColorCodedLayer.Common;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Core.LicenseProvider;
using ArcGIS.Desktop.Internal.Core.LicenseProviderConstants;
using ArcGIS.Desktop.BusinessAnalyst.Solutions.TargetMarketing.Common;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.BusinessAnalyst.Controls.AnalysisRibbon
{
  using ServiceContracts = global::ServiceContracts;
  using DataSourceType = ArcGIS.Desktop.BusinessAnalyst.DataCollection.DataSource.DataSourceType;
  public class BusinessAnalysisGalleryCtrl : CustomControl
  {
    private const int c_licensing_BusinessAnalystExtensionCode = 33;

    /// <summary>
    /// Re-entry guard for OpenDataSourceSetupCommand, so repeated clicks while the switcher is
    /// showing start no second switcher.
    /// </summary>
    private bool _isOpenCountrySwitcher;
    /// <summary>
    /// Caches the command so bindings always get the same instance with the same guard; the other
    /// command properties build a new RelayCommand on every get.
    /// </summary>
    private RelayCommand _openDataSourceSetupCommand;
    /// <summary>
    /// Group visibility flags: InitGroups first sets them all true, then clears the ones marked
    /// hidden in the registry, and SaveGroups writes them back.
    /// </summary>
    private bool _targetMarketingVisible;
    private bool _huffModelVisible;
    private bool _statisticalDataCollectionsVisible;
    private bool _variableListssVisible;
    private bool _dataSourceVisible;
    /// <summary>
    /// This flag and the two below start true and are recomputed from the data source on each
    /// licensed drop-down opening.
    /// </summary>
    private bool _addBADataVisible = true;
    /// <summary>
    /// Becomes true only after a licensed Initialize, so an unlicensed control repeats the license
    /// check on every opening.
    /// </summary>
    private bool _isInitialized;
    private bool infographicsEditorVisible_ = true;
    private bool colorCodedLayerVisible_ = true;

    /// <summary>
    /// Native license query; the I1 marshalling reads the result as a one-byte boolean.
    /// </summary>
    [DllImport("UIFrameworkUtil.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    [return: MarshalAs(UnmanagedType.I1)]
    private static extern bool IsExtensionLicenseCheckedOut(int extensionCode);

    public ICommand OpenABLDialogCmd
    {
      get
      {
        return (ICommand)new RelayCommand((Action)(() =>
        {
          OpenABLDialog();
        }), true);
      }
    }

    private void OpenABLDialog()
    {
      FrameworkApplication.DockPaneManager.Find("esri_businessAnalyst_businessListings_BusinessListingsDockPane").Activate();
    }

    public ICommand ShowEvaluateSiteCmd
    {
      get
      {
        return (ICommand)new RelayCommand((Action)(() =>
        {
          ShowEvaluateSitePane();
        }), true);
      }
    }

    private void ShowEvaluateSitePane()
    {
      FrameworkApplication.DockPaneManager.Find("esri_businessAnalyst_evaluateSite_EvaluateSiteDockPane").Activate();
    }

    public ICommand OpenSiteSuitabilityToolCmd
    {
      get
      {
        return (ICommand)new RelayCommand((Func<Task>)(async () =>
        {
          // Opens the tool dialog with no preset parameter values or environments, runs the tool
          // on the geoprocessing thread and shows help.
          await Geoprocessing.OpenToolDialogAsync("ba.MakeSuitabilityAnalysisLayer", (IEnumerable<string>)null, (IEnumerable<KeyValuePair<string, string>>)null, (GPToolExecuteEventHandler)null, GPExecuteToolFlags.GPThread, GPToolDialogFlags.ShowHelp, (string)null);
        }), true);
      }
    }

    public ICommand AddWebAppSitesCmd
    {
      get
      {
        return (ICommand)new RelayCommand((Action)(() =>
        {
          ModulesManager.BusinessAnalystModule.AddWebAppSites();
        }), true);
      }
    }

    public ICommand InfographicEditorCmd
    {
      get
      {
        return (ICommand) new RelayCommand((Action) (() => ModulesManager.BusinessAnalystModule.InfographicsEditorBtnClick()), true);
      }
    }

    public ICommand OpenAddBusinessAnalystDataCmd
    {
      get
      {
        return (ICommand)new RelayCommand((Action)(() =>
        {
          ModulesManager.BusinessAnalystModule.OpenAddBusinessAnalystData();
        }), true);
      }
    }

    public ICommand OpenComparisonReportParametersCmd
    {
      get
      {
        return (ICommand)new RelayCommand((Action)(() =>
        {
          ModulesManager.BusinessAnalystModule.OpenComparisonReportParameters();
        }), true);
      }
    }

    public ICommand OpenTerritoryDesignToolCmd
    {
      get
      {
        return (ICommand)new RelayCommand((Func<Task>)(async () =>
        {
          await Geoprocessing.OpenToolDialogAsync("td.CreateTerritorySolution", (IEnumerable<string>)null, (IEnumerable<KeyValuePair<string, string>>)null, (GPToolExecuteEventHandler)null, GPExecuteToolFlags.GPThread, GPToolDialogFlags.ShowHelp, (string)null);
        }), true);
      }
    }

    public ICommand CreateColorCodedLayerCmd
    {
      get
      {
        return (ICommand)new RelayCommand((Func<Task>)(async () =>
        {
          await ColorCodedLayerApi.CreateColorCodedLayerAsync();
        }), true);
      }
    }

    /// <summary>
    /// The lambda returns the module's Task directly, so the RelayCommand gets the operation itself
    /// instead of an extra async wrapper.
    /// </summary>
    public ICommand OpenCustomerProfileToolCmd => (ICommand)new RelayCommand((Func<Task>) (() => ModulesManager.BusinessAnalystModule.CreateCustomerProfileOnClick()), true);

    public ICommand OpenMarketAreaProfileToolCmd => (ICommand)new RelayCommand((Func<Task>) (() => ModulesManager.BusinessAnalystModule.CreateAreaProfileOnClick()), true);

    public ICommand OpenHuffModelToolCmd
    {
      get
      {
        return (ICommand)new RelayCommand((Action)(() =>
        {
          OpenToolDialog("ba.HuffModel");
        }), true);
      }
    }

    public ICommand CalibrateHuffModelToolCmd
    {
      get
      {
        return (ICommand)new RelayCommand((Action)(() =>
        {
          OpenToolDialog("ba.HuffModelCalibration");
        }), true);
      }
    }

    /// <summary>
    /// Synchronous dialog opener shared by the two Huff model commands; it passes no preset
    /// parameters or environments.
    /// </summary>
    private void OpenToolDialog(string toolName)
    {
      Geoprocessing.OpenToolDialog(toolName, (IEnumerable<string>) null, (IEnumerable<KeyValuePair<string, string>>) null, false);
    }

    public ICommand AddSegmentationProfileCmd
    {
      get
      {
        return (ICommand)new RelayCommand((Func<Task>)(async () =>
        {
          await TargetMarketingUtilities.AddSegmentationProfile();
        }), true);
      }
    }

    public ICommand OpenTargetMarketingWizardCmd
    {
      get
      {
        return (ICommand)new RelayCommand((Action)(() =>
        {
          OpenTargetMarketingWizard();
        }), true);
      }
    }

    private void OpenTargetMarketingWizard()
    {
      FrameworkApplication.DockPaneManager.Find("esri_businessAnalyst_targetMarketing_TargetMarketingDockPane").Activate();
    }

    public ICommand CreateNewTargetGroupCmd
    {
      get
      {
        return (ICommand)new RelayCommand((Action)(() =>
        {
        ModulesManager.BusinessAnalystModule.CreateTargetGroup();
      }), true);
    }
    }

    public ICommand AddHuffModelCalibrationCmd
    {
      get
      {
        return (ICommand)new RelayCommand((Action)(() =>
        {
          ModulesManager.BusinessAnalystModule.AddHuffModelCalibration();
        }), true);
      }
    }

    public ICommand RunCalibratedHuffModelCmd
    {
      get
      {
        return (ICommand)new RelayCommand((Action)(() =>
        {
          ModulesManager.BusinessAnalystModule.RunCalibratedHuffModel();
        }), true);
      }
    }

    public ICommand AddSegmentationTargetGroupCmd
    {
      get
      {
        return (ICommand)new RelayCommand((Action)(() =>
        {
          // This RelayCommand takes a plain Action, so the Task-returning AddTargetGroup is handed
          // to Util.NonAwaitCall instead of being awaited.
          Util.NonAwaitCall((Func<Task>)(() => ModulesManager.BusinessAnalystModule.AddTargetGroup()));
        }), true);
      }
    }

    public ICommand AddStatisticalDataCollectionCmd
    {
      get
      {
        return (ICommand)new RelayCommand((Action)(() =>
        {
          ModulesManager.BusinessAnalystModule.AddSDCXOnClick();
        }), true);
      }
    }

    public ICommand NewStatisticalDataCollectionCmd
    {
      get
      {
        return (ICommand)new RelayCommand((Action)(() =>
        {
          ModulesManager.BusinessAnalystModule.NewSDCXOnClick();
        }), true);
      }
    }

    public ICommand AddVariableListCmd
    {
      get
      {
        return (ICommand)new RelayCommand((Action)(() =>
        {
          ModulesManager.BusinessAnalystModule.AddVariableList();
        }), true);
      }
    }

    public ICommand NewVariableListCmd
    {
      get
      {
        return (ICommand)new RelayCommand((Action)(() =>
        {
          ModulesManager.BusinessAnalystModule.NewVariableList();
        }), true);
      }
    }

    /// <summary>
    /// Serializes on a QueuedTask through the data source service; the strings it returns are
    /// compared to detect a real change of data source.
    /// </summary>
    private static async Task<string> SerializeDataSourceInfoAsync(ServiceContracts.DataSourceInfo info)
    {
      return await QueuedTask.Run<string>((Func<string>)(() => BAServicesManager.Instance.DataSourceService.SerializeDataSource(info)), TaskCreationOptions.None);
    }

    public ICommand OpenDataSourceSetupCommand
    {
      get
      {
        return this._openDataSourceSetupCommand ?? (this._openDataSourceSetupCommand = new RelayCommand((Func<Task>) (async () =>
        {
          // Blocks a second country switcher from opening while one is already open. The flag is
          // reset in the finally block at the end, whether or not an exception occurs.
          if (this._isOpenCountrySwitcher)
            return;
          this._isOpenCountrySwitcher = true;
          try
          {
          // Closes the gallery popup before the switcher is shown.
          this.ClosePopup();
          // Falls back to a default DataSourceInfo when the header has no current value, so the
          // switcher and serializer still get a value.
          ServiceContracts.DataSourceInfo info = this.DataSourceHeader.GpBADataSourceValue?.SourceSettings ?? default (ServiceContracts.DataSourceInfo);
          CountrySwitcherSettings countrySwitcherSettings = CountrySwitcherSettings.Create(info);
          // Serializes the starting settings before the switcher runs, so the later comparison is
          // against the settings in effect when the command started.
          string oldEnvValue = await BusinessAnalysisGalleryCtrl.SerializeDataSourceInfoAsync(info);
          IDataSourceSettings newSettings = await CountrySwitcherApi.ShowCountrySwitcherAsync(countrySwitcherSettings);
          // A null result ends the command without touching the environment or the project.
          if (newSettings != null)
          {
            ServiceContracts.DataSourceInfo? settingsFromSettings = DataSourceSettingsTools.GetInfoFromSettings(newSettings);
            if (settingsFromSettings.HasValue)
            {
              ServiceContracts.DataSourceInfo dataSourceInfo = settingsFromSettings.GetValueOrDefault();
              // Copies the chosen display name into alias before serializing, so a selection that
              // differs only in display name still gives a different string and is saved.
              dataSourceInfo.alias = newSettings.DisplayName;
              string newEnvValue = await BusinessAnalysisGalleryCtrl.SerializeDataSourceInfoAsync(dataSourceInfo);
              // Equal strings mean nothing changed, so the environment, the project's dirty state
              // and subscribers are left alone.
              if (oldEnvValue != newEnvValue)
              {
                try
                {
                  ArcGIS.Desktop.Internal.GeoProcessing.Environments env = new ArcGIS.Desktop.Internal.GeoProcessing.Environments((object) BAServicesManager.Instance.GPEnvironmentService);
                  // The environment wrapper is initialized before SetValue is called on it.
                  await env.InitializeAsync(Progressor.None);
                  await env.SetValue("baDataSource", newEnvValue);
                  // Marks the project dirty only after the new environment value is set, then
                  // publishes the change with the chosen settings.
                  Project.Current.SetDirty(true);
                  BADataSourceChangedEvent.Publish(new BADataSourceChangedEventArgs(newSettings));
                }
                catch (Exception ex)
                {
                  // A failure in any step shows its message, and the steps after it are skipped;
                  // for example, if SetValue throws, the project is not marked dirty and no event
                  // is published.
                  ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
                }
              }
            }
          }
          }
          finally
          {
            // Always clears the guard, even after an exception, so the command stays usable.
            this._isOpenCountrySwitcher = false;
          }
        }), true));
      }
    }

    /// <summary>
    /// Stays null until a licensed Initialize creates it; OnDropDownOpened uses it only after the
    /// license check passes.
    /// </summary>
    public BADataSourceMenuItem DataSourceHeader { get; private set; }

    /// <summary>
    /// Set by Initialize from the native license check; it gates InitGroups, SaveGroups and the
    /// refresh in OnDropDownOpened.
    /// </summary>
    public bool IsLicensed { get; private set; }

    public bool TargetMarketingVisible
    {
      get => this._targetMarketingVisible;
      set => this.SetProperty<bool>(ref this._targetMarketingVisible, value, nameof (TargetMarketingVisible));
    }

    public bool HuffModelVisible
    {
      get => this._huffModelVisible;
      set => this.SetProperty<bool>(ref this._huffModelVisible, value, nameof (HuffModelVisible));
    }

    public bool StatisticalDataCollectionsVisible
    {
      get => this._statisticalDataCollectionsVisible;
      set => this.SetProperty<bool>(ref this._statisticalDataCollectionsVisible, value, nameof (StatisticalDataCollectionsVisible));
    }

    public bool VariableListsVisible
    {
      get => this._variableListssVisible;
      set => this.SetProperty<bool>(ref this._variableListssVisible, value, nameof (VariableListsVisible));
    }

    public bool DataSourceVisible
    {
      get => this._dataSourceVisible;
      set => this.SetProperty<bool>(ref this._dataSourceVisible, value, nameof (DataSourceVisible));
    }

    /// <summary>
    /// The setter is private because only OnDropDownOpened derives this value, as it does for
    /// AddBADataVisible and ColorCodedLayerVisible.
    /// </summary>
    public bool InfographicsEditorVisible
    {
      get => this.infographicsEditorVisible_;
      private set => this.SetProperty<bool>(ref this.infographicsEditorVisible_, value, nameof (InfographicsEditorVisible));
    }

    public bool AddBADataVisible
    {
      get => this._addBADataVisible;
      private set => this.SetProperty<bool>(ref this._addBADataVisible, value, nameof (AddBADataVisible));
    }

    public bool ColorCodedLayerVisible
    {
      get => this.colorCodedLayerVisible_;
      private set => this.SetProperty<bool>(ref this.colorCodedLayerVisible_, value, nameof (ColorCodedLayerVisible));
    }

    /// <summary>
    /// Being async void, it calls base.OnDropDownOpened and sets focus only after the header and
    /// visibility updates have been awaited; an unlicensed control returns before either happens.
    /// </summary>
    protected override async void OnDropDownOpened()
    {
      if (!this._isInitialized)
        this.Initialize();
      if (!this.IsLicensed)
        return;
      await this.DataSourceHeader.UpdateAsync();
      IDataSourceSettings dataSourceSettings = await DataSourceSettingsTools.GetDatasourceSettings();
      // For example, with an Online source the infographics editor and Add Data items are hidden;
      // with any other source Add Data shows, and the editor shows only if the web app file
      // exists.
      this.InfographicsEditorVisible = dataSourceSettings.SourceType != DataSourceType.Online && File.Exists(InfographicEditorViewModel.WebAppPath);
      this.AddBADataVisible = dataSourceSettings.SourceType != DataSourceType.Online;
      // Color-coded layer availability is queried on a QueuedTask and assigned back after the
      // await.
      this.ColorCodedLayerVisible = await QueuedTask.Run<bool>((Func<bool>) (() => BAServicesManager.Instance.ColorCodedLayerService.IsColorCodedLayerAvailable()), TaskCreationOptions.None);
      base.OnDropDownOpened();
      ((UIElement) this.Content).Focus();
    }

    protected override void OnDropDownClosed()
    {
      base.OnDropDownClosed();
      // Writes the current group visibility to the registry every time the drop-down closes.
      this.SaveGroups();
    }

    private void Initialize()
    {
      if (this._isInitialized)
        return;
      // Passes the literal 33 to the native check; while unlicensed this runs again on each
      // opening.
      this.IsLicensed = IsExtensionLicenseCheckedOut(33);
      if (!this.IsLicensed)
      {
        // Disables the control and sets the tooltip, leaving _isInitialized false and
        // DataSourceHeader null.
        this.Enabled = false;
        this.DisabledTooltip = AnalysisRibbonRes.NotLicensed_disableTooltip;
      }
      else
      {
        // Loads the group flags before creating the header; _isInitialized is set last, so an
        // exception here causes a retry on the next opening.
        this.InitGroups();
        this.DataSourceHeader = new BADataSourceMenuItem();
        this._isInitialized = true;
      }
    }

    private void InitGroups()
    {
      if (!this.IsLicensed)
        return;
      string savedGroups = string.Empty;
            // SaveGroups builds the same key path, so both methods read and write the same value.
            string settingsKeyPath = "Software\\ESRI\\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + "\\Settings";

      try
      {
                RegistryKey currentUser = Microsoft.Win32.Registry.CurrentUser;
        // If the key is missing, OpenSubKey returns null and GetValue throws; the empty catch then
        // leaves savedGroups empty. A non-string value gives null through the as cast.
        savedGroups = currentUser.OpenSubKey(settingsKeyPath).GetValue("BusinessAnalystDropDownGroups") as string;
      }
      catch
      {
      }
      // Every group starts visible, so a missing or empty setting shows all five groups.
      TargetMarketingVisible = true;
      HuffModelVisible = true;
      StatisticalDataCollectionsVisible = true;
      VariableListsVisible = true;
      DataSourceVisible = true;
      if (string.IsNullOrEmpty(savedGroups))
        return;
      // Only exact "#"-prefixed names hide a group; for example
      // "TargetMarketing;#HuffModel;VariableLists" hides just the Huff model group, and unknown or
      // unprefixed entries are ignored.
      foreach (string groupEntry in savedGroups.Split(';'))
      {
        switch (groupEntry)
        {
          case "#TargetMarketing":
            this.TargetMarketingVisible = false;
            continue;
          case "#HuffModel":
            this.HuffModelVisible = false;
            continue;
          case "#StatisticalDataCollections":
            this.StatisticalDataCollectionsVisible = false;
            continue;
          case "#VariableLists":
            this.VariableListsVisible = false;
            continue;
          case "#DataSource":
            this.DataSourceVisible = false;
            continue;
          default:
            continue;
        }
      }
    }

    /// <summary>
    /// Writes all five groups in a fixed order, prefixing hidden ones with "#" in the format
    /// InitGroups parses; an unlicensed control writes nothing.
    /// </summary>
    private void SaveGroups()
    {
      try
      {
        if (!this.IsLicensed)
          return;
        List<string> values = new List<string>();
        if (!this.TargetMarketingVisible)
          values.Add("#TargetMarketing");
        else
          values.Add("TargetMarketing");
        if (!this.HuffModelVisible)
          values.Add("#HuffModel");
        else
          values.Add("HuffModel");
        if (!this.StatisticalDataCollectionsVisible)
          values.Add("#StatisticalDataCollections");
        else
          values.Add("StatisticalDataCollections");
        if (!this.VariableListsVisible)
          values.Add("#VariableLists");
        else
          values.Add("VariableLists");
        if (!this.DataSourceVisible)
          values.Add("#DataSource");
        else
          values.Add("DataSource");
                string settingsKeyPath = "Software\\ESRI\\" + ArcGIS.Desktop.Internal.Framework.FrameworkApplication.ProductID + "\\Settings";
                RegistryKey currentUser = Microsoft.Win32.Registry.CurrentUser;
        // Opens the key for writing and creates it if it is absent.
        RegistryKey registryKey = currentUser.OpenSubKey(settingsKeyPath, true);
        if (registryKey == null)
        {
                    registryKey = currentUser.CreateSubKey(settingsKeyPath, true);
        }
        RegistryKey userKey = registryKey;
        string valueName = "BusinessAnalystDropDownGroups";
        // Joins the entries with ";"; the list always holds five items, so Aggregate never
        // receives an empty sequence.
        string AppName = values.Aggregate<string>((Func<string, string, string>) ((x, y) => x + ";" + y));
                // The using disposes the key after writing; any registry failure is swallowed by
                // the empty catch, so closing the drop-down never throws.
                using (userKey)
                  userKey.SetValue(valueName, AppName);
      }
      catch
      {
      }
    }
  }
}
