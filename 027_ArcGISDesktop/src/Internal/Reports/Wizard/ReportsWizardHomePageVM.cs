/*
 * Backs the report wizard's home page, where the user picks either a system report template or a
 * custom .rptt template. OnInitialize takes the page's Data as the shared ReportsWizardData and
 * starts asynchronous loads of system templates. For new reports or subreports it also loads
 * custom templates, then subscribes to the data's PropertyChanged. Choosing a template writes it
 * into that shared data, and custom or label templates are then loaded through LoadTemplate, which
 * rebuilds the per-section data dictionary. Setters and the data change handler re-raise dependent
 * property names, so the view refreshes validity, tooltips and which description panel shows.
 */
namespace ArcGIS.Desktop.Internal.Reports.Wizard
{
  using System;
  using System.ComponentModel;
  using System.Linq;
  using System.Windows.Data;
  using ArcGIS.Desktop.Core;
  using ArcGIS.Desktop.Reports;
  using ArcGIS.Desktop.Internal.Framework;
  using ArcGIS.Desktop.Internal.Reports.LocalResources;
  using sysenv = System.Environment;

  internal class ReportsWizardHomePageVM : ArcGIS.Desktop.Framework.Contracts.WizardPage
  {
    /// <summary>
    /// Filled once by LoadSystemTemplates and stays null if that fetch throws. LoadCustomTemplates
    /// also reads it to drop custom entries whose path matches a system template.
    /// </summary>
    private System.Collections.Generic.IReadOnlyList<ArcGIS.Desktop.Reports.ReportTemplate> _systemTemplates;
    /// <summary>
    /// Default collection view over _systemTemplates with TemplateFilter applied; null until system
    /// templates have loaded, so ReportTemplates reads null before then.
    /// </summary>
    private System.ComponentModel.ICollectionView _templatesView;
    private ArcGIS.Desktop.Reports.ReportTemplate _selectedSystemTemplate;
    private ArcGIS.Desktop.Reports.ReportTemplate _selectedCustomTemplate;
    private ArcGIS.Desktop.Framework.RelayCommand _browseCustomTemplateCmd;
    /// <summary>
    /// The same collection instance is kept for the page's lifetime and is only cleared and
    /// refilled, so a view bound to CustomTemplates keeps seeing later additions.
    /// </summary>
    private System.Collections.ObjectModel.ObservableCollection<ArcGIS.Desktop.Reports.ReportTemplate> _customTemplates = new();
    /// <summary>
    /// Wizard state shared with the other pages. It is null when Data is not a ReportsWizardData,
    /// and LoadTemplate replaces it with whatever its load call returns.
    /// </summary>
    private ReportsWizardData _wizardData;

    // Page properties
    public bool NewReport => _wizardData != null && (_wizardData.WizardMode == ReportWizardMode.NewReport || _wizardData.WizardMode == ReportWizardMode.NewSubreport);

    // Template selection
    public bool IsCustomTemplate
    {
      get => _wizardData != null && _wizardData.IsCustomTemplate;
      set
      {
        // Only a real change with data present is stored and refreshes the description panels. The
        // raise below happens regardless, so a binding that pushed a value the data could not take
        // re-reads the actual one.
        if (_wizardData != null && _wizardData.IsCustomTemplate != value)
        {
          _wizardData.IsCustomTemplate = value;
          NotifyPropertyChanged("ShowSystemTemplateDescriptions");
          NotifyPropertyChanged("ShowCustomTemplateDescriptions");
          NotifyPropertyChanged("ShowLabelTemplateDescriptions");
        }
        NotifyPropertyChanged(nameof(IsCustomTemplate));
      }
    }

    /// <summary>
    /// A label template suppresses the system description even on the system tab, so the system and
    /// label panels are never shown together.
    /// </summary>
    public bool ShowSystemTemplateDescriptions => !IsCustomTemplate && _wizardData != null && !_wizardData.IsLabelTemplate;
    public bool ShowCustomTemplateDescriptions => IsCustomTemplate;
    public bool ShowLabelTemplateDescriptions => _wizardData?.IsLabelTemplate == true;

    /// <summary>
    /// A new command object is built on every read of this property; executing it opens this page's
    /// help topic by its id.
    /// </summary>
    public System.Windows.Input.ICommand HelpCmd => new ArcGIS.Desktop.Framework.RelayCommand(
      () =>
      {
        // This page's help topic
        ArcGIS.Desktop.Framework.FrameworkApplication.ShowHelpTopic("120001515");
      }, true);

