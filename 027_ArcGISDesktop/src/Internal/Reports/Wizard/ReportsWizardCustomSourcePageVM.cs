/*
 * Lets the user pick a data source for each section of a custom or label report template. It also
 * provides SourceElementItem, which holds one section's candidate sources and its current choice.
 * OnInitialize reads the shared ReportsWizardData and builds one SourceElementItem per template
 * section through LoadData, then subscribes to changes on the wizard data. Top-level sections
 * choose from the active map's report-source members. A section that has a parent chooses from
 * sources related to the parent's selection, looked up through the popup service on the
 * QueuedTask. Changing a section's selection updates its template data entry, rebuilds its child
 * sections' lists and re-raises IsValid.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;


namespace ArcGIS.Desktop.Internal.Reports.Wizard
{
  /// <summary>
  /// Holds one template section: its name, an optional parent section name, the candidate sources
  /// and the selected one. When the "remove section" placeholder is present, it sits at index 0
  /// with a null source, and code recognizes it only by its SourceName.
  /// </summary>
  internal class SourceElementItem : ViewModelBase
  {
    private string _sourceSectionName = string.Empty;
    private string _parentSourceName = string.Empty;
    private ObservableCollection<ReportSourceItem> _sourceList = new ObservableCollection<ReportSourceItem>();
    private ReportSourceItem _selectedSource;

    public SourceElementItem()
    {
      // The command is always enabled. BrowseDataSource catches its own exceptions, so the async
      // lambda has nothing to rethrow.
      _browseDataSourceCmd = new RelayCommand(async () => await BrowseDataSource(), true);
    }

    /// <summary>
    /// The finalizer calls Disconnect on the browse command and drops the reference to it.
    /// </summary>
    ~SourceElementItem()
    {
      if (_browseDataSourceCmd != null)
        _browseDataSourceCmd.Disconnect();
      _browseDataSourceCmd = null;
    }

    public string SourceSectionName
    {
      get
      {
        return _sourceSectionName;
      }
      set
      {
        SetProperty(ref _sourceSectionName, value, () => SourceSectionName);
      }
    }

    public string ParentSourceName
    {
      get
      {
        return _parentSourceName;
      }
      set
      {
        SetProperty(ref _parentSourceName, value, () => ParentSourceName);
      }
    }
    
    public ObservableCollection<ReportSourceItem> SourceList
    {
      get
      {
        return _sourceList;
      }

      set
      {
        SetProperty(ref _sourceList, value, () => SourceList);
      }
    }

    public ReportSourceItem SelectedSource
    {
      get
      {
        return _selectedSource;
      }

      set
      {
        SetProperty(ref _selectedSource, value, () => SelectedSource);
      }
    }

    private RelayCommand _browseDataSourceCmd;
    public ICommand BrowseDataSourceCmd
    {
      get { return _browseDataSourceCmd; }
    }

    /// <summary>
    /// Shows the browse dialog filtered to report sources and turns the picked item into a
    /// ReportSourceItem. Map member items are resolved through GetMapMemberAsync; any other item is
    /// read through its data connection XML. The new source is placed at the top of the list and
    /// selected. Any failure returns without changing the list.
    /// </summary>
    internal async Task BrowseDataSource()
    {
      try
      {
        // Connect to the standard browse dialog, by registering a new BrowseProjectFilter or use an existing one:
        var bemilf = new BrowseEnvironment("esri_browseDialogFilters_reportSourcesMap");

        //// Customize the title for the Open dialog:
        bemilf.Title = ReportRes.WizardDataSourceLabel;
        // Only the first selected item is used, so the dialog allows a single pick.
        bemilf.IsMultipleSelect = false;
        bemilf.SaveLocation = true;


        // Show the standard Browse dialog:
        var result = BrowseDialog.ShowDialog(bemilf);

        // Get the path from the Browse dialog, if the result is true:
        if (result.HasValue && result.Value)
        {
          // The cast to IItemInternal is needed because the non-map-member branch reads
          // ItemInfoValue.
          var item = bemilf.SelectedItems.FirstOrDefault() as IItemInternal;
          if (item == null)
            return;
          ReportSourceItem source = null;
          var mapMemberItem = item as ArcGIS.Desktop.Internal.Mapping.MapMembertItem;
          if (mapMemberItem != null)
          {
            MapMember mapMember = null;
            try
            {
              // An exception from this lookup leaves mapMember null, so source stays null and the
              // method returns early.
              mapMember = await LayoutsModule.MappingInternal.GetMapMemberAsync(mapMemberItem.Path);
            }
            catch (Exception) { }

            if (mapMember != null)
              source = new ReportSourceItem(mapMember);
          }
          else
          {
            // The item's info value yields data connection XML, which is deserialized into a
            // CIMDataConnection; a null result aborts.
            var dataConnectionXML = await Core.ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(item.ItemInfoValue);
            var dataConnection = await Util.DeserializeCIMObjectAsync<ArcGIS.Core.CIM.CIMDataConnection>(dataConnectionXML);
            if (dataConnection == null)
              return;
            source = new ReportSourceItem(dataConnection);
          }

          if (source == null)
            return;

          // Insert item after 'Remove Content' item
          if (SourceList.Count > 0 && SourceList[0].SourceName == ReportRes.WizardReportRemoveSection)
          {
            // Insert item after previously added dynamic source
            if (SourceList.Count > 1 && SourceList[1].Source is ArcGIS.Core.CIM.CIMDataConnection)
              _sourceList.RemoveAt(1);
            // When the placeholder is at index 0, any data connection already at index 1 is
            // replaced rather than stacked. For example, [Remove, ConnA, Layer1] becomes [Remove,
            // ConnB, Layer1]. A map member at index 1 is pushed down instead. Without a
            // placeholder (label templates), the source goes to index 0.
            _sourceList.Insert(1, source);
          }
          else
            _sourceList.Insert(0, source);

          // Setting SelectedSource raises PropertyChanged, which the page's handler uses to update
          // template data and child sections.
          SelectedSource = source;

          // Raised explicitly because the collection instance itself did not change.
          NotifyPropertyChanged(() => SourceList);
        }
      }
      catch (Exception ex)
      {

      }
    }

    /// <summary>
    /// Rebuilds a child section's list from its parent's selected source. The list always starts
    /// with the placeholder, followed by one entry per relate whose destination resolves. Only a
    /// MapMember or a standard, feature-dataset or AGS service connection is queried; a null or
    /// other source yields just the placeholder.
    /// </summary>
    public async Task SetRelateList(ReportSourceItem selectedSource)
    {
      SourceList.Clear();
      var newSourceList = new List<ReportSourceItem>();
      // State to remove related content from section
      newSourceList.Add(new ReportSourceItem(null, ReportRes.WizardReportRemoveSection, string.Empty));

      if (selectedSource == null)
      {
        SourceList = new ObservableCollection<ReportSourceItem>(newSourceList);
        return;
      }

      ArcGIS.Desktop.Mapping.MapMember mapMember = null;
      ArcGIS.Core.CIM.CIMDataConnection dataConnection = null;
      if (selectedSource.Source is MapMember)
      {
        dataConnection = null;
        mapMember = selectedSource.Source as ArcGIS.Desktop.Mapping.MapMember;
      }
      else if (selectedSource.Source is ArcGIS.Core.CIM.CIMStandardDataConnection ||
        selectedSource.Source is ArcGIS.Core.CIM.CIMFeatureDatasetDataConnection ||
        selectedSource.Source is ArcGIS.Core.CIM.CIMAGSServiceConnection)
      {
        mapMember = null;
        dataConnection = selectedSource.Source as ArcGIS.Core.CIM.CIMDataConnection;
      }

      if (mapMember == null && dataConnection == null)
      {
        SourceList = new ObservableCollection<ReportSourceItem>(newSourceList);
        return;
      }

      try
      {
        Internal.DesktopService.IPopupRelateInfoInterop[] relInfos = null;
        // The lookups run on the QueuedTask and fill newSourceList there. SourceList is replaced
        // only after the await completes.
        await QueuedTask.Run(() =>
        {
          var provider = Internal.Framework.Utilities.ServiceManager.Find<Internal.DesktopService.IPopupService>();
          if (mapMember != null)
          {
            // Map members are queried by project id, member id and map URI. Data connections are
            // queried by their XML with an empty map URI.
            relInfos = provider.GetRelateInfo(ArcGIS.Desktop.Core.Project.Current.GetID(),
              (mapMember as IInternalMapMember).ID,
              mapMember.Map.URI,
              Internal.Mapping.RelateRole.RelateRoleDestination,
              true);
          }
          else
          {
            relInfos = provider.GetDBRelateInfo(
              ArcGIS.Desktop.Core.Project.Current.GetID(),
              String.Empty,
              ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(dataConnection),
              Internal.Mapping.RelateRole.RelateRoleDestination,
              true);
          }

          if (relInfos != null && relInfos.Count() > 0)
          {
            foreach (var info in relInfos)
            {
              object source = null;
              string cimPath = info.GetDestinationCIMPath();
              // When a relate has no destination CIM path, the service is asked for the related
              // data path by relate name and table name. The member id is -1 for data connection
              // sources.
              if (string.IsNullOrEmpty(cimPath))
              {
                var sourceMapURI = mapMember == null ? string.Empty : mapMember.Map.URI;
                var dataConnectionXML = ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(dataConnection);
                cimPath = provider.GetRelatedDatapath(ArcGIS.Desktop.Core.Project.Current.GetID(), (mapMember as IInternalMapMember)?.ID ?? -1, sourceMapURI, info.GetName(), info.GetTableName(), dataConnectionXML);
              }

              // A path starting with "CIMPATH=" names a map member; any other non-empty path is
              // treated as data connection XML.
              if (!string.IsNullOrEmpty(cimPath) && cimPath.StartsWith("CIMPATH="))
              {
                source = LayoutsModule.MappingInternal.GetMapMember(cimPath);
              }
              else if (!string.IsNullOrEmpty(cimPath))
              {
                source = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<ArcGIS.Core.CIM.CIMDataConnection>(cimPath, false);
              }

              if (source != null)
                newSourceList.Add(new ReportSourceItem(source, info.GetDisplayName(), info.GetName()));
            }
          }
        });
      }
      catch(Exception ex)
      {
      }
      
      // Exceptions above are swallowed, so the list keeps the placeholder plus any relates added
      // before the failure.
      SourceList = new ObservableCollection<ReportSourceItem>(newSourceList);
      NotifyPropertyChanged(() => IsRelateSection);
    }

    /// <summary>
    /// True when the section has a parent, meaning its list comes from SetRelateList.
    /// </summary>
    public bool IsRelateSection
    {
      get
      {
        return !string.IsNullOrEmpty(ParentSourceName);
      }
    }
  }

  /// <summary>
  /// A wizard page holding one SourceElementItem per template section. It starts hidden and becomes
  /// visible when the wizard data marks a custom or label template.
  /// </summary>
  internal class ReportsWizardCustomSourcePageVM : WizardPage
  {
    #region Private Fields

    private string _reportName = string.Empty;
    #endregion Private Fields

    #region Constructors

    public ReportsWizardCustomSourcePageVM()
    {
    }

    #endregion Constructors
    #region Properties
    private ObservableCollection<SourceElementItem> _sectionElementList = new ObservableCollection<SourceElementItem>();

    public string ReportName
    {
      get
      {
        return _reportName;
      }
      set
      {
        // Only on an actual change is the name written back to the wizard data and validity
        // re-evaluated.
        if (SetProperty(ref _reportName, value, () => ReportName))
        {
          _wizardData.ReportName = _reportName;
          NotifyPropertyChanged(() => IsValid);
        }
      }
    }
    public ObservableCollection<SourceElementItem> SectionElementList
    {
      get
      {
        return _sectionElementList;
      }
    }
    private ReportsWizardData _wizardData;
    /// <summary>
    /// Each get creates a new command.
    /// </summary>
    public ICommand HelpCmd
    {
      get
      {
        return new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120001515"), true);
      }
    }
    
    private ExtendedDictionary<string, ReportsWizardSourceData> _customTemplateDataList;
    #endregion Properties
    #region Overrides
  
    /// <summary>
    /// Unsubscribes from the wizard data before releasing it, matching the subscription made at the
    /// end of OnInitialize.
    /// </summary>
    protected override void Dispose()
    {
      if (_wizardData != null)
        _wizardData.PropertyChanged -= WizardData_PropertyChanged;
      _wizardData = null;
      base.Dispose();
    }

    /// <summary>
    /// Nothing is loaded or subscribed when Data is not ReportsWizardData or in related-report
    /// mode. Subscribing last keeps the handler from reacting to the ReportName write-back made
    /// during initialization.
    /// </summary>
    protected override async void OnInitialize()
    {
      base.OnInitialize();

      IsVisible = false;
      _wizardData = Data as ReportsWizardData;
      if (_wizardData == null || _wizardData.WizardMode == ReportWizardMode.RelatedReport)
        return;
      _customTemplateDataList = _wizardData.CustomTemplateDataList;
      Caption = ReportRes.WizardReportCustomSourcePageTitle;
      Tooltip = WizardReportSourcePageDescription;
      InvalidTooltip = ReportRes.WizardReportInvalidPage + "\n" + ReportRes.WizardReportSourcePageInvalidTooltip;

      await LoadData();

      ReportName = _wizardData.ReportName;

      ValidateName();
      NotifyPropertyChanged(() => Caption);
      NotifyPropertyChanged(() => Tooltip);
      NotifyPropertyChanged(() => InvalidTooltip);
      _wizardData.PropertyChanged += WizardData_PropertyChanged;
    }

    /// <summary>
    /// Valid when a name is set and at least one section has a real source rather than the
    /// placeholder. Otherwise the page is valid only if the template is neither custom nor label.
    /// For example, an empty name on a custom template gives false.
    /// </summary>
    public override bool IsValid
    {
      get
      {
        if (string.IsNullOrEmpty(ReportName) || !SectionElementList.Any(i => i.SelectedSource != null && i.SelectedSource.SourceName != ReportRes.WizardReportRemoveSection))
          return !_wizardData.IsCustomTemplate && !_wizardData.IsLabelTemplate;

        return true;
      }
    }
    
    #endregion Overrides
    #region Private Methods
    /// <summary>
    /// Builds the candidates for top-level sections: the placeholder first, unless this is a label
    /// template, then each flattened active-map member that passes IsReportSource. With no active
    /// map, only the placeholder is returned, or an empty list for label templates.
    /// </summary>
    private List<ReportSourceItem> LoadSourceList()
    {
      var sourceList = new List<ReportSourceItem>();
      if (!_wizardData.IsLabelTemplate)
      {
        // State to remove related content from section
        sourceList.Add(new ReportSourceItem(null, ReportRes.WizardReportRemoveSection, string.Empty));
      }
      if (_wizardData.ActiveMap == null)
        return sourceList;

      var result = _wizardData.ActiveMap.GetMapMembersAsFlattenedList();
      foreach (var item in result.Where(i => i.IsReportSource()))
      {
        sourceList.Add(new ReportSourceItem(item));
      }
      return sourceList;
    }

    /// <summary>
    /// Picks a section's initial source. The template's stored MapMember wins over its
    /// DataConnection; if neither is stored, initSource is used. With no source at all, it returns
    /// index 1, the first real entry after the placeholder, or index 0 for a one-entry list. A
    /// source missing from the list is wrapped and inserted at index 1 of the caller's list.
    /// </summary>
    private ReportSourceItem SelectSource(ReportsWizardSourceData dataItem, List<ReportSourceItem> sourceList, object initSource = null)
    {
      if (sourceList == null || sourceList.Count == 0)
        return null;

      if (dataItem != null)
      {
        object source = dataItem.MapMember == null && dataItem.DataConnection == null ? initSource : (object)dataItem.MapMember ?? dataItem.DataConnection;
        if (source == null)
          return sourceList.Count > 1 ? sourceList[1] : sourceList[0];

        var selectedSource = sourceList.FirstOrDefault(x => x.Source == source);
        if (selectedSource == null)
        {
          selectedSource = new ReportSourceItem(source);
          sourceList.Insert(1, selectedSource);
        }
        return selectedSource;
      }

      return sourceList.Count > 1 ? sourceList[1] : sourceList[0];
    }

    /// <summary>
    /// Rebuilds the sections in CustomTemplateInfoList order, skipping sections without a non-null
    /// entry in _customTemplateDataList. Only the first top-level section gets SelectSource with
    /// the map member selected in the TOC. Later top-level sections default to index 0, which is
    /// the placeholder when present. Sources that SelectSource inserts go into the shared
    /// sourceList, so later top-level sections see them too.
    /// </summary>
    private async Task LoadData()
    {
      SectionElementList.Clear();

      if (_wizardData.CustomTemplateInfoList?.Count > 0)
      {
        var sourceList = LoadSourceList();

        bool selectSource = true;
        foreach (var templateInfo in _wizardData.CustomTemplateInfoList)
        {
          ReportsWizardSourceData templateDataItem;
          if (_customTemplateDataList.TryGetValue(templateInfo.SourceSectionName, out templateDataItem) && templateDataItem != null)
          {
            var sourceElementItem = new SourceElementItem();
            sourceElementItem.SourceSectionName = templateInfo.SourceSectionName;
            sourceElementItem.ParentSourceName = templateInfo.ParentSectionName;
            if (string.IsNullOrEmpty(templateInfo.ParentSectionName))
            {
              if (selectSource)
              {
                MapMember mapMember = ReportUtilities.GetSelectedMapTOCReportMapMember();
                sourceElementItem.SelectedSource = SelectSource(templateDataItem, sourceList, mapMember);
              }
              else
                sourceElementItem.SelectedSource = sourceList.Count > 0 ? sourceList[0] : null;

              sourceElementItem.SourceList = new ObservableCollection<ReportSourceItem>(sourceList);
              templateDataItem.UpdateDataSource(sourceElementItem.SelectedSource);
              selectSource = false;
            }
            
            if (!string.IsNullOrEmpty(templateInfo.ParentSectionName))
            {
              // The parent is searched only among sections already added, so it must come earlier
              // in CustomTemplateInfoList.
              var parentItem = _sectionElementList.FirstOrDefault(x => x.SourceSectionName == templateInfo.ParentSectionName);
              await sourceElementItem.SetRelateList(parentItem.SelectedSource);
              var relateSourceList = sourceElementItem.SourceList.ToList();
              // SelectSource may insert the stored source into the copied list, so the list is
              // assigned back afterwards.
              sourceElementItem.SelectedSource = SelectSource(templateDataItem, relateSourceList);
              sourceElementItem.SourceList = new ObservableCollection<ReportSourceItem>(relateSourceList);
              templateDataItem.UpdateDataSource(sourceElementItem.SelectedSource);
            }

            // The handler is attached after the initial selection, so loading does not trigger
            // template updates or relate refreshes.
            sourceElementItem.PropertyChanged += SourceElementItem_PropertyChanged;
            _sectionElementList.Add(sourceElementItem);
            templateDataItem = null;
          }
        }
      }

      NotifyPropertyChanged(() => SectionElementList);
    }

    /// <summary>
    /// When the name is empty, tries the ReportRes.Report base name, then base+"1", base+"2" and so
    /// on until no existing report uses it. For example, if the base and base1 exist, the name
    /// becomes base2.
    /// </summary>
    private void ValidateName()
    {
      if (string.IsNullOrEmpty(ReportName))
      {
        int reportNameCount = 1;
        string newReportName = ReportRes.Report;
        while (ReportsModule.Reports.FirstOrDefault(x => x.Name == newReportName) != null)
          newReportName = string.Format(ReportRes.Report + "{0}", reportNameCount++);

        ReportName = newReportName;
      }
    }

    /// <summary>
    /// Refreshes only direct children and selects their first relate, or the placeholder when none
    /// exist. Each child's SelectedSource change re-enters SourceElementItem_PropertyChanged, which
    /// then refreshes that child's own children.
    /// </summary>
    private async Task UpdateRelatedItems(SourceElementItem sourceItem)
    {
      var relatedItems = _sectionElementList.Where(e => e.ParentSourceName == sourceItem.SourceSectionName).ToList();
      foreach (var relatedItem in relatedItems)
      {
        if (relatedItem != null)
        {
          await relatedItem.SetRelateList(sourceItem.SelectedSource);
          relatedItem.SelectedSource = SelectSource(null, relatedItem.SourceList.ToList());
        }
      }
    }

    /// <summary>
    /// Keeps the page in step with the wizard data. Template list or template type changes reload
    /// all sections, and a type change also sets visibility and switches the description between
    /// the label and custom text.
    /// </summary>
    private async void WizardData_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      ReportsWizardData wizardData = sender as ReportsWizardData;
      if (wizardData == null || e == null || string.IsNullOrEmpty(e.PropertyName))
        return;

      if (e.PropertyName == "ReportName")
      {
        ReportName = wizardData.ReportName;
        ValidateName();
      }

      if (e.PropertyName == "CustomTemplateInfoList")
      {
        await LoadData();

        NotifyPropertyChanged(() => IsValid);
      }

      if (e.PropertyName == "IsCustomTemplate" || e.PropertyName == "IsLabelTemplate")
      {
        await LoadData();

        IsVisible = wizardData.IsCustomTemplate || wizardData.IsLabelTemplate;

        NotifyPropertyChanged(() => WizardReportSourcePageDescription);
        Tooltip = WizardReportSourcePageDescription;
        NotifyPropertyChanged(() => Tooltip);
      }
    }

    /// <summary>
    /// On a selection change, the choice is stored in the section's template data, child sections
    /// are refreshed and IsValid is re-raised. NotifyValueChanged runs for the section key even
    /// when no entry exists.
    /// </summary>
    private async void SourceElementItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      var sourceItem = sender as SourceElementItem;
      if (sourceItem == null || e == null || string.IsNullOrEmpty(e.PropertyName))
        return;

      if (e.PropertyName == "SelectedSource")
      {
        ReportsWizardSourceData templateDataItem;
        if (_customTemplateDataList.TryGetValue(sourceItem.SourceSectionName, out templateDataItem) && templateDataItem != null)
        {
          templateDataItem.UpdateDataSource(sourceItem.SelectedSource);
          await UpdateRelatedItems(sourceItem);

          NotifyPropertyChanged(() => IsValid);
        }
        _customTemplateDataList.NotifyValueChanged(sourceItem.SourceSectionName);
      }
    }

    /// <summary>
    /// A null wizard data counts as not a label template.
    /// </summary>
    public string WizardReportSourcePageDescription
    {
      get
      {
        var isLabelTemplate = _wizardData?.IsLabelTemplate ?? false;
        return isLabelTemplate ? ReportRes.WizardReportLabelSourcePageDescription : ReportRes.WizardReportCustomSourcePageDescription;
      }
    }
    #endregion Private Methods
  }
}
