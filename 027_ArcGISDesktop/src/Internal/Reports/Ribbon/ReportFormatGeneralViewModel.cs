/*
 * Mirrors the general settings of the first selected report section in a ribbon control and writes
 * edits back. Selection changes, and element events with a property-changed hint, call Initialize,
 * which resets the flags, reads the section's CIM definition and shows only the check boxes that
 * section type has. Every PropertyChanged of the view model goes to ApplyAsync, which keeps only
 * the four editable settings and runs a ReportElementGeneralSettingsOperation through the layout's
 * operation manager. The constructor subscribes to both events and loads the current state;
 * Dispose unsubscribes them.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using Element = ArcGIS.Desktop.Layouts.Element;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
  internal class ReportFormatGeneralViewModel : CustomControl, IDisposable
  {
    #region Contructor
    public ReportFormatGeneralViewModel()
    {
      ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
      // Null is passed because the handler ignores its argument; this loads the selection present
      // at creation, except in test mode.
      OnElementSelectionChanged(null);

      ElementEvent.Subscribe(OnElementEvent);

      PropertyChanged += OnPropertyChanged;
    }

    public void Dispose()
    {
      ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
      ElementEvent.Unsubscribe(OnElementEvent);

      PropertyChanged -= OnPropertyChanged;
    }
    #endregion

    #region Binding Properties


    /// <summary>
    /// True while Initialize runs; it blocks a nested Initialize and makes ApplyAsync return at
    /// once while set.
    /// </summary>
    private bool _ignoreUpdate = false;

    private bool _startOnNewPage;
    public bool StartOnNewPage
    {
      get
      {
        return _startOnNewPage;
      }
      set
      {
        SetProperty(ref _startOnNewPage, value, () => StartOnNewPage);
      }
    }

    private bool _repeatOnEveryPage;
    public bool RepeatOnEveryPage
    {
      get
      {
        return _repeatOnEveryPage;
      }
      set
      {
        SetProperty(ref _repeatOnEveryPage, value, () => RepeatOnEveryPage);
      }
    }

    private bool _showRepeatPageCheckbox;
    public bool ShowRepeatPageCheckbox
    {
      get
      {
        return _showRepeatPageCheckbox;
      }
      set
      {
        SetProperty(ref _showRepeatPageCheckbox, value, () => ShowRepeatPageCheckbox);
      }
    }

    private bool _coverPage;
    public bool CoverPage
    {
      get
      {
        return _coverPage;
      }
      set
      {
        SetProperty(ref _coverPage, value);
      }
    }

    private bool _showCoverPageCheckbox;
    public bool ShowCoverPageCheckbox
    {
      get
      {
        return _showCoverPageCheckbox;
      }
      set
      {
        SetProperty(ref _showCoverPageCheckbox, value);
      }
    }

    /// <summary>
    /// Set by Initialize for group headers and report details; they pick the tooltip texts, with
    /// group taking precedence and the footer text as the fallback.
    /// </summary>
    private bool _isGroup = false;
    private bool _isDetails = false;

    public string RepeatOnEverypageTip
    {
      get
      {
        if (_isGroup)
        {
          return ReportRes.NewPageTooltip;
        }
        else if (_isDetails)
        {
          return ReportRes.NewPageTooltipDetails;
        }
        return ReportRes.NewPageTooltipFooter; //footer
      }
    }

    public string RepeatOnEverypageTipHeader
    {
      get
      {
        if (_isGroup)
        {
          return ReportRes.NewPageTooltipHeader;
        }
        else if (_isDetails)
        {
          return ReportRes.NewPageTooltipHeaderDetails;
        }
        return ReportRes.NewPageTooltipHeaderFooter; //footer
      }
    }

    private bool _autoGrowTextElements;
    public bool AutoGrowTextElements
    {
      get
      {
        return _autoGrowTextElements;
      }
      set
      {
        SetProperty(ref _autoGrowTextElements, value);
      }
    }

    private bool _showAutoGrowTextElements;
    public bool ShowAutoGrowTextElements
    {
      get
      {
        return _showAutoGrowTextElements;
      }
      set
      {
        SetProperty(ref _showAutoGrowTextElements, value);
      }
    }
    #endregion

    #region internal methods
    /// <summary>
    /// Only StartOnNewPage and the visibility flags are reset; RepeatOnEveryPage, CoverPage and
    /// AutoGrowTextElements keep the last loaded values while their check boxes are hidden.
    /// </summary>
    internal void Initialize()
    {
      if (_ignoreUpdate)
        return;
      try
      {
        _ignoreUpdate = true;
        this.StartOnNewPage = false;
        ShowRepeatPageCheckbox = false;
        ShowCoverPageCheckbox = false;
        ShowAutoGrowTextElements = false;
        _isGroup = false;
        _isDetails = false;

        if (LayoutsModule.ActiveLayoutView == null)
          return;
        var lytView = LayoutsModule.ActiveLayoutView;
        var selElements = lytView.Layout.SelectedElements;
        if (selElements == null || !selElements.Any())
          return;//Nothing selected.

        // Only the first selected element is read; any others in the selection are ignored.
        var element = lytView.Layout.FindElement(selElements[0].Name);
        var reportElement = element?.CIMElement as CIMReportSectionElement;
        // Sections of these kinds, and elements that are not report sections, leave every check
        // box hidden and StartOnNewPage false.
        if (reportElement == null || reportElement is CIMReportSection ||
          reportElement is CIMRelatedReportSection || reportElement is CIMReportPageSection)
        {
          return;
        }

        StartOnNewPage = reportElement.StartOnNewPage;
        // The type checks are separate ifs, so each matching section type shows its own check box
        // and loads its own setting.
        if (reportElement is CIMReportHeader header)
        {
          this.CoverPage = header.CoverPage;
          ShowCoverPageCheckbox = true;
        }
        if (reportElement is CIMGroupHeader groupHeader)
        {
          this.RepeatOnEveryPage = groupHeader.RepeatOnEveryPage;
          ShowRepeatPageCheckbox = true;
          _isGroup = true;
        }
        if (reportElement is CIMReportDetails details)
        {
          _isDetails = true;
          ShowAutoGrowTextElements = true;
          AutoGrowTextElements = details.AutoGrowTextElements;
        }
      }
      finally
      {
        // Runs on every early return too, so the guard is cleared and both tooltips are re-read
        // after each load.
        _ignoreUpdate = false;
        NotifyPropertyChanged("RepeatOnEverypageTip");
        NotifyPropertyChanged("RepeatOnEverypageTipHeader");
      }
    }
    #endregion

    #region Event
    private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
    {
      if (FrameworkApplication.TestMode)
        return;
      this.Initialize();
    }

    private void OnElementEvent(ElementEventArgs args)
    {
      // Only the PropertyChanged hint reloads the panel; a null argument or any other hint is
      // ignored.
      if (args?.Hint == ElementEventHint.PropertyChanged)
      {
        this.OnElementSelectionChanged(null);
      }
    }

    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Every property name arrives here, including the Show flags and tooltip notifications;
      // ApplyAsync filters them, and the task is not awaited.
      Util.NonAwaitCall(() => this.ApplyAsync(e.PropertyName));
    }

    internal async Task ApplyAsync(string propertyName)
    {
      if (_ignoreUpdate)
        return;
      if (propertyName != "StartOnNewPage"
        && propertyName != "RepeatOnEveryPage"
        && propertyName != "CoverPage"
        && propertyName != "AutoGrowTextElements")
      {
        return;
      }
      if (LayoutsModule.ActiveLayoutView == null || LayoutsModule.ActiveLayoutView.Layout == null)
        return;

      Layout layout = LayoutsModule.ActiveLayoutView.Layout;
      var selElements = layout.SelectedElements;
      Element element = layout.FindElement(selElements[0].Name);
      var reportElement = element?.CIMElement as CIMReportSectionElement;
      if (reportElement == null)
        return;
      // All four current values are passed whatever the section type, so settings the section
      // lacks carry whatever was last loaded into them.
      var op = await QueuedTask.Run(() => new ReportElementGeneralSettingsOperation(layout, reportElement.Name,
        StartOnNewPage, RepeatOnEveryPage, CoverPage, AutoGrowTextElements));
      // The operation is built on the queued task and then executed through the layout's operation
      // manager rather than by changing the CIM directly.
      await layout.OperationManager.DoAsync(op);
    }

    #endregion
  }
}
