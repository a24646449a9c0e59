/*
 * Keeps ribbon color settings in step with the first selected report section element in the active
 * layout, and writes edits back to it. Selection changes and element property-change events call
 * Initialize, which copies the element's background and first row background color into the
 * bindable properties. When the user edits a property, the change notification starts ApplyAsync
 * without awaiting it, and ApplyAsync pushes the colors to the element through the layout's
 * operation manager. Dispose drops the event subscriptions that the constructor adds.
 */
using System;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
  internal class ReportFormatColorViewModel : CustomControl, IDisposable
  {
    /// <summary>
    /// Set while Initialize copies element values into the properties, so the PropertyChanged
    /// notifications it raises do not write those same values back through ApplyAsync.
    /// </summary>
    private bool _ignoreUpdate = false;

    private bool _showAltBackgroundColor;
    public bool ShowAltBackgroundColor
    {
      get { return _showAltBackgroundColor; }
      set
      {
        SetProperty(ref _showAltBackgroundColor, value, () => ShowAltBackgroundColor);
      }
    }

    private CIMColor _backgroundColor;
    public CIMColor BackgroundColor
    {
      get { return _backgroundColor; }
      set
      {
        SetProperty(ref _backgroundColor, value, () => BackgroundColor);
      }
    }

    private bool _useAltBackgroundColor;
    public bool UseAltBackgroundColor
    {
      get { return _useAltBackgroundColor; }
      set
      {
        SetProperty(ref _useAltBackgroundColor, value, () => UseAltBackgroundColor);
      }
    }

    private CIMColor _altBackgroundColor;
    public CIMColor AltBackgroundColor
    {
      get { return _altBackgroundColor; }
      set
      {
        SetProperty(ref _altBackgroundColor, value, () => AltBackgroundColor);
      }
    }

    public ReportFormatColorViewModel()
    {
      ElementSelectionChangedEvent.Subscribe(OnElementSelectionChanged);
      // Loads the current selection right away, so the control shows values before any selection
      // event fires.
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

    internal void Initialize()
    {
      if (_ignoreUpdate)
        return;

      if (LayoutsModule.ActiveLayoutView == null || LayoutsModule.ActiveLayoutView.Layout == null)
        return;

      var layout = LayoutsModule.ActiveLayoutView.Layout;
      var selectedElements = layout.SelectedElements;
      if (selectedElements == null || !selectedElements.Any())
      {
        return;
      }

      var layoutElement = layout.FindElement(selectedElements[0].Name);
      var cimReportSectionElement = layoutElement?.CIMElement as CIMReportSectionElement;

      // Report, related report and page sections are skipped here, and the properties keep their
      // previous values.
      if (cimReportSectionElement == null || cimReportSectionElement is CIMReportSection || cimReportSectionElement is CIMRelatedReportSection || cimReportSectionElement is CIMReportPageSection)
        return;

      _ignoreUpdate = true;

      var details = cimReportSectionElement as CIMReportDetails;

      BackgroundColor = (cimReportSectionElement.GraphicFrame.BackgroundSymbol.Symbol).GetColor();

      // Only detail sections expose the alternate row color option.
      ShowAltBackgroundColor = details != null;

      CIMColor altbackColor = null;
      bool useAltBackColor = false;
      // The first entry of RowBackgroundColors is treated as the alternate color. A null or empty
      // list leaves UseAltBackgroundColor false.
      if (details != null && details.RowBackgroundColors is not null && details.RowBackgroundColors.Count() > 0)
      {
        altbackColor = details.RowBackgroundColors[0];
        useAltBackColor = altbackColor != null;
      }
      if (altbackColor == null)
      {
        // Fallback color when no row color exists. For example, a detail section with an empty
        // list shows this light grey with UseAltBackgroundColor false.
        altbackColor = new CIMRGBColor { R = 238, G = 238, B = 238, Alpha = 60 };
      }

      AltBackgroundColor = altbackColor;
      UseAltBackgroundColor = useAltBackColor;

      _ignoreUpdate = false;
    }

    private void OnElementSelectionChanged(Desktop.Internal.Mapping.Events.ElementSelectionChangedEventArgs args)
    {
      // In test mode, selection events do nothing, but Initialize can still be called directly.
      if (FrameworkApplication.TestMode)
        return;

      Initialize();
    }

    private void OnElementEvent(ElementEventArgs args)
    {
      var hint = args?.Hint;
      // Only property-change hints re-read the element. All other element events are ignored.
      if (hint == ElementEventHint.PropertyChanged)
      {
        OnElementSelectionChanged(null);
      }
    }

    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // PropertyChanged handlers cannot be awaited, so ApplyAsync runs without blocking the
      // property setter.
      Internal.Models.Utilities.Util.NonAwaitCall(async () => await ApplyAsync(e.PropertyName));
    }

    internal async System.Threading.Tasks.Task ApplyAsync(string propertyName)
    {
      if (_ignoreUpdate)
        return;

      if (LayoutsModule.ActiveLayoutView == null || LayoutsModule.ActiveLayoutView.Layout == null)
        return;

      // Changes to ShowAltBackgroundColor, or to any other property name, are not written to the
      // element.
      if (!(propertyName == "BackgroundColor" || 
        propertyName == "AltBackgroundColor" ||
        propertyName == "UseAltBackgroundColor"))
        return;

       var layout = LayoutsModule.ActiveLayoutView.Layout;
      var selectedElements = layout.SelectedElements;
      if (selectedElements == null || selectedElements.Count() < 1)
      {
        return;
      }

      var layoutElement = layout.FindElement(selectedElements[0].Name);
      var cimReportSectionElement = layoutElement?.CIMElement as CIMReportSectionElement;
      if (cimReportSectionElement == null)
        return;

      // When UseAltBackgroundColor is false, null is passed as the alternate color. Unlike
      // Initialize, this path does not exclude any section type.
      await layout.OperationManager.DoAsync(new ReportElementBackgroundColorOperation(layout, cimReportSectionElement.Name, 
        BackgroundColor, UseAltBackgroundColor ? AltBackgroundColor: null));
    }
  }
}