    /// <summary>
    /// The browse command is created here once and torn down in Dispose. Executing it awaits
    /// BrowseCustomTemplate, which swallows its own errors.
    /// </summary>
    private ReportsWizardHomePageVM()
    {
      _browseCustomTemplateCmd = new ArcGIS.Desktop.Framework.RelayCommand(
        async () => await BrowseCustomTemplate(), true);
    }

    protected override void Dispose()
    {
      // Unsubscribing stops the shared data from calling WizardData_PropertyChanged on a disposed
      // page.
      if (_wizardData != null)
        _wizardData.PropertyChanged -= WizardData_PropertyChanged;
      if (_browseCustomTemplateCmd != null)
        _browseCustomTemplateCmd.Disconnect();
      _browseCustomTemplateCmd = null;
      base.Dispose();
    }

    protected override void OnInitialize()
    {
      base.OnInitialize();
      // Without a ReportsWizardData the page stays uninitialized: no templates load, captions stay
      // unset, and IsValid reads false.
      _wizardData = this.Data as ReportsWizardData;
      if (_wizardData == null)
        return;

      // LoadSystemTemplates and LoadCustomTemplates are async void, so each returns at its first
      // await that does not complete at once. The rest of this method runs before their lists
      // arrive, and their own notifications refresh the view later.
      LoadSystemTemplates();
      // Custom templates are offered only for new reports and subreports; related reports list
      // system templates alone.
      if (NewReport)
      {
        LoadCustomTemplates();
      }

      Caption = ReportRes.WizardReportHomePageTitle;
      Tooltip = NewReport ? ReportRes.WizardReportHomePageDescription : ReportRes.WizardRelatedReportHomePageDescription;
      InvalidTooltip = ReportRes.WizardReportInvalidPage + "\n" + ReportRes.WizardReportHomePageInvalidTooltip;

      // Initialize to System templates
      IsCustomTemplate = false;

      NotifyPropertyChanged("NewReport");
      NotifyPropertyChanged("Caption");
      NotifyPropertyChanged("Tooltip");
      NotifyPropertyChanged("InvalidTooltip");
      NotifyPropertyChanged("IsValid");
      NotifyPropertyChanged("IsCustomTemplate");
      NotifyPropertyChanged("ShowSystemTemplateDescriptions");
      NotifyPropertyChanged("ShowCustomTemplateDescriptions");
      NotifyPropertyChanged("ShowLabelTemplateDescriptions");

      // Subscribed only after the initial state is set, so the assignments above do not reach
      // WizardData_PropertyChanged.
      _wizardData.PropertyChanged += WizardData_PropertyChanged;
    }

    /// <summary>
    /// Validity follows the active tab: on the custom tab a chosen system template does not count,
    /// and the reverse holds too. With no wizard data both null-conditionals yield null, so the
    /// page is invalid.
    /// </summary>
    public override bool IsValid => IsCustomTemplate ? _wizardData?.CustomTemplate != null : _wizardData?.SystemTemplate != null;

    public System.Windows.Input.ICommand BrowseCustomTemplateCmd => _browseCustomTemplateCmd;

    /// <summary>
    /// Shows a single-select open dialog for *.rptt files, starting in the custom template folder.
    /// It reads the chosen file's template info, appends it and selects it, and selecting writes it
    /// into the wizard data and loads it. A cancelled dialog, a null template info, or an exception
    /// from the dialog or the read leaves the list and selection unchanged.
    /// </summary>
    internal async System.Threading.Tasks.Task BrowseCustomTemplate()
    {
      try
      {
        var rptProject = ArcGIS.Desktop.Core.BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
        rptProject.BrowsingFilesMode = true;
        rptProject.Name = ReportRes.ReportCustomTemplateFilterName;
        rptProject.FileExtension = "*.rptt";

        ArcGIS.Desktop.Internal.Core.BrowseEnvironment filter = new ArcGIS.Desktop.Internal.Core.BrowseEnvironment(string.Empty);
        filter.Filter = rptProject;
        filter.Title = ReportRes.ReportCustomTemplateLoadBrowseName;
        filter.IsSaveMode = false;
        filter.IsMultipleSelect = false;

        // Environment variables in the configured folder, written as %NAME%, are expanded so the
        // dialog opens at a real path.
        filter.InitialLocation = sysenv.ExpandEnvironmentVariables(ArcGIS.Desktop.Reports.ReportsModule.ReportCustomTemplatePath);
        filter.SaveLocation = true;

        var result = ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(filter);
        // ShowDialog returns a nullable bool, so only an explicit true counts. Only the first
        // selected item is used, and it must be an Item to supply a path.
        if (result == true && filter.SelectedItems.FirstOrDefault() is Item projectItem)
        {
          var customTemplate = await ArcGIS.Desktop.Reports.ReportTemplateManager.GetCustomTemplateInfoAsync(projectItem.Path);

          if (customTemplate == null)
            return;

          // Add
          _customTemplates.Add(customTemplate);
          // The entry is appended without a path check, so browsing to a file already listed adds
          // a second entry; selecting it updates validity and loads the template.
          this.SelectedCustomTemplate = customTemplate;
          NotifyPropertyChanged("CustomTemplates");
        }
      }
      catch (System.Exception)
      {
      }
    }

