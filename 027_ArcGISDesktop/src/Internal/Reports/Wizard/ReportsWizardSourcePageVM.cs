/*
 * Runs the source page of the reports wizard, where the user picks a report name and the data the
 * report reads. For a new report or subreport, the list holds report-capable members of the
 * wizard's active map, plus one data connection kept at index 0. The page then picks a unique
 * default name and rebuilds the list when the project, map view or layers change. For a related
 * report, the list holds relates of the parent section's source that the report does not use yet,
 * queried on the worker thread. The choice is written into the ReportsWizardSourceData that the
 * wizard shares with other pages. Property-changed handlers on that object and on
 * ReportsWizardData feed outside changes back into the selection and name. Dispose detaches every
 * handler and subscription.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Reports;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Internal.Reports.Wizard
{
  internal class ReportsWizardSourcePageVM : WizardPage
  {
    private string _reportName = string.Empty;
    /// <summary>
    /// Whenever a data connection is listed, it sits at index 0. LoadSourceList, SelectSource and
    /// BrowseDataSource all rely on that position.
    /// </summary>
    private ObservableCollection<ReportSourceItem> _sourceList = new ObservableCollection<ReportSourceItem>();
    private ReportsWizardData _wizardData;
    /// <summary>
    /// The same object as _wizardData.SystemTemplateData, so a selection made here is visible to
    /// the other wizard pages.
    /// </summary>
    private ReportsWizardSourceData _sourceData;
    private ReportSourceItem _selectedSource;
    private ArcGIS.Desktop.Framework.RelayCommand _browseDataSourceCmd;

    #region public properties
    public string ReportName
    {
      get { return _reportName; }
      set
      {
        // Before OnInitialize attaches wizard data, the name is only stored locally. After that,
        // each real change is copied into the wizard data, and the page's validity is re-raised.
        if (SetProperty(ref _reportName, value, () => ReportName) && _wizardData != null)
        {
          _wizardData.ReportName = _reportName;
          NotifyPropertyChanged(() => IsValid);
        }
      }
    }

    public ObservableCollection<ReportSourceItem> SourceList
    {
      get { return _sourceList; }
    }
    public ReportSourceItem SelectedSource
    {
      get { return _selectedSource; }
      set
      {
        if (SetProperty(ref _selectedSource, value, () => SelectedSource) && _sourceData != null)
        {
          // Only a real change reaches here. It pushes the chosen item into the shared source
          // data, which may be null when the selection is cleared.
          _sourceData.UpdateDataSource(_selectedSource);
          // if(IsNewReport), name is initialized OnInitialize() - IsNewReport is false now
          if (!IsNewReport && string.IsNullOrEmpty(ReportName))
          {
            // For a related report, an empty name is filled with the chosen relate's name, and
            // that relate name is recorded in the source data.
            ReportName = _selectedSource?.RelateName;
            _sourceData.RelateName = _selectedSource?.RelateName;
          }
          NotifyPropertyChanged(() => IsValid);
        }
      }
    }
    public bool IsNewReport
    {
      // False when no wizard data is attached. Any mode other than NewReport or NewSubreport
      // counts as a related report.
      get { return _wizardData != null && (_wizardData.WizardMode == ReportWizardMode.NewReport || _wizardData.WizardMode == ReportWizardMode.NewSubreport); }
    }

    public ICommand HelpCmd
    {
      get
      {
        return new RelayCommand(() =>
        {
          FrameworkApplication.ShowHelpTopic("120001515");
        }, true);
      }
    }
    #endregion

    private ReportsWizardSourcePageVM()
    {
      // The command is built once here, so Dispose can disconnect it. BrowseDataSource catches its
      // own exceptions, so the async lambda does not throw.
      _browseDataSourceCmd = new RelayCommand(async () => await BrowseDataSource(), true);
    }

    #region Protected functions
    protected override void Dispose()
    {
      if (_wizardData != null)
        _wizardData.PropertyChanged -= WizardData_PropertyChanged;
      _wizardData = null;

      if (_sourceData != null)
        _sourceData.PropertyChanged -= SourceData_PropertyChanged;
      _sourceData = null;

      if (_browseDataSourceCmd != null) _browseDataSourceCmd.Disconnect();
      _browseDataSourceCmd = null;

      // Runs in both modes, although only new-report mode subscribed to these events.
      ProjectItemDeletedEvent.Unsubscribe(OnProjectItemDeleted);
      ActiveMapViewChangedEvent.Unsubscribe(OnActiveMapViewChanged);
      LayersRemovedEvent.Unsubscribe(OnLayersRemoved);
      LayersAddedEvent.Unsubscribe(OnLayersAdded);

      base.Dispose();
    }

    protected override void OnInitialize()
    {
      base.OnInitialize();

      // Without ReportsWizardData the page stops here. No handlers are attached, _sourceData stays
      // null, and the property setters only store values locally.
      _wizardData = this.Data as ReportsWizardData;
      if (_wizardData == null)
        return;

      // Creates the shared source data on first use, so later pages and re-initialisation reuse
      // the same instance.
      if (_wizardData.SystemTemplateData == null)
      {
        var data = new ReportsWizardSourceData();
        _wizardData.SystemTemplateData = data;
      }

      _sourceData = _wizardData.SystemTemplateData;

      if (IsNewReport)
      {
        Caption = LocalResources.ReportRes.WizardReportSourcePageTitle;
        Tooltip = LocalResources.ReportRes.WizardReportSourcePageDescription;
        InvalidTooltip = LocalResources.ReportRes.WizardReportInvalidPage + "\n" + LocalResources.ReportRes.WizardReportSourcePageInvalidTooltip;

        LoadSourceList();

        // Keeps a name already in the wizard data. A unique default is generated only when that
        // name is empty.
        ReportName = _wizardData.ReportName;
        if (string.IsNullOrEmpty(ReportName))
        {
          // With base name B and reports named B and B1 already present, the loop tries B, then
          // B1, then B2, and settles on B2.
          int duplicate = 1;
          string newReportName = LocalResources.ReportRes.Report;
          while (ReportsModule.Reports.FirstOrDefault(x => x.Name == newReportName) != null)
          {
            newReportName = string.Format(LocalResources.ReportRes.Report + "{0}", duplicate++);
          }
          ReportName = newReportName;
        }

        // Subscribed only in new-report mode, because only the map-based list needs rebuilding
        // when maps or layers change.
        ProjectItemDeletedEvent.Subscribe(OnProjectItemDeleted, false);
        ActiveMapViewChangedEvent.Subscribe(OnActiveMapViewChanged, false);
        LayersRemovedEvent.Subscribe(OnLayersRemoved, false);
        LayersAddedEvent.Subscribe(OnLayersAdded, false);
      }
      else
      {
        // IsNewReport == false(Related Report)
        Caption = LocalResources.ReportRes.WizardRelatedReportSourcePageTitle;
        Tooltip = LocalResources.ReportRes.WizardRelatedReportSourcePageDescription;
        InvalidTooltip = LocalResources.ReportRes.WizardReportInvalidPage + "\n" + LocalResources.ReportRes.WizardRelatedReportSourcePageInvalidTooltip;

        // LoadRelateList is async void and returns at its first await. The rest of this method
        // runs before the relates arrive.
        LoadRelateList();
      }

      NotifyPropertyChanged(() => IsNewReport);
      NotifyPropertyChanged(() => Caption);
      NotifyPropertyChanged(() => Tooltip);
      NotifyPropertyChanged(() => InvalidTooltip);

      // The handlers are attached after the initial name and selection are set, so those
      // assignments do not loop back through the handlers.
      _wizardData.PropertyChanged += WizardData_PropertyChanged;
      _sourceData.PropertyChanged += SourceData_PropertyChanged;
    }

    public override bool IsValid
    {
      // Valid when there is a name and a selected source. A custom or label template hides this
      // page, and a hidden page counts as valid even with nothing chosen.
      get { return (!string.IsNullOrEmpty(ReportName) && this.SelectedSource != null) || ((_wizardData.IsCustomTemplate || _wizardData.IsLabelTemplate) && !IsVisible); }
    }
    #endregion

    #region load data
    /// <summary>
    /// A data connection at index 0 is not a map member, so it is carried over here, or rebuilding
    /// from the map would drop it.
    /// </summary>
    private void LoadSourceList()
    {
      ReportSourceItem dataSource = null;
      if (SourceList.Count > 0 &&
          SourceList[0].Source is CIMDataConnection)
        dataSource = SourceList[0];

      List<ReportSourceItem> sourceList = new List<ReportSourceItem>();
      if (dataSource != null)
        sourceList.Add(dataSource);

      if (_wizardData?.ActiveMap != null)
      {
        foreach (var mapMember in _wizardData.ActiveMap.GetMapMembersAsFlattenedList())
        {
          // Members are added in the order of the map's flattened list, which includes members
          // nested in group layers.
          if (mapMember.IsReportSource())
          {
            ReportSourceItem item = new ReportSourceItem(mapMember);
            sourceList.Add(item);
          }
        }
      }

      // Swaps in a new collection instead of editing the old one. SelectSource then raises
      // SourceList so the view binds to the new instance.
      _sourceList = new ObservableCollection<ReportSourceItem>(sourceList);
      SelectSource();
    }

    /// <summary>
    /// Matches the shared source data against the list and selects the matching item. When neither
    /// a map member nor a data connection is set, the selection is left as is, but both properties
    /// are still raised.
    /// </summary>
    private void SelectSource()
    {
      if (_sourceData?.MapMember != null ||
          _sourceData?.DataConnection != null)
      {
        // A map member takes precedence over a data connection when both are set.
        object source = (object)_sourceData.MapMember ?? _sourceData.DataConnection;

        // Both sides are typed object, so == compares references. The item must wrap the very same
        // instance.
        ReportSourceItem reportSource = _sourceList.FirstOrDefault(x => x.Source == source);
        // A data connection that is not in the list is added at index 0 and selected. An unmatched
        // map member is not added, so the selection becomes null.
        if (reportSource == null &&
            _sourceData.DataConnection != null)
        {
          reportSource = new ReportSourceItem(source);
          _sourceList.Insert(0, reportSource);
        }
        SelectedSource = reportSource;
      }
      NotifyPropertyChanged(() => SourceList);
      NotifyPropertyChanged(() => SelectedSource);
    }
    /// <summary>
    /// Fills the list with relates from the section that will hold the related report. It returns
    /// without selecting anything when no insert section, parent container or parent data source is
    /// found.
    /// </summary>
    private async void LoadRelateList()
    {
      SourceList.Clear();

      var report = Report.Active;
      if (report != null &&
          _wizardData.WizardMode == ReportWizardMode.RelatedReport)
      {
        var insertSection = ReportsWizardDockPaneVM.GetReportWizardDockPane()?.InsertSectionName;
        if (insertSection == null)
          return;

        var relateSection = report.Layout.FindElement(insertSection);
        var parentContainer = relateSection?.Parent;
        if (parentContainer == null)
          return;

        MapMember mapMember = null;
        CIMDataConnection dataConnection = null;

        // The parent is either an existing relate section, for a nested relate, or a report
        // section. Both give a map member or a data connection as the origin.
        if (parentContainer is ArcGIS.Desktop.Reports.ReportRelateSection alreadyRelate)
        {
          mapMember = alreadyRelate.DataSource?.MapMember;
          dataConnection = alreadyRelate.DataSource?.DataConnection;
        }
        else if (parentContainer is ArcGIS.Desktop.Reports.ReportSection overviewSection)
        {
          mapMember = overviewSection.DataSource?.MapMember;
          dataConnection = overviewSection.DataSource?.DataConnection;
        }

        if (mapMember == null && dataConnection == null)
          return;

        try
        {
          IPopupRelateInfoInterop[] relateInfos = null;
          // Items are gathered on the worker thread and added to the observable SourceList only
          // after the await, back on the calling context.
          List<ReportSourceItem> newSourceList = new List<ReportSourceItem>();
          await ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
          {
            IPopupService service = ServiceManager.Find<IPopupService>();

            // A map member is queried by project, member id and map URI. A data connection is
            // queried by its XML, with an empty map URI.
            if (mapMember != null)
              relateInfos = service.GetRelateInfo(
                Project.Current.GetID(),
                (mapMember as IInternalMapMember).ID,
                mapMember.Map.URI,
                RelateRole.origin,
                true);  // include the query related
            else
              relateInfos = service.GetDBRelateInfo(
                Project.Current.GetID(),
                string.Empty,
                XmlUtil.ToXml(dataConnection),
                RelateRole.origin,
                true);

            if (relateInfos != null && relateInfos.Length > 0)
            {
              // Holds the relate names the report already uses under this parent, so a relate
              // cannot be added twice.
              HashSet<string> allRelates = report.GetAllRelates(parentContainer);

              for (int i = 0; i < relateInfos.Length; i++)
              {
                object source = null;
                string path = relateInfos[i].GetDestinationCIMPath();
                // An empty destination path marks a related-records query. Its data path is
                // requested separately, with -1 and an empty URI when the origin is a data
                // connection.
                if (string.IsNullOrEmpty(path))
                {
                  // RelatedRecordsQuery
                  string uri = mapMember?.Map.URI ?? string.Empty;
                  string xmlDataConnection = XmlUtil.ToXml(dataConnection);
                  path = service.GetRelatedDatapath(
                    Project.Current.GetID(),
                    (mapMember as IInternalMapMember)?.ID ?? -1,
                    uri,
                    relateInfos[i].GetName(),
                    relateInfos[i].GetTableName(),
                    xmlDataConnection);
                }

                // A path prefixed with CIMPATH= resolves to a map member. Any other non-empty path
                // is read as the XML of a CIMDataConnection.
                if (!string.IsNullOrEmpty(path) && path.StartsWith("CIMPATH="))
                {
                  source = LayoutsModule.MappingInternal.GetMapMember(path);
                }
                else if (!string.IsNullOrEmpty(path))
                {
                  source = XmlUtil.DeserializeXML<CIMDataConnection>(path, false);
                }

                // A relate that resolves to no source is skipped, like one the report already
                // uses.
                if (!allRelates.Contains(relateInfos[i].GetName()) && source != null)
                {
                  ReportSourceItem item = new ReportSourceItem(source, relateInfos[i].GetDisplayName(), relateInfos[i].GetName());
                  newSourceList.Add(item);
                }
              }
            }
          });

          // Items are added only when the query finishes. When it throws, the list stays empty,
          // but SelectSource still runs.
          foreach (var item in newSourceList)
            SourceList.Add(item);
        }
        catch
        {
        }
      }

      SelectSource();
    }
    #endregion

    #region event handler
    private void WizardData_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      var ondData = sender as ReportsWizardData;
      if (ondData == null || e == null || string.IsNullOrEmpty(e.PropertyName))
        return;

      // Mirrors name changes made elsewhere in the wizard. Echoing back a name this page set
      // passes the same value again, which SetProperty does not count as a change.
      if (e.PropertyName == "ReportName")
        ReportName = ondData.ReportName;
      if (e.PropertyName == "IsCustomTemplate" || e.PropertyName == "IsLabelTemplate")
      {
        // A custom or label template hides this page, and that in turn changes IsValid.
        IsVisible = !ondData.IsCustomTemplate && !ondData.IsLabelTemplate;
        NotifyPropertyChanged(() => IsValid);
      }
    }

    private void SourceData_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      var sourceData = sender as ReportsWizardSourceData;
      if (sourceData == null || e == null || string.IsNullOrEmpty(e.PropertyName))
        return;

      // Re-selects when another page changes the map member or the data connection in the shared
      // source data.
      if (e.PropertyName == "MapMember" || e.PropertyName == "DataConnection")
        SelectSource();
    }

    private void OnProjectItemDeleted(ProjectItemDeletedEventArgs eventArgs)
    {
      // Rebuilds only when the deleted item's path equals the URI of the wizard's active map. It
      // then moves to the map of the current map view.
      if (eventArgs?.Item?.Path == _wizardData.ActiveMap?.URI)
      {
        _wizardData.ActiveMap = LayoutsModule.MappingInternal?.ActiveMapView?.Map;
        Utilities.NonAwaitScheduleUIThread(LoadSourceList, System.Windows.Threading.DispatcherPriority.Normal, true);
      }
    }

    private void OnActiveMapViewChanged(ActiveMapViewChangedEventArgs args)
    {
      if (args?.IncomingView?.Map == null)
        return;

      // Switches maps when none is set, when nothing is selected, or when the selection is a data
      // connection. A selected map-member source survives a view change.
      if (_wizardData != null && (_wizardData.ActiveMap == null || this.SelectedSource == null || _sourceData?.DataConnection != null))
      {
        _wizardData.ActiveMap = LayoutsModule.MappingInternal?.ActiveMapView?.Map;
        Utilities.NonAwaitScheduleUIThread(LoadSourceList, System.Windows.Threading.DispatcherPriority.Normal, true);
      }
    }
    private void OnLayersRemoved(LayerEventsArgs e)
    {
      // Any layer removal or addition rebuilds the list on the UI thread. The current map member
      // or connection is then re-matched by SelectSource.
      Utilities.NonAwaitScheduleUIThread(LoadSourceList, System.Windows.Threading.DispatcherPriority.Normal, true);
    }
    private void OnLayersAdded(LayerEventsArgs e)
    {
      Utilities.NonAwaitScheduleUIThread(LoadSourceList, System.Windows.Threading.DispatcherPriority.Normal, true);
    }
    #endregion

    #region Browse data source
    public ICommand BrowseDataSourceCmd
    {
      get { return _browseDataSourceCmd; }
    }

    /// <summary>
    /// Shows a single-select browse dialog. Cancelling, picking nothing, or a source that cannot be
    /// resolved ends the method without change.
    /// </summary>
    internal async Task BrowseDataSource()
    {
      try
      {
        var browse = new BrowseEnvironment("esri_browseDialogFilters_reportSourcesMap");
        browse.Title = LocalResources.ReportRes.WizardDataSourceLabel;
        browse.IsMultipleSelect = false;
        browse.SaveLocation = true;

        var result = BrowseDialog.ShowDialog(browse);
        if (!result.HasValue || !result.Value)
          return;

        var item = browse.SelectedItems.FirstOrDefault() as IItemInternal;
        if (item == null)
          return;

        ReportSourceItem newSource = null;
        var mapMemberItem = item as MapMembertItem;
        if (mapMemberItem != null)
        {
          MapMember mapMember = null;
          try
          {
            // A map member that fails to resolve leaves newSource null, so the method returns at
            // the check below.
            mapMember = await LayoutsModule.MappingInternal.GetMapMemberAsync(mapMemberItem.Path);
          }
          catch (Exception) { }
          if (mapMember != null)
            newSource = new ReportSourceItem(mapMember);
        }
        else
        {
          // Any other item is turned into a data connection read from its item info. A null result
          // ends the method.
          var connection = await Util.DeserializeCIMObjectAsync<CIMDataConnection>(
            await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(item.ItemInfoValue));
          if (connection == null)
            return;

          newSource = new ReportSourceItem(connection);
        }

        if (newSource == null)
          return;

        // Removes the connection at index 0 before inserting the new source there. The list never
        // holds more than one browsed connection, and it stays first.
        if (SourceList.Count > 0 &&
            SourceList[0].Source is CIMDataConnection)
          _sourceList.RemoveAt(0);
        _sourceList.Insert(0, newSource);
        // Setting the selection pushes the new source into the shared source data.
        SelectedSource = newSource;
        NotifyPropertyChanged(() => SourceList);
      }
      catch { }
    }
    #endregion

    #region resource
    public string WizardReportSourcePageDescription
    {
      // These four texts switch between new-report and related-report wording according to
      // IsNewReport.
      get { return IsNewReport ? LocalResources.ReportRes.WizardReportSourcePageDescription : LocalResources.ReportRes.WizardRelatedReportSourcePageDescription; }
    }
    public string WizardDataSourceLabel
    {
      get { return IsNewReport ? LocalResources.ReportRes.WizardDataSourceLabel : LocalResources.ReportRes.WizardRelationshipLabel; }
    }
    public string WizardReportSourcePageTitle
    {
      get { return IsNewReport ? LocalResources.ReportRes.WizardReportSourcePageTitle : LocalResources.ReportRes.WizardRelatedReportSourcePageTitle; }
    }
    public string WizardReportSourcePageHelp
    {
      get { return IsNewReport ? LocalResources.ReportRes.WizardReportSourcePageHelp : LocalResources.ReportRes.WizardRelatedReportSourcePageHelp; }
    }
    #endregion
  }
}
