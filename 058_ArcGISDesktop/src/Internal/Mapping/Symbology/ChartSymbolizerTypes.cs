/*
 * Small view models for the chart symbology page: a holder for one chart orientation, an
 * appearance panel that keeps the chart marker size in step with the renderer, one subclass per
 * chart type, and a holder for the background callout. The appearance panel's Initialize reads the
 * size with its guard flag off, then turns it on. After that, each changed size fetches the
 * current marker on the queued worker thread, sets its size and hands it back through the
 * callback. Dispose turns the guard off again.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>One orientation the chart page offers for its chart type.</summary>
  internal class ChartDisplayOrientationViewModel
  {
    public ChartDisplayOrientationViewModel(ChartDisplayOrientationType orientationType)
    {
      OrientationType = orientationType;
    }

    public ChartDisplayOrientationType OrientationType { get; }
  }

  /// <summary>
  /// The chart page's appearance panel: the size of the chart marker, read from the renderer and
  /// written back through the page.
  /// </summary>
  internal abstract class ChartAppearanceViewModelBase : ViewModelBase
  {
    protected readonly IChartAppearanceUpdatedCallback _callback;
    private double _size;
    private bool _initialized;

    protected ChartAppearanceViewModelBase(IChartAppearanceUpdatedCallback callback)
    {
      _callback = callback;
    }

    public Task Initialize(CIMChartRenderer chartRenderer, IInternalFeatureRendererInfo featureRendererInfo)
    {
      // The guard is cleared so that loading the size from the renderer does not write it straight
      // back. A renderer without a chart marker gives a size of 0.
      _initialized = false;
      Size = SymbolizerUtils.GetCIMChartMarkerFromChartRenderer(chartRenderer)?.Size ?? 0;
      _initialized = true;
      return Task.CompletedTask;
    }

    public double Size
    {
      get => _size;
      set
      {
        // Nothing is written when the value is unchanged or before Initialize has finished.
        if (!SetProperty(ref _size, value) || !_initialized)
          return;
        Util.NonAwaitCall(async () =>
        {
          var marker = await QueuedTask.Run(() => _callback.GetCIMChartMarker());
          // When the callback has no marker, the new size stays only in this view model.
          if (marker == null)
            return;
          marker.Size = value;
          await _callback.UpdateCIMChartMarker(marker, false, _callback.ChartRendererTypeString + SymbolizerRes.SymbolsUpdated);
        }, nameof(Size));
      }
    }

    public void Dispose(bool garbageCollector)
    {
      _initialized = false;
    }
  }

  internal class PieChartAppearanceViewModel : ChartAppearanceViewModelBase
  {
    public PieChartAppearanceViewModel(IChartAppearanceUpdatedCallback callback) : base(callback) { }
  }

  internal class BarChartAppeareanceViewModel : ChartAppearanceViewModelBase
  {
    public BarChartAppeareanceViewModel(IChartAppearanceUpdatedCallback callback) : base(callback) { }
  }

  internal class StackedBarChartAppearanceViewModel : ChartAppearanceViewModelBase
  {
    public StackedBarChartAppearanceViewModel(IChartAppearanceUpdatedCallback callback) : base(callback) { }
  }
}

namespace ArcGIS.Desktop.Internal.Mapping.Labeling
{
  /// <summary>The background callout a chart draws its leader line with; its owner is told when it changes.</summary>
  internal class BackgroundCalloutViewModel
  {
    private readonly Symbology.ISymbologyCalloutUpdated _parent;
    private readonly List<CIMCallout> _callouts;

    public BackgroundCalloutViewModel(Symbology.ISymbologyCalloutUpdated parent, List<CIMCallout> callouts)
    {
      _parent = parent;
      _callouts = callouts;
    }

    /// <summary>
    /// This is the first callout in the list, or null when the list is empty.
    /// </summary>
    public CIMCallout Callout => _callouts.FirstOrDefault();

    public Task InitializeAsync() => Task.CompletedTask;
  }
}