    // System templates
    public System.ComponentModel.ICollectionView ReportTemplates => _templatesView;

    public ArcGIS.Desktop.Reports.ReportTemplate SelectedSystemTemplate
    {
      get => _selectedSystemTemplate;
      set
      {
        // SetProperty reports whether the value changed, so re-selecting the current template does
        // nothing further.
        if (SetProperty(ref _selectedSystemTemplate, value, () => SelectedSystemTemplate))
        {
          if (_wizardData != null)
          {
            _wizardData.SystemTemplate = _selectedSystemTemplate;

            // Special case where users selects a label template - these have no source, load template info and go to next page.
            if (_selectedSystemTemplate != null && _selectedSystemTemplate.IsLabel)
              LoadTemplate(_selectedSystemTemplate);

            // The organize page description depends on the data's grouping and label flags, so it
            // is re-raised along with validity and tooltips.
            NotifyPropertyChanged("IsValid");
            NotifyPropertyChanged("WizardReportOrganizePageDescription");
            NotifyPropertyChanged("Tooltip");
            NotifyPropertyChanged("InvalidTooltip");
          }
        }
      }
    }

    /// <summary>
    /// If the fetch throws, _systemTemplates stays null and nothing else runs: no view, no
    /// descriptions and no selection. Otherwise the filtered view is built, the first visible
    /// template is chosen, descriptions are filled in, and that template is selected last.
    /// </summary>
    private async void LoadSystemTemplates()
    {
      try
      {
        _systemTemplates = await ArcGIS.Desktop.Reports.ReportTemplateManager.GetTemplatesAsync();
      }
      catch (Exception)
      {
      }
      if (_systemTemplates != null)
      {
        _templatesView = CollectionViewSource.GetDefaultView(_systemTemplates);
        // Setting Filter refreshes the view, so from here on it only exposes templates that pass
        // TemplateFilter.
        _templatesView.Filter = o => TemplateFilter(o as ArcGIS.Desktop.Reports.ReportTemplate);

        // Load the first template as it will be selected.
        var template = FirstOrDefaultTemplate();

        // Loop through the system templates and add a default description
        foreach (var sysTemplate in _systemTemplates)
        {
          // Contains is a substring test, so order matters. 'related-attribute-list.rptt' also
          // contains 'attribute-list.rptt', and 'related-attribute-list-grouping.rptt' contains
          // 'attribute-list-grouping.rptt', so the related names are tested first. A path matching
          // none of these keeps its existing description.
          if (sysTemplate.Path.Contains("related-attribute-list.rptt"))
          {
            sysTemplate.Description = ReportRes.ReportTemplateAttributeListDescription;
          }
          else if (sysTemplate.Path.Contains("related-attribute-list-grouping.rptt"))
          {
            sysTemplate.Description = ReportRes.ReportTemplateAttributeListGroupingDescription;
          }
          else if (sysTemplate.Path.Contains("attribute-list.rptt"))
          {
            sysTemplate.Description = ReportRes.ReportTemplateAttributeListDescription;
          }
          else if (sysTemplate.Path.Contains("attribute-list-grouping.rptt"))
          {
            sysTemplate.Description = ReportRes.ReportTemplateAttributeListGroupingDescription;
          }
          else if (sysTemplate.Path.Contains("basic-summary.rptt"))
          {
            sysTemplate.Description = ReportRes.ReportTemplateBasicSummaryDescription;
          }
          else if (sysTemplate.Path.Contains("basic-summary-grouping.rptt"))
          {
            sysTemplate.Description = ReportRes.ReportTemplateBasicSummaryGroupingDescription;
          }
          else if (sysTemplate.Path.Contains("page-per-feature.rptt"))
          {
            sysTemplate.Description = ReportRes.ReportTemplatePagePerFeatureDescription;
          }
          else if (sysTemplate.Path.Contains("label-avery-5160.rptt"))
          {
            sysTemplate.Description = ReportRes.ReportTemplateLabel5160Description;
          }
          else if (sysTemplate.Path.Contains("label-avery-94229.rptt"))
          {
            sysTemplate.Description = ReportRes.ReportTemplateLabel94229Description;
          }
          else if (sysTemplate.Path.Contains("label-avery-zweckform-3490.rptt"))
          {
            sysTemplate.Description = ReportRes.ReportTemplateLabel3490Description;
          }
          else if (sysTemplate.Path.Contains("label-thermal-roll.rptt"))
          {
            sysTemplate.Description = ReportRes.ReportTemplateLabelThermalRollDescription;
          }
        }

        // Descriptions are filled before this raise so the view reads them on refresh. The
        // selection comes last so it goes through the setter into the wizard data.
        NotifyPropertyChanged("ReportTemplates");
        SelectedSystemTemplate = template;
      }
    }

