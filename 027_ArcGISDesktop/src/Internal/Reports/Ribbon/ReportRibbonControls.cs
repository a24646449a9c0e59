/*
 * Ribbon controls that edit settings of the active report section in the active layout view. A
 * check box sets whether a group header applies the details columns, an edit box holds the pages a
 * header or footer is excluded from, a combo box picks a group field's sort order, and a spinner
 * sets the details column count. Each control subscribes to element or report section events when
 * it is built, unsubscribes in Dispose, and re-reads the section through
 * ReportUtilities.GetLayoutAndActiveCIMSection. Edits are pushed as operations through an
 * OperationManager, and guard flags keep values set during a refresh from being applied back as
 * user edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Reports.Events;
using ArcGIS.Desktop.Reports;
using ArcGIS.Desktop.Internal.Models;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
  /// <summary>
  /// Enabled only when the active section is a group header, the details section has more than one
  /// column, and the group header before it (if any) honors columns. A click is applied at once.
  /// </summary>
  internal class ReportApplyGroupColumnCheckBox : ReportRibbonCheckBox
  {
    #region Private Fields
    /// <summary>
    /// OnUpdate recomputes Enabled only while this is true and clears it on success, so the section
    /// lookup does not run on every ribbon update.
    /// </summary>
    private bool _needsUpdate = true;
    #endregion

    #region Constructors
    public ReportApplyGroupColumnCheckBox()
    {
      ElementEvent.Subscribe(OnElementEvent);
      ReportSectionChangedEvent.Subscribe(OnReportColumnChange);
    }
    #endregion

    #region Overrides
    /// <summary>
    /// Both handlers are unsubscribed before base disposal so the events no longer call into this
    /// control.
    /// </summary>
    public override void Dispose()
    {
      ElementEvent.Unsubscribe(OnElementEvent);
      ReportSectionChangedEvent.Unsubscribe(OnReportColumnChange);
      base.Dispose();
    }

    internal override void Initialize()
    {
      base.Initialize();
      // Syncs the visible check state with the stored _applyColumn flag; ApplyAsync calls this
      // when column validation fails.
      base.IsChecked = _applyColumn;
    }

    protected override void OnUpdate()
    {
      base.OnUpdate();

      // The early returns below leave _needsUpdate true, so the lookup repeats on later updates
      // until a group header and its report details are found.
      if (!_needsUpdate)
        return;

      try
      {
        var (layout, cimSectionElement) = ReportUtilities.GetLayoutAndActiveCIMSection();

        if (layout == null || cimSectionElement is not CIMGroupHeader reportGroupHeaderElement)
          return;

        var report = layout.FindReport();
        if (report == null)
          return;

        var section = report.ActiveDataSourceSection;
        if (section == null)
          return;

        // Takes the first ReportDetails element of the active data source section; without one,
        // Enabled keeps its previous value.
        var reportDetails = section.Elements.Where(e => e is ReportDetails).ToArray().FirstOrDefault() as ReportDetails;
        if (reportDetails == null)
          return;

        var reportGroupHeaders = section.Elements.Where(e => e is ReportGroupHeader).ToList();
        // Finds the active group header among the section's group headers by CIM element name;
        // index 0 is the first group header in the list.
        var index = reportGroupHeaders.FindIndex(e => (e as ReportGroupHeader).CIMElement.Name == reportGroupHeaderElement.Name);

        // The first group header can always apply columns, and a later one only if the header just
        // before it has HonorColumns set. For example, index 2 depends on reportGroupHeaders[1].
        // If no name matches, index is -1 and the indexer throws, which the empty catch absorbs.
        bool canApply = (index != 0) ? (((reportGroupHeaders[index - 1] as ReportGroupHeader).CIMElement as CIMGroupHeader)?.HonorColumns ?? false) : true;

        // A lifted comparison on a null Columns yields false. For example, Columns 1 disables the
        // box, while Columns 3 with canApply true enables it.
        this.Enabled = ((reportDetails.CIMElement as CIMReportDetails)?.Columns > 1) && canApply;

        _needsUpdate = false;
      }
      catch { }
    }

    protected override async void OnClick()
    {
      // Clicks raised while the control is being set programmatically are ignored.
      if (_ignoreUpdate)
        return;
      GetCurrentValues();
      // A null IsChecked counts as unchecked.
      _applyColumn = this.IsChecked.GetValueOrDefault();

      //apply immediatly
      await ApplyAsync();
    }

    /// <summary>
    /// Sends the group header's flag together with the details section's current column count, gap
    /// and direction as one ReportChangeColumnSettingsOperation.
    /// </summary>
    internal override async Task ApplyAsync()
    {
      var (layout, reportCIMElement) = ReportUtilities.GetLayoutAndActiveCIMSection();

      if (layout == null || reportCIMElement is not CIMGroupHeader)
        return;

      var report = layout.FindReport();
      if (report == null)
        return;

      var section = report.ActiveDataSourceSection;
      if (section == null)
        return;
      var detailsElement = section.Elements.Where(e => e is ReportDetails).ToArray().FirstOrDefault() as ReportDetails;

      var reportDetailsElement = detailsElement?.CIMElement as CIMReportDetails;
      if (reportDetailsElement == null)
        return;

      // Validation runs only when columns are being turned on. If the report rejects the details
      // count and gap, Initialize re-syncs the check box and no operation runs.
      if (_applyColumn && !await ReportUtilities.ValidateColumns(report, reportDetailsElement.Columns, reportDetailsElement.ColumnGap))
      {
        Initialize();
        return;
      }

      var reportChangeColumnSettingsOperation = new ReportChangeColumnSettingsOperation(layout,
                                                                                        reportCIMElement.Name,
                                                                                        reportDetailsElement.Columns,
                                                                                        reportDetailsElement.ColumnGap,
                                                                                        reportDetailsElement.ColumnDirection,
                                                                                        _applyColumn);

      await layout.OperationManager.DoAsync(reportChangeColumnSettingsOperation);
    }

    #endregion

    #region Event Handlers
    /// <summary>
    /// Handles only property or selection changes on the Layout shown in the active layout view,
    /// matched by URI. An empty Elements array is skipped, but a null one passes the test.
    /// </summary>
    private void OnElementEvent(ElementEventArgs args)
    {
      if (args == null || !(args.Container is Layout) || (args.Elements?.Length == 0) ||
        (args.Hint != ElementEventHint.PropertyChanged && args.Hint != ElementEventHint.SelectionChanged))
        return;

      var view = LayoutsModule.ActiveLayoutView;
      if (view == null || view.Layout == null)
        return;

      var layout = args.Container as Layout;
      if (layout.URI != view.Layout.URI)
        return;

      // Marks the cached Enabled state stale and recomputes it at once instead of waiting for the
      // next ribbon update.
      _needsUpdate = true;
      OnUpdate();
    }

    /// <summary>
    /// After column settings change, re-activates the changed section in the report of the active
    /// layout view.
    /// </summary>
    private void OnReportColumnChange(ReportSectionChangedEventArgs args)
    {
      if (args == null)
        return;

      if (args.ReportEventHint == ReportEventHint.ColumnSettingsChanged)
      {
        if (LayoutsModule.ActiveLayoutView is not LayoutViewInternal layoutView)
          return;

        var layout = layoutView.Layout;

        if (layout == null)
          return;

        var report = layout.FindReport();

        report?.ActivateReportSection(args.ReportSectionElement);
      }
    }
    #endregion
  }

  /// <summary>
  /// Edit box for the page range excluded for the active header or footer section. Text is
  /// validated and applied on Enter or when keyboard focus is lost.
  /// </summary>
  internal class ReportExcludeSectionEditBox : EditBox, IDisposable
  {
    #region Private Fields
    /// <summary>
    /// True while Initialize writes Caption and Text, and checked by OnEnter and ApplyAsync so
    /// those writes are not applied back.
    /// </summary>
    private bool _ignoreUpdate = false;
    /// <summary>
    /// Makes OnUpdate load the control only until the first successful load; later reloads come
    /// from the event handlers.
    /// </summary>
    private bool _initialized = false;
    #endregion

    #region constructors
    public ReportExcludeSectionEditBox()
    {
      ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
      ElementEvent.Subscribe(OnElementEvent);
    }
    #endregion

    #region IDisposable
    public void Dispose()
    {
      ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
      ElementEvent.Unsubscribe(OnElementEvent);
    }
    #endregion

    #region Overrides
    protected override void OnUpdate()
    {
      base.OnUpdate();
      if (!_initialized)
        Initialize();
    }

    #endregion

    #region Internal Methods
    internal void Initialize()
    {
      if (_ignoreUpdate)
        return;

      var (_, cimSectionElement) = ReportUtilities.GetLayoutAndActiveCIMSection();

      if (cimSectionElement == null)
        return;

      // Report, related report and page sections are skipped, leaving the previous caption and
      // text in place.
      if (cimSectionElement == null ||
          cimSectionElement is CIMReportSection ||
          cimSectionElement is CIMRelatedReportSection ||
          cimSectionElement is CIMReportPageSection)
        return;


      _ignoreUpdate = true;

      // Report footer and page footer sections get the footer label; every other section reaching
      // this line gets the header label.
      this.Caption = cimSectionElement is CIMReportFooter || cimSectionElement is CIMReportPageFooter ? ReportRes.ExcludeFooterLabel : ReportRes.ExcludeHeaderLabel;

      this.Text = cimSectionElement.ExcludeSectionPages;

      _initialized = true;
      _ignoreUpdate = false;
    }
    #endregion

    #region Private/Protected Methods
    private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
    {
      if (FrameworkApplication.TestMode)
        return;

      Initialize();
    }

    private void OnElementEvent(ElementEventArgs args)
    {
      // Property or style changes reload the text through the selection handler, so its test-mode
      // check also applies.
      if (args?.Hint is ElementEventHint.PropertyChanged or ElementEventHint.StyleChanged)
        OnElementSelectionChanged(null);
    }

    protected override async void OnEnter()
    {
      if (_ignoreUpdate)
        return;
      await ApplyAsync();
    }

    /// <summary>
    /// Losing focus commits the text just like Enter, so a value typed without pressing Enter is
    /// still applied.
    /// </summary>
    protected override void OnLostKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
    {
      base.OnLostKeyboardFocus(e);
      OnEnter();
    }

    /// <summary>
    /// Invalid ranges and unchanged text return without an operation. Otherwise the CIM element is
    /// modified in place and passed, with its name, as the new definition to
    /// UpdateElementsOperation.
    /// </summary>
    internal async Task ApplyAsync()
    {
      if (_ignoreUpdate)
        return;

      var validRange = IsValidRange(this.Text);
      if (!validRange)
        return;

      var (layout, cimSectionElement) = ReportUtilities.GetLayoutAndActiveCIMSection();

      if (layout == null || cimSectionElement == null)
        return;

      if (cimSectionElement.ExcludeSectionPages == this.Text)
        return;

      var names = new string[] { cimSectionElement.Name };
      var definitions = new CIMElement[] { cimSectionElement };

      if (validRange)
        cimSectionElement.ExcludeSectionPages = this.Text;

      await layout.OperationManager.DoAsync(new UpdateElementsOperation(layout, names, definitions, ReportRes.OperationUpdateExcludedPages, false, true));
    }

    #endregion

    #region Private Methods
    /// <summary>
    /// Reduces ReportUtilities.ValidatePageRange to a yes/no answer by comparing its result with
    /// string.Empty.
    /// </summary>
    private bool IsValidRange(string range)
    {
      var err = ReportUtilities.ValidatePageRange(range, true);
      return err == string.Empty;
    }
    #endregion
  }

  /// <summary>
  /// Lists four sort captions for the group field behind the active group header. Choosing one
  /// replaces that field through UpdateGroupFieldOperation on the report.
  /// </summary>
  internal class GroupFieldSortComboBox : ComboBox, IDisposable
  {
    #region Private Fields
    private bool _ignoreUpdate = false;
    /// <summary>
    /// The section name, original field and report are cached by Initialize and read by ApplyAsync;
    /// a null _report or _originalGroupField makes ApplyAsync do nothing.
    /// </summary>
    private string _dataSourceSectionName;
    private string _selectedSortItem = ReportRes.WizardReportSortAscending;
    private CIMReportField _originalGroupField = null;
    private Report _report = null;
    #endregion

    #region constructors
    public GroupFieldSortComboBox()
    {
      ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
      ReportSectionChangedEvent.Subscribe(OnReportGroupChange);

      Add(new ComboBoxItem(ReportRes.WizardReportSortAscending));
      Add(new ComboBoxItem(ReportRes.WizardReportSortAscendingCase));
      Add(new ComboBoxItem(ReportRes.WizardReportSortDescending));
      Add(new ComboBoxItem(ReportRes.WizardReportSortDescendingCase));

      // Loads the current selection once when the control is built, before any selection event
      // arrives.
      OnElementSelectionChanged(null);
    }
    #endregion

    #region IDisposable
    public void Dispose()
    {
      ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
      ReportSectionChangedEvent.Unsubscribe(OnReportGroupChange);
    }
    #endregion

    #region Internal Methods
    internal void Initialize()
    {
      if (_ignoreUpdate)
        return;

      var (layout, cimSectionElement) = ReportUtilities.GetLayoutAndActiveCIMSection();

      if (layout == null || cimSectionElement is not CIMGroupHeader reportGroupHeaderElement)
        return;

      _report = layout.FindReport();
      if (_report == null)
        return;

      // Stays set across the SelectedItem assignment below, so ApplyAsync returns early for the
      // selection change it raises.
      _ignoreUpdate = true;

      var section = _report.ActiveDataSourceSection;

      List<CIMReportField> reportFields = null;

      // Only ReportSection and ReportRelateSection supply report fields; for other section types
      // reportFields stays null and no group field is matched.
      if (section is ReportSection reportSection)
        reportFields = reportSection.GetCIMReportFields();
      if (section is ReportRelateSection reportRelateSection)
        reportFields = reportRelateSection.GetCIMReportFields();

      _dataSourceSectionName = section.Name;

      // Defaults to ascending, then takes the matched field's sort text. If that text equals none
      // of the four captions, SelectedItem is left as it was.
      _selectedSortItem = ReportRes.WizardReportSortAscending;

      _originalGroupField = reportFields != null ? reportFields.FirstOrDefault(f => f.Name == reportGroupHeaderElement.Field && f.Group == true) : null;
      if (_originalGroupField != null)
        _selectedSortItem = _originalGroupField.SortInfo.ToText();

      foreach (var item in ItemCollection.Cast<ComboBoxItem>())
      {
        if (item.Text == _selectedSortItem)
          SelectedItem = item;
      }

      _ignoreUpdate = false;
    }
    #endregion

    #region Private Methods
    private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
    {
      if (FrameworkApplication.TestMode)
        return;

      Initialize();
    }
    #endregion

    #region Overrides
    protected override void OnSelectionChange(ComboBoxItem item)
    {
      // Starts ApplyAsync without awaiting it, passing this method's name to Util.NonAwaitCall.
      Util.NonAwaitCall(() => { return ApplyAsync(item); }, nameof(OnSelectionChange));
    }
    #endregion

    #region Event Handlers
    private void OnReportGroupChange(ReportSectionChangedEventArgs args)
    {
      if (args == null)
        return;

      // Adding or removing a group reloads the selection, while an updated group re-activates its
      // section on the cached report.
      if (args.ReportEventHint == ReportEventHint.GroupAdded || args.ReportEventHint == ReportEventHint.GroupRemoved)
      {
        this.Initialize();
        return;
      }

      if (args.ReportEventHint == ReportEventHint.GroupUpdated && args.ReportSectionElement != null)
      {
        _report?.ActivateReportSection(args.ReportSectionElement);
      }
    }
    #endregion

    #region Internal Methods
    internal async Task ApplyAsync(ComboBoxItem item)
    {
      if (_ignoreUpdate || _report == null || item == null || _originalGroupField == null)
        return;

      if (LayoutsModule.ActiveLayoutView == null || LayoutsModule.ActiveLayoutView.Layout == null)
        return;

      // The replacement keeps the original name and SortOrder, forces Group and IsVisible to true,
      // and takes SortInfo from the chosen caption.
      var newGroupField = new CIMReportField()
      {
        Name = _originalGroupField.Name,
        Group = true,
        SortInfo = GetSortOrder(item.Text),
        IsVisible = true,
        SortOrder = _originalGroupField.SortOrder
      };

      await _report.OperationManager.DoAsync(new UpdateGroupFieldOperation(ArcGIS.Desktop.Core.Project.Current.GetID(),
                                                                           _report,
                                                                           _dataSourceSectionName,
                                                                           _originalGroupField.Name,
                                                                           newGroupField));
    }

    /// <summary>
    /// Maps a caption back to FieldSortInfo using the same resource strings the items were built
    /// from; any other text gives None.
    /// </summary>
    private static FieldSortInfo GetSortOrder(string orderString)
    {
      if (orderString == ReportRes.WizardReportSortAscending)
        return FieldSortInfo.Ascending;
      if (orderString == ReportRes.WizardReportSortAscendingCase)
        return FieldSortInfo.AscCase;
      if (orderString == ReportRes.WizardReportSortDescending)
        return FieldSortInfo.Descending;
      if (orderString == ReportRes.WizardReportSortDescendingCase)
        return FieldSortInfo.DescCase;

      return FieldSortInfo.None;
    }
    #endregion
  }

  /// <summary>
  /// Spinner for the column count of the active report details section. Changes go through a
  /// DelayedInvoker and are validated before being applied as a
  /// ReportChangeColumnSettingsOperation.
  /// </summary>
  internal class ReportColumnsSpinner : Spinner, IDisposable
  {
    #region Private Fields
    /// <summary>
    /// The column count last read by Query; ApplyAsync skips a Value equal to it.
    /// </summary>
    private int _originalValue = 0;
    /// <summary>
    /// OnValueChanged routes ApplyAsync through this invoker instead of calling it directly.
    /// </summary>
    private DelayedInvoker _invoker = new(1000);
    /// <summary>
    /// Set while an operation is being applied, to block re-entry and keep Initialize from
    /// overwriting Value.
    /// </summary>
    private bool _applying = false;
    private bool _initialized = false;
    /// <summary>
    /// True while Query writes Value, so OnValueChanged does not treat that write as a user edit.
    /// </summary>
    private bool _initializing = false;
    #endregion

    #region constructors
    internal ReportColumnsSpinner()
    {
      ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
      ElementEvent.Subscribe(OnElementEvent);
      ReportSectionChangedEvent.Subscribe(OnReportColumnChange);
    }
    #endregion

    #region IDisposable
    public void Dispose()
    {
      ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
      ElementEvent.Unsubscribe(OnElementEvent);
      ReportSectionChangedEvent.Unsubscribe(OnReportColumnChange);
    }
    #endregion

    #region Protected Methods
    protected void Query()
    {
      // Enabled is set before the section check, so the spinner stays enabled when the active
      // section is not report details, and Value keeps its previous number.
      this.Enabled = true;

      var (layout, cimSectionElement) = ReportUtilities.GetLayoutAndActiveCIMSection();

      if (layout == null || cimSectionElement is not CIMReportDetails reportDetailsElement)
        return;

      _originalValue = reportDetailsElement.Columns;

      this.Value = reportDetailsElement.Columns;
    }

    private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
    {
      if (FrameworkApplication.TestMode)
        return;

      Initialize();
    }

    protected void OnElementEvent(ElementEventArgs args)
    {
      if (args?.Hint == ElementEventHint.PropertyChanged)
          Initialize();
    }

    private void OnReportColumnChange(ReportSectionChangedEventArgs args)
    {
      if (args == null)
        return;

      if (args.ReportEventHint == ReportEventHint.ColumnSettingsChanged)
      {
        if (LayoutsModule.ActiveLayoutView is not LayoutViewInternal layoutView)
          return;

        var layout = layoutView.Layout;

        if (layout == null)
          return;

        var report = layout.FindReport();

        report?.ActivateReportSection(args.ReportSectionElement);
      }
    }
    #endregion

    #region Overrides
    protected override void OnUpdate()
    {
      base.OnUpdate();

      if (!_initialized)
        Initialize();
    }

    #endregion

    #region Internal Methods
    internal async Task ApplyAsync(double? value)
    {
      if (_applying)
        return;

      // Null and zero values are ignored.
      if (!value.HasValue || value.Equals(0d))
        return;

      // Compares the spinner's current Value, not the passed value, so a delayed call applies the
      // latest number. For example, with an original count of 2 and steps to 3 then 4, the count 4
      // is applied.
      if ((int)this.Value.Value == _originalValue)
        return;

      var (layout, cimSectionElement) = ReportUtilities.GetLayoutAndActiveCIMSection();

      if (layout == null || cimSectionElement is not CIMReportDetails reportDetailsElement)
        return;

      _applying = true;

      var report = layout.FindReport();
      // On rejection, _applying is cleared before Initialize so Query can run and restore the
      // section's stored count.
      if (!await ReportUtilities.IsValidColumnSettings(report, reportDetailsElement, (int)this.Value.Value))
      {
        _applying = false;
        this.Initialize();
        return;
      }

      // Gap and direction are carried over from the section, and the last argument is passed as
      // false.
      var reportChangeColumnSettingsOperation = new ReportChangeColumnSettingsOperation(layout,
                                                                                        reportDetailsElement.Name,
                                                                                        (int)this.Value.Value,
                                                                                        reportDetailsElement.ColumnGap,
                                                                                        reportDetailsElement.ColumnDirection,
                                                                                        false);

      await layout.OperationManager.DoAsync(reportChangeColumnSettingsOperation);

      _applying = false;
    }

    internal void Initialize()
    {
      // With no active view the lifted comparison is false, so the method continues; it returns
      // only when a view reports zero or fewer selected elements.
      if (LayoutsModule.ActiveLayoutView?.ElementSelectionCount <= 0)
        return;

      _initialized = true;

      if (!_applying)
      {
        _initializing = true;
        this.Query();
        _initializing = false;
      }
    }

    protected override void OnValueChanged(double? value)
    {
      if (_initializing)
        return;
      // User changes reach ApplyAsync through the invoker, which is handed the value from this
      // event.
      _invoker.InvokeTask(() => { return ApplyAsync(value); });
    }
    #endregion
  }
}
