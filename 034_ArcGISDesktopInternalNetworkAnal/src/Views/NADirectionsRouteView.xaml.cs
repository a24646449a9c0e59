/*
 * Shows one route's turn-by-turn directions and turns user input on each maneuver into map
 * actions. The maneuver handlers map clicks, keys, hover and focus to an ActiveViewOperation, and
 * Execute resolves the item's 1-based ID to a route point so it can highlight it, pan to it, or
 * zoom to its extent. A single click is deferred by the system double-click time through a shared
 * timer, so a following double click can cancel the pan and zoom instead. Directions load lazily
 * the first time the group box becomes visible.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views
{
  /// <summary>
  /// Interaction logic for NADirectionsRouteView.xaml
  /// </summary>
  [SuppressMessage("ReSharper", "RedundantExtendsListEntry")]
  internal sealed partial class NADirectionsRouteView : UserControl
  {
    /// <summary>
    /// Units the directions are shown in, defaulting to meters when nothing is bound.
    /// </summary>
    public static readonly DependencyProperty DisplayUnitsProperty = DependencyProperty.Register("DisplayUnits",
      typeof (esriNetworkAttributeUnits), typeof (NADirectionsRouteView),
      new PropertyMetadata(esriNetworkAttributeUnits.esriNAUMeters));

    /// <summary>
    /// Map overlay used for highlighting; it has no default, so it stays null until bound, and the
    /// hover and focus handlers do nothing while it is null.
    /// </summary>
    public static readonly DependencyProperty OverlayGraphicsProperty = DependencyProperty.Register("OverlayGraphics",
      typeof (NADirectionsOverlayGraphics), typeof (NADirectionsRouteView));

    /// <summary>
    /// Fires once the double-click interval has passed after a single click; the constructor sets
    /// its interval from the system setting.
    /// </summary>
    private readonly DispatcherTimer _mouseClickTimer;

    /// <summary>
    /// Every single-click handler still waiting on the timer, kept as one multicast delegate so a
    /// double click can detach all of them at once.
    /// </summary>
    private EventHandler _pendingClickHandlers;

    public NADirectionsRouteView()
    {
      this.InitializeComponent();

      // GetDoubleClickTime returns milliseconds, so a 500 ms system setting gives a 500 ms delay;
      // a single click only pans if no double click arrives within that time.
      _mouseClickTimer = new DispatcherTimer {Interval = new TimeSpan(0, 0, 0, 0, GetDoubleClickTime())};
    }

    [DllImport("user32.dll")]
    private static extern int GetDoubleClickTime();

    public esriNetworkAttributeUnits DisplayUnits
    {
      get { return (esriNetworkAttributeUnits) GetValue(DisplayUnitsProperty); }
      set { SetValue(DisplayUnitsProperty, value); }
    }

    public NADirectionsOverlayGraphics OverlayGraphics
    {
      get { return (NADirectionsOverlayGraphics) GetValue(OverlayGraphicsProperty); }
      set { SetValue(OverlayGraphicsProperty, value); }
    }

    /// <summary>
    /// What Execute does with a maneuver; Nop makes it return at once.
    /// </summary>
    internal enum ActiveViewOperation
    {
      Nop = 0,
      Pan,
      PanAndZoom,
      Highlight
    }

    /// <summary>
    /// Directions are fetched only when the group box turns visible and the view model has none
    /// yet, so nothing is loaded while it stays hidden.
    /// </summary>
    private async void GroupBoxVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      var control = sender as Control;

      if ((control == null) || !(e.NewValue is bool))
      {
        return;
      }

      if ((bool) e.NewValue)
      {
        NADirectionsRouteViewModel vm = this.DataContext as NADirectionsRouteViewModel;
        if ((vm != null) && (vm.Directions == null))
        {
          await vm.LoadDirections();
        }
      }
    }

    private void ManeuverControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      // Assign handler to dispatch timer on every click
      // Will be run after specified time delay (double-click duration)
      EventHandler handler = null;
      // The handler detaches itself from both the timer and the pending list before panning, so
      // each click's deferred pan runs at most once.
      handler = (eventSender, eventArgs) =>
      {
        _mouseClickTimer.Stop();
        _mouseClickTimer.Tick -= handler;
        _pendingClickHandlers -= handler;

        Execute(sender, ActiveViewOperation.Pan);
      };
      _mouseClickTimer.Tick += handler;
      _pendingClickHandlers += handler;
      _mouseClickTimer.Start();
    }

    private void ManeuverControl_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // PreviewMouseDoubleClick may occur before timer tick. This would leave
      // Timer running with empty dataContext. Check to make sure that we have clean up
      _mouseClickTimer.Stop();
      // Removing the combined delegate detaches every handler added since the last tick, so no
      // deferred single-click pan follows the zoom.
      _mouseClickTimer.Tick -= _pendingClickHandlers;
      _pendingClickHandlers = null;

      Execute(sender, ActiveViewOperation.PanAndZoom);
      e.Handled = true;
    }

    private void ManeuverControl_KeyDown(object sender, KeyEventArgs e)
    {
      ActiveViewOperation operation = (e.Key == Key.Return)
        ? ActiveViewOperation.PanAndZoom
        : ((e.Key == Key.Space) ? ActiveViewOperation.Pan : ActiveViewOperation.Nop);

      Execute(sender, operation);
    }

    private void ManeuverControl_MouseEnter(object sender, MouseEventArgs e)
    {
      if (OverlayGraphics == null)
      {
        return;
      }

      Execute(sender, ActiveViewOperation.Highlight);
    }

    private void ManeuverControl_MouseLeave(object sender, MouseEventArgs e)
    {
      if (OverlayGraphics == null)
      {
        return;
      }

      OverlayGraphics.RemoveHighlight();
    }

    private void ManeuverControl_GotFocus(object sender, RoutedEventArgs e)
    {
      if (OverlayGraphics == null)
      {
        return;
      }

      Execute(sender, ActiveViewOperation.Highlight);
    }

    private void ManeuverControl_LostFocus(object sender, RoutedEventArgs e)
    {
      if (OverlayGraphics == null)
      {
        return;
      }

      OverlayGraphics.RemoveHighlight();
    }

    private void RouteControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
      ZoomToRoute();
    }

    private void RouteControl_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.Key == Key.Return)
      {
        ZoomToRoute();
      }
    }

    /// <summary>
    /// Reads the ID from the sender's data context, which is either a direction item or an event
    /// item; a direction item wins, and any other sender or context yields null.
    /// </summary>
    private int? FindClickedDirectionItemID(object sender)
    {
      ContentControl cc = (sender as ContentControl);

      if (cc == null)
      {
        return null;
      }
             
      NADirectionsItemViewModel directionVM = cc.DataContext as NADirectionsItemViewModel;
      NADirectionsEventItemViewModel eventVM = cc.DataContext as NADirectionsEventItemViewModel;

      if ((directionVM == null) && (eventVM == null))
      {
        return null;
      }

      return (directionVM != null) ? directionVM.ID : eventVM.ID;
    }

    private async void Execute(object sender, ActiveViewOperation operation)
    {
      if (operation == ActiveViewOperation.Nop)
      {
        // No operation
        return;
      }

      int? itemID = FindClickedDirectionItemID(sender);

      if (!itemID.HasValue)
      {
        return;
      }

      NADirectionsRouteViewModel vm = this.DataContext as NADirectionsRouteViewModel;
      if ((vm == null) || (vm.Points == null))
      {
        return;
      }

      // IDs are 1-based positions in the route points: ID 1 maps to Points[0], and anything below
      // 1 or above PointCount is ignored.
      if (itemID.Value < 1)
      {
        return;
      }

      if (itemID.Value > vm.Points.PointCount)
      {
        return;
      }

      MapPoint point = vm.Points.Points[itemID.Value - 1];

      if (operation == ActiveViewOperation.Highlight)
      {
        OverlayGraphics.HighlightPoint(point);
      }
      else if (operation == ActiveViewOperation.Pan)
      {
        NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView.ExecutePanToGeometry(point);
      }
      else if (operation == ActiveViewOperation.PanAndZoom)
      {
        // Extents is read at the same 1-based position, and Expand with ratio true scales the
        // envelope by 1.1, so a 200 m wide extent becomes 220 m wide around the same center.
        Envelope env = vm.Extents.ElementAt(itemID.Value - 1).Expand(1.1, 1.1, true);

        if (env != null)
        {
          NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView.ExecuteZoomToGeometry(env);
        }
      }
    }

    /// <summary>
    /// Zooms the active map view to the whole route's extent, enlarged by ten percent.
    /// </summary>
    private async void ZoomToRoute()
    {
      NADirectionsRouteViewModel routeVM = this.DataContext as NADirectionsRouteViewModel;

      if ((routeVM == null) || (routeVM.Points == null))
      {
        return;
      }

      // The extent is computed on the ArcGIS Pro worker thread through QueuedTask.Run, and the
      // zoom call runs after the await.
      Envelope envelope = await QueuedTask.Run(() =>
      {
        Envelope env = null;

        try
        {
          env = routeVM.Points.Extent.Expand(1.1, 1.1, true);
        }
        catch (Exception ex)
        {
          // A failure leaves env null, so the zoom is skipped; the exception is rethrown only when
          // a debugger is attached.
          if (Debugger.IsAttached)
          {
            throw ex;
          }
        }

        return env;
      });

      if (envelope != null)
      {
        NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView.ExecuteZoomToGeometry(envelope);
      }
    }
  }
}