    /// <summary>
    /// New reports and subreports see only non-related templates, and related reports see only
    /// related ones; labels are then filtered by region. For example, in a metric region
    /// 'label-avery-5160.rptt' returns false, while outside one 'label-thermal-roll.rptt' does.
    /// </summary>
    private bool TemplateFilter(ArcGIS.Desktop.Reports.ReportTemplate template)
    {
      // Is new template and related?
      if (NewReport && template.IsRelated)
        return false;
      // Is related template but not a new report and not a related report?
      if (!NewReport && !template.IsRelated)
        return false;

      // Filter to only show labels acordingly to current culture
      if (RegionHelper.CurrentRegionFromCulture.IsMetric)
      {
        // Hide Avery 5160
        if (template.Path.Contains("label-avery-5160.rptt") ||
          // Hide Avery 94229
          template.Path.Contains("label-avery-94229.rptt"))
        {
          return false;
        }
      }

      // Hide metric ones
      if (!RegionHelper.CurrentRegionFromCulture.IsMetric)
      {
        // Hide Zweckform 3490
        if (template.Path.Contains("label-avery-zweckform-3490.rptt") ||
          // Hide Thermal Roll
          template.Path.Contains("label-thermal-roll.rptt"))
        {
          return false;
        }
      }

      // Templates that are not labels, and labels suited to the current region, pass.
      return true;
    }

    /// <summary>
    /// Moves the view's current position to its first filtered item and returns it; returns null
    /// when the view is missing or the filter leaves nothing.
    /// </summary>
    private ArcGIS.Desktop.Reports.ReportTemplate FirstOrDefaultTemplate()
    {
      if (_templatesView != null)
      {
        _templatesView.MoveCurrentToFirst();
        return _templatesView.CurrentItem as ArcGIS.Desktop.Reports.ReportTemplate;
      }
      return null;
    }

    // Custom templates
    public System.Collections.ObjectModel.ObservableCollection<ArcGIS.Desktop.Reports.ReportTemplate> CustomTemplates => _customTemplates;

    public ArcGIS.Desktop.Reports.ReportTemplate SelectedCustomTemplate
    {
      get => _selectedCustomTemplate;
      set
      {
        // Clearing the selection to null also clears the data's custom template, so the custom tab
        // becomes invalid; only a non-null choice triggers LoadTemplate.
        if (SetProperty(ref _selectedCustomTemplate, value, () => SelectedCustomTemplate))
        {
          if (_wizardData != null)
          {
            _wizardData.CustomTemplate = _selectedCustomTemplate;
            NotifyPropertyChanged("IsValid");
            NotifyPropertyChanged("Tooltip");
            NotifyPropertyChanged("InvalidTooltip");

            if (value != null)
              LoadTemplate(_selectedCustomTemplate);
          }
        }
      }
    }

