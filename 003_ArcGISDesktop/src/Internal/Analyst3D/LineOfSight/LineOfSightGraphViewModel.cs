/*
 * Exposes the shared line-of-sight results from Analyst3DModule.LineOfSight to a dock pane view by
 * read-through properties, holding no data of its own. Collection properties hand out the shared
 * read-only collections, whose own change events reach bound controls, while the grid intervals
 * need relayed PropertyChanged events.
 */
using System;

using ArcGIS.Desktop.Framework.Contracts;
using System.ComponentModel;
using ArcGIS.Desktop.Analyst3D;

// Collections that can be dynamically binded the user control.
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Analyst3D.LineOfSight
{
  internal class LineOfSightGraphViewModel : DockPane
  {
    public LineOfSightGraphViewModel()
    {
      // Analyst3DModule.LineOfSight must already exist when this pane is constructed, or this
      // subscription throws.
      Analyst3DModule.LineOfSight.PropertyChanged += new PropertyChangedEventHandler(LineOfSight_PropertyChanged);      
    }

    public String Title
    {
      get { return "Doggable Lost Pain Tidal"; }
    }

    protected override void OnShow(bool visible)
    {
      base.OnShow(visible);
    }

    // Forward grid interval changes of the line of sight data to the view.
    private void LineOfSight_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only the two grid interval names are relayed; axis bound changes are ignored, since this
      // view model exposes no axis properties.
      if (e.PropertyName == "ChartGridIntervalX")
      {
        NotifyPropertyChanged("ChartGridIntervalX");
      }
      if (e.PropertyName == "ChartGridIntervalY")
      {
        NotifyPropertyChanged("ChartGridIntervalY");
      }
    }

    /// <summary>
    /// No notification is raised for these properties because the returned collection instances
    /// never change, only their contents.
    /// </summary>
    public ReadOnlyObservableCollection<Tuple<double, double>> DirectVisPolylineCoords
    {
      get { return Analyst3DModule.LineOfSight.DirectVisPolylineCoords; }
    }

    public ReadOnlyObservableCollection<Tuple<double, double>> DirectInVisPolylineCoords
    {
      get { return Analyst3DModule.LineOfSight.DirectInVisPolylineCoords; }
    }

    public ReadOnlyObservableCollection<Tuple<double, double>> DrapedVisPolylineCoords
    {
      get { return Analyst3DModule.LineOfSight.DrapedVisPolylineCoords; }
    }

    public ReadOnlyObservableCollection<Tuple<double, double>> DrapedInVisPolylineCoords
    {
      get { return Analyst3DModule.LineOfSight.DrapedInVisPolylineCoords; }
    }

    public ReadOnlyObservableCollection<Tuple<double, double>> ObserverPointCoords
    {
      get { return Analyst3DModule.LineOfSight.ObserverPointCoords; }
    }

    public ReadOnlyObservableCollection<Tuple<double, double>> TargetPointCoords
    {
      get { return Analyst3DModule.LineOfSight.TargetPointCoords; }
    }

    public ReadOnlyObservableCollection<Tuple<double, double>> ObstructionPointCoords
    {
      get { return Analyst3DModule.LineOfSight.ObstructionPointCoords; }
    }

    /// <summary>
    /// Read through on every get, so the view sees a new interval only after the relayed
    /// notification prompts a re-read.
    /// </summary>
    public double ChartGridIntervalX
    {
      get { return Analyst3DModule.LineOfSight.ChartGridIntervalX; }
    }

    public double ChartGridIntervalY
    {
      get { return Analyst3DModule.LineOfSight.ChartGridIntervalY; }
    }
  }
}
