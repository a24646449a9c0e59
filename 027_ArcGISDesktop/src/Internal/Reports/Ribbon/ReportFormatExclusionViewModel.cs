/*
 * Keeps two page-exclusion strings in step with the first selected report section element of the
 * active layout view, and writes user edits back to it. The constructor subscribes to selection
 * and element events and loads the current selection at once. Initialize copies the element's
 * values into the properties, and each property change goes through OnPropertyChanged to
 * ApplyAsync. ApplyAsync validates the strings, sets them on the element and runs an update
 * operation on the layout's operation manager. The _ignoreUpdate flag stops a reload from being
 * written straight back.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Reports.LocalResources;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
  internal class ReportFormatExclusionViewModel : CustomControl, IDisposable
  {
    private bool _isFooterSection = false;
    /// <summary>
    /// True only while Initialize is copying values from the element, so ApplyAsync ignores the
    /// property changes this causes and Initialize is not re-entered.
    /// </summary>
    private bool _ignoreUpdate = false;
    private string _excludeSectionPagesStr;
    private string _excludePageNumberPagesStr;

    /// <summary>
    /// True when the selected section is a CIMReportFooter or CIMReportPageFooter, as set in
    /// Initialize.
    /// </summary>
    public bool IsFooterSection
    {
      get => _isFooterSection;
      set
      {
        base.SetProperty(ref _isFooterSection, value, () => IsFooterSection);
      }
    }

    public string ExcludeSectionPagesStr
    {
      get => _excludeSectionPagesStr;
      set
      {
        base.SetProperty(ref _excludeSectionPagesStr, value, () => ExcludeSectionPagesStr);
      }
    }

    public string ExcludePageNumberPagesStr
    {
      get => _excludePageNumberPagesStr;
      set
      {
        base.SetProperty(ref _excludePageNumberPagesStr, value, () => ExcludePageNumberPagesStr);
      }
    }

    public ReportFormatExclusionViewModel()
    {
      ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);

      //to check whether the selected element is section element
      OnElementSelectionChanged(null);

      //subscribe to the element event
      ElementEvent.Subscribe(OnElementEvent);

      this.PropertyChanged += OnPropertyChanged;
    }

    /// <summary>
    /// Removes the two event subscriptions and the self-subscription from the constructor, so a
    /// disposed instance no longer reacts to layout changes.
    /// </summary>
    public void Dispose()
    {
      //unsubscribe to appropriate events
      ElementSelectionChangedEvent.Unsubscribe(OnElementSelectionChanged);
      ElementEvent.Unsubscribe(OnElementEvent);
      this.PropertyChanged -= OnPropertyChanged;
    }

    /// <summary>
    /// Does nothing when there is no active layout view, no selection, or the first selected
    /// element is not a report section element. Only that first element is read.
    /// </summary>
    internal void Initialize()
    {
      if (_ignoreUpdate)
        return;

      if (LayoutsModule.ActiveLayoutView == null)
        return;
      LayoutViewInternal view = LayoutsModule.ActiveLayoutView;
      Element[] elements = view.Layout.SelectedElements;

      if (elements == null || !elements.Any())
        return;

      Element element = view.Layout.FindElement(elements[0].Name);
      if (!(element?.CIMElement is CIMReportSectionElement reportSectionElm))
        return;

      //If it's any other type..
      if (reportSectionElm is CIMReportSection
        || reportSectionElm is CIMRelatedReportSection
        || reportSectionElm is CIMReportPageSection)
        return;

      _ignoreUpdate = true;
      ExcludeSectionPagesStr = reportSectionElm.ExcludeSectionPages;
      ExcludePageNumberPagesStr = reportSectionElm.ExcludePageNumberPages;

      IsFooterSection = reportSectionElm is CIMReportFooter || reportSectionElm is CIMReportPageFooter;
      _ignoreUpdate = false;
    }

    private void OnElementSelectionChanged(ElementSelectionChangedEventArgs args)
    {
      // In test mode, selection changes never reload the properties.
      if (FrameworkApplication.TestMode)
        return;

      Initialize();
    }

    private void OnElementEvent(ElementEventArgs args)
    {
      var eventType = args?.Hint;
      // Only property and style changes reload the values. Any other hint, or null args, is
      // ignored.
      if (eventType == ElementEventHint.PropertyChanged || eventType == ElementEventHint.StyleChanged)
      {
        OnElementSelectionChanged(null);
      }
    }

    private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      Util.NonAwaitCall(() => { return this.ApplyAsync(e.PropertyName); });
    }

    internal async Task ApplyAsync(string propertyName)
    {
      if (_ignoreUpdate)
        return;

      // IsFooterSection changes do not reach the element.
      if (propertyName != nameof(ExcludeSectionPagesStr) && propertyName != nameof(ExcludePageNumberPagesStr))
        return;

      // Each string is applied only if it validates. For example, a valid section range with an
      // invalid page-number range sets only ExcludeSectionPages. If neither is valid, nothing is
      // written.
      bool section = IsValidRange(ExcludeSectionPagesStr);
      bool pgNumbers = IsValidRange(ExcludePageNumberPagesStr);
      if (!section && !pgNumbers)
        return;

      if (LayoutsModule.ActiveLayoutView == null || LayoutsModule.ActiveLayoutView.Layout == null)
        return;

      var layout = LayoutsModule.ActiveLayoutView.Layout;

      var elements = layout.SelectedElements;
      if (elements == null || (elements != null && elements.Count() < 1))
        return;

      var element = layout.FindElement(elements[0].Name);

      if (!(element?.CIMElement is CIMReportSectionElement reportSectionElm))
        return;

      string[] oldCIMSectionElementNameArray = new string[] { reportSectionElm.Name };
      CIMElement[] oldCIMSectionElementArray = new CIMElement[] { element.CIMElement };

      if (section)
        reportSectionElm.ExcludeSectionPages = ExcludeSectionPagesStr;

      if (pgNumbers)
        reportSectionElm.ExcludePageNumberPages = ExcludePageNumberPagesStr;

      await layout.OperationManager.DoAsync(
        new UpdateElementsOperation(
          layout,
          oldCIMSectionElementNameArray,
          oldCIMSectionElementArray,
          ReportRes.OperationUpdateExcludedPages,
          update: false,
          notifyElementEvent: true
          )
        );
    }

    private bool IsValidRange(string range)
    {
      // A range counts as valid only when the validator returns exactly string.Empty. Any other
      // returned text means invalid.
      return string.Equals(ReportUtilities.ValidatePageRange(range, true), string.Empty);
    }
  }
}