    /// <summary>
    /// Rebuilds the custom list from the default folder, then picks the selection. A cloned
    /// report's template path from the dock pane wins and switches to the custom tab; otherwise the
    /// first listed template is selected. An exception during the folder read is ignored and leaves
    /// the list empty or partly filled.
    /// </summary>
    private async void LoadCustomTemplates()
    {
      // Load available looking in the default custom template folder
      try
      {
        _customTemplates.Clear();

        // The null-conditional below means no entry is skipped when _systemTemplates is still
        // null, since both loads are started back to back from OnInitialize.
        var templates = await ReportTemplateManager.GetCustomTemplatesAsync(ReportsModule.ReportCustomTemplatePath);
        if (templates != null)
          foreach (var template in templates)
          {
            // A file in the custom folder whose path equals a loaded system template's path is
            // skipped, so no template is listed under both tabs.
            if (_systemTemplates?.Any(t => t.Path == template.Path) == true)
              continue;
            _customTemplates.Add(template);
          }
      }
      catch (Exception)
      {
      }

      // Raised even when the read failed, so the view re-reads whatever the list now holds.
      NotifyPropertyChanged("CustomTemplates");

      // If this is a cloned report, then store the template path temporarily
      // we will use it when setting the values for the wizard.
      var reportDockPanel = ReportsWizardDockPaneVM.GetReportWizardDockPane();
      var templatePath = reportDockPanel?.TemplatePath;
      if (!string.IsNullOrEmpty(templatePath))
      {
        // Path comparison is an exact, case-sensitive string match.
        var selectedCustomTemplate = _customTemplates.FirstOrDefault(t => t.Path == templatePath);
        // If the template doesn't exist we have to add it.
        if (selectedCustomTemplate == null)
        {
          selectedCustomTemplate = await ReportTemplateManager.GetCustomTemplateInfoAsync(templatePath);
          if(selectedCustomTemplate != null)
          {
            _customTemplates.Add(selectedCustomTemplate);
            NotifyPropertyChanged("CustomTemplates");
          }
        }

        // If the path was neither listed nor readable, this selects null, leaving the custom tab
        // active with no template and the page invalid.
        SelectedCustomTemplate = selectedCustomTemplate;
        IsCustomTemplate = true;
        NotifyPropertyChanged(nameof(IsCustomTemplate));
      }
      else
      {
        // Setting SelectedCustomTemplate triggers LoadTemplate.
        SelectedCustomTemplate = _customTemplates.Count > 0 ? _customTemplates[0] : null;
      }
    }

    /// <summary>
    /// The load call's returned ReportsWizardData replaces the field. A null result leaves
    /// _wizardData null, after which NewReport, IsCustomTemplate and IsValid read false. Being
    /// async void, callers continue before the load finishes.
    /// </summary>
    private async void LoadTemplate(ArcGIS.Desktop.Reports.ReportTemplate template)
    {
      _wizardData = await ReportUtilities.LoadCustomTemplateInfoAsync(_wizardData, template);
      if (_wizardData != null)
        LoadCustomTemplateData();
    }

    private void LoadCustomTemplateData()
    {
      // Callers reach here only with non-null data, so this only creates the dictionary when it is
      // missing. It is then emptied and refilled so sections from a previous template do not
      // remain.
      if (_wizardData?.CustomTemplateDataList == null)
        _wizardData.CustomTemplateDataList = new();

      // Clean data dictionary
      _wizardData.CustomTemplateDataList.Clear();

      // Rebuild data dictionary
      foreach (var sectionInfo in _wizardData.CustomTemplateInfoList)
      {
        ReportsWizardSourceData sourceData = new();
        // Assigning through the indexer keeps one entry per section name: if two sections share a
        // name, the later empty entry replaces the earlier instead of throwing as Add would.
        _wizardData.CustomTemplateDataList[sectionInfo.SourceSectionName] = sourceData;
      }

      // Notify data has changed
      _wizardData.Notify("ReportName");
      // WizardData_PropertyChanged turns the last three of these raises into refreshes of
      // HasDynamicElements, HasSupplementalPages and ShowAllPages.
      _wizardData.Notify("CustomTemplateInfoList");
      _wizardData.Notify("CustomTemplateDataList");
      _wizardData.Notify("CustomTemplateSupplementalPagesInfo");
      _wizardData.Notify("CustomMapElementsData");
    }


    #region Show All Pages

    /// <summary>
    /// Both conditions must hold, so a template with map or chart elements but no supplemental
    /// pages gives false.
    /// </summary>
    public bool ShowAllPages => HasDynamicElements && HasSupplementalPages;

    private void WizardData_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Changes from any other sender type, or with no property name, are ignored.
      if (!(sender is ReportsWizardData) || e == null || string.IsNullOrEmpty(e.PropertyName))
        return;

      // Any of these three names means dynamic elements or supplemental pages may have changed.
      // For example, a new CustomMapElementsData re-evaluates HasDynamicElements,
      // HasSupplementalPages and ShowAllPages.
      if (e.PropertyName == "CustomTemplateDataList" || e.PropertyName == "CustomMapElementsData" ||
          e.PropertyName == "CustomTemplateSupplementalPagesInfo")
      {
        NotifyPropertyChanged("HasDynamicElements");
        NotifyPropertyChanged("HasSupplementalPages");
        NotifyPropertyChanged("ShowAllPages");
      }

