using System;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Control;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Core.Internal.CIM;
using System.Windows.Controls;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Presentations.Events;

namespace ArcGIS.Desktop.Internal.Presentations
{
  internal class PresentationReadoutViewModel : MapCoordinateControlViewModel
  {
    protected bool _showPauseText;

    #region ctor
    public PresentationReadoutViewModel(PresentationViewModel presentationViewModel) : base()
    {
      this.PresentationViewModel = presentationViewModel;
    }
    #endregion

    #region Overrides / Overridden Properties / Methods

    public PresentationViewModel PresentationViewModel { get; protected set; }

    protected DateTime? LastRefresh { get; set; }

    public override bool IsViewerBusy
    {
      get
      {
        // Copy to a local so the check and the clearing both work on one read of the last refresh
        // time.
        DateTime? previousRefresh = this.LastRefresh;
        if (previousRefresh.HasValue)
        {
          //Any refresh triggered within X milliseconds is considered busy
          if ((System.DateTime.Now.Subtract(previousRefresh.Value)).TotalMilliseconds < 50)
            return true;

          //If it's been > X milliseconds, clear the previous refresh so we're back to normal readout updates
          previousRefresh = null;
          // Clearing here means later reads skip the time check and fall through to the base state
          // until the next refresh.
          this.LastRefresh = previousRefresh;
        }
        return base.IsViewerBusy;
      }
    }

    /// <summary>
    /// Has a Pres Refresh or Drawing Cancel occurred?
    /// When wrapped in the tray, a refresh or cancelled drawing can cause presentation
    /// to paint which updates things like Elevation Source. This is an issue especially for
    /// things like the last readout coordinate. 
    /// </summary>
    public bool IsRefreshOrCancelClicked { get; protected set; }

    public override void Refresh()
    {
      // Nothing is stamped or announced when the base refuses a refresh, so the busy window only
      // opens for refreshes that can run.
      if (!base.CanRefresh())
        return;
      
      // Stamping the time makes IsViewerBusy report true for the next 50 milliseconds, e.g. a read
      // 30 ms after this call is busy, one at 60 ms is not and clears the stamp.
      LastRefresh = System.DateTime.Now;
      this.NotifyPropertyChanged(() => this.IsViewerBusy);
      this.NotifyPropertyChanged(() => this.IsRefreshOrCancelClicked);
      base.Refresh();
    }

    public override void CancelDrawing()
    {
      this.NotifyPropertyChanged(() => this.IsRefreshOrCancelClicked);
      base.CancelDrawing();
    }

    protected override void ResetMapViewFocus()
    {
      //No-op.
    }
    #endregion

    /// <summary>
    /// Check the symbology to see if any layers have animated vector symbols.
    /// If found then if any follow mapview redraws are called, this will prevent redraw.
    /// This should be called when a map is activated or layers added / symbols changed occur.
    /// </summary>
    public void CheckAnimatedSymbols(Map map)
    {
      UpdateHasAnimatedSymbols(map);
    }

    /// <summary>
    /// Returns Interal Paused State. When true the view will not redraw.
    /// Setting to true triggers an update of ShowPauseText.
    /// </summary>
    public override bool IsDrawingPaused
    {
      get
      {
        return base.IsDrawingPaused;
      }
      set
      {
        // The base value is set before the notifications, so ShowPauseText and event listeners
        // read the new paused state.
        base.IsDrawingPaused = value;
        this.NotifyPropertyChanged(() => this.ShowPauseText);
        // PresentationView may be null here when no presentation view model is set; listeners get
        // the event anyway.
        PresentationViewEvent.Publish(new PresentationViewEventArgs()
        {
          PresentationView = this.PresentationViewModel?.PresentationView,
          Hint = PresentationViewEventHint.PauseDrawingChanged,
          DrawingPaused = value
        });
      }
    }

    public bool ShowPauseText
    {
      get
      {
        // Pause text needs both the flag and a paused view, so resuming drawing hides it without
        // clearing the flag.
        return _showPauseText && IsDrawingPaused;
      }
      set
      {
        SetProperty(ref _showPauseText, value, () => ShowPauseText);
      }
    }

    protected override string TrayCategoryID
    {
      get
      {
        return "esri_presentations_snappingTrayButtons";
      }
    }

    protected override bool ShowOverflow { get { return false; } }

    /// <summary>
    /// An empty filter and the no-op setter below keep tray button filtering fixed for this view.
    /// </summary>
    public override string GetTrayButtonFilter()
    {
      return "";
    }

    public override void SetTrayButtonFilter(string s)
    {
      return;
    }
  }
}
