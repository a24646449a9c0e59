using System;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A value of the selected keyframes that the edit pane lists (a camera, time or range property).</summary>
  internal class EditorProperty { }

  /// <summary>A layer (or surface) that the selected keyframes hold, as the edit pane lists it.</summary>
  internal class EditorKeyframeLayer { }

  /// <summary>An exploratory analysis that the selected keyframes hold, as the edit pane lists it.</summary>
  internal class EditorKeyframeAnalysis { }

  /// <summary>The weather of the selected keyframes, as the edit pane shows it.</summary>
  internal class EditorKeyframeWeather { }

  /// <summary>A keyframe's mark on the edit pane's timeline.</summary>
  internal class TimelineKeyframe { }

  /// <summary>A tick of the edit pane's timeline.</summary>
  internal class TimelineTick { }

  /// <summary>A screen overlay's span on the edit pane's timeline.</summary>
  internal class OverlayTimeline { }

  /// <summary>The flash that marks a screen overlay on the view.</summary>
  internal class OverlayFlashTask { }

  /// <summary>The control that edits a screen overlay on the view.</summary>
  internal class OverlayEditorControl { }

  /// <summary>
  /// A layer range of the selected keyframes, as the edit pane lists it; the range's relation tells
  /// whether its minimum and its maximum are left out.
  /// </summary>
  internal class EditorKeyframeRangeLayer
  {
    /// <summary>The id the pane selects the range by.</summary>
    public string KeyID { get; set; }

    /// <summary>The URI of the range's layer.</summary>
    public string LayerURI { get; set; }

    /// <summary>The name of the layer's range.</summary>
    public string RangeName { get; set; }

    internal static bool RelationExcludesMin(RangeRelation relation) =>
      relation == RangeRelation.ExcludeMin || relation == RangeRelation.ExcludeMinMax;

    internal static bool RelationExcludesMax(RangeRelation relation) =>
      relation == RangeRelation.ExcludeMax || relation == RangeRelation.ExcludeMinMax;

    internal static RangeRelation RelationFromExcludes(bool excludesMin, bool excludesMax)
    {
      if (excludesMin)
        return excludesMax ? RangeRelation.ExcludeMinMax : RangeRelation.ExcludeMin;
      return excludesMax ? RangeRelation.ExcludeMax : RangeRelation.Intersects;
    }
  }

  /// <summary>The weather effects a keyframe can take.</summary>
  internal class WeatherEffectViewModel
  {
    /// <summary>The kinds of weather, numbered as the edit pane reads them off a keyframe.</summary>
    internal enum WeatherMode
    {
      Sunny = 0,
      Cloudy = 1,
      Rainy = 2,
      Snowy = 3,
      Foggy = 4
    }
  }

  /// <summary>
  /// Runs the latest action once the calls stop for the delay; when the calls go on, it runs it
  /// after at most maxDefers delays anyway, so a steady stream of calls still updates now and then.
  /// </summary>
  internal class SingleDelayInvoker
  {
    private readonly int _delay;
    private readonly int _maxDefers;
    private bool _waiting;
    private long _lastValue;
    private Action _lastAction;

    public SingleDelayInvoker(int deferMS, int maxDefers)
    {
      _delay = deferMS;
      _maxDefers = maxDefers;
    }

    public async Task Invoke(Action action)
    {
      _lastAction = action;
      long value = ++_lastValue;
      if (_waiting)
        return;
      _waiting = true;
      int defers = 0;
      do
      {
        value = _lastValue;
        await Task.Delay(_delay);
      } while (value != _lastValue && ++defers < _maxDefers);
      _waiting = false;
      _lastAction?.Invoke();
    }
  }
}

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>A shape that a screen overlay can take, as the edit pane lists it.</summary>
  internal class OverlayShapeSettings { }
}