      if (e.PropertyName == "IsCustomTemplate" || e.PropertyName == "IsLabelTemplate")
      {
        NotifyPropertyChanged("ShowSystemTemplateDescriptions");
        NotifyPropertyChanged("ShowCustomTemplateDescriptions");
        NotifyPropertyChanged("ShowLabelTemplateDescriptions");
      }
    }

    /// <summary>
    /// True when any section's source data has at least one chart element or the template has any
    /// map elements, and ?. with &gt; 0 turns a null list into false. Sections with 0 and 2 chart
    /// elements, for example, give true.
    /// </summary>
    public bool HasDynamicElements =>
      _wizardData != null &&
        (_wizardData.CustomTemplateDataList.Any(t => t.Value?.CustomChartElementsData?.Count > 0) ||
        _wizardData.CustomMapElementsData?.Count > 0);

    /// <summary>
    /// A null wizard data or null list does not compare as greater than zero, so the result is
    /// false.
    /// </summary>
    public bool HasSupplementalPages => _wizardData?.CustomTemplateSupplementalPagesInfo?.Count > 0;
    #endregion Show All Pages

    #region Strings

    public string WizardReportHomePageTitle
    {
      get { return ReportRes.WizardReportHomePageTitle; }
    }

    /// <summary>
    /// In this and the other branching strings below, NewReport (new report or subreport) picks the
    /// new-report text. Any other mode, or no wizard data, picks the related-report text.
    /// </summary>
    public string WizardReportHomePageDescription
    {
      get
      {
        if (NewReport)
          return ReportRes.WizardReportHomePageDescription;
        else
          return ReportRes.WizardRelatedReportHomePageDescription;
      }
    }

    public string WizardReportHomePageHelp
    {
      get
      {
        if (NewReport)
          return ReportRes.WizardReportHomePageHelp;
        else
          return ReportRes.WizardRelatedReportHomePageHelp;
      }
    }

    public string WizardReportSourcePageTitle
    {
      get
      {
        if (NewReport)
          return ReportRes.WizardReportSourcePageTitle;
        else
          return ReportRes.WizardRelatedReportSourcePageTitle;
      }
    }

    public string WizardReportSourcePageDescription
    {
      get
      {
        if (NewReport)
          return ReportRes.WizardReportSourcePageDescription;
        else
          return ReportRes.WizardRelatedReportSourcePageDescription;
      }
    }

    public string WizardReportDataPageTitle
    {
      get { return ReportRes.WizardReportDataPageTitle; }
    }

    public string WizardReportDataPageDescription
    {
      get
      {
        if (NewReport)
          return ReportRes.WizardReportDataPageDescription;
        else
          return ReportRes.WizardRelatedReportDataPageDescription;
      }
    }

    public string WizardReportOrganizePageTitle
    {
      get { return ReportRes.WizardReportOrganizePageTitle; }
    }

    public string WizardReportOrganizePageDescription
    {
      get
      {
        if (NewReport)
        {
          // Grouping is tested before label, so a template flagged as both shows the grouping
          // text. Related reports have no label variant and fall to the grouping or no-grouping
          // text.
          if (_wizardData?.IsGroupingTemplate ?? false)
            return ReportRes.WizardReportOrganizePageDescription;
          else if (_wizardData?.IsLabelTemplate ?? false)
            return ReportRes.WizardReportLabelOrganizePageDescription;
          else
            return ReportRes.WizardReportOrganizeNoGroupingPageDescription;
        }
        else
        {
          if (_wizardData?.IsGroupingTemplate ?? false)
            return ReportRes.WizardRelatedReportOrganizePageDescription;
          else
            return ReportRes.WizardRelatedReportOrganizeNoGroupingPageDescription;
        }
      }
    }

    public string WizardReportDesignPageTitle
    {
      get
      {
        if (NewReport)
          return ReportRes.WizardReportDesignPageTitle;
        else
          return ReportRes.WizardRelatedReportDesignPageTitle;
      }
    }

    public string WizardReportDesignPageDescription
    {
      get
      {
        if (NewReport)
          return ReportRes.WizardReportDesignPageDescription;
        else
          return ReportRes.WizardRelatedReportDesignPageDescription;
      }
    }

    #endregion Strings
  }
}
