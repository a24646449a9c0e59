using System.Linq;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Layouts.Control
{
  /// <summary>
  /// The view model of a view's ruler, horizontal or vertical: the view it measures, the page range shown
  /// along it (from the view's extent in page units), the pointer's position on it and its context menu.
  /// </summary>
  internal class RulerControlVM : PropertyChangedBase
  {
    protected ILayoutViewInternal _layoutViewInternal;
    /// <summary>The ruler's length in pixels (its control's width, or height when vertical).</summary>
    protected double _widthPixels;
    protected ContextMenu _menu;
    private bool _isVertical;
    private double _cursorPixels;
    private double _start, _end;

    public RulerControlVM()
    {
      lock (_rulers)
      {
        _rulers.RemoveAll(r => !r.TryGetTarget(out _));
        _rulers.Add(new System.WeakReference<RulerControlVM>(this));
      }
    }

    /// <summary>The rulers made so far and still alive (the views' horizontal and vertical rulers).</summary>
    private static readonly System.Collections.Generic.List<System.WeakReference<RulerControlVM>> _rulers = new System.Collections.Generic.List<System.WeakReference<RulerControlVM>>();

    /// <summary>Syncs every live ruler with its view (after the ruler settings changed).</summary>
    internal static void SyncAll()
    {
      RulerControlVM[] rulers;
      lock (_rulers)
        rulers = _rulers.Select(r => r.TryGetTarget(out var ruler) ? ruler : null).Where(r => r != null).ToArray();
      foreach (var ruler in rulers)
        ruler.Sync();
    }

    /// <summary>The view the ruler measures.</summary>
    public virtual ILayoutViewInternal LayoutViewInternal
    {
      get => _layoutViewInternal;
      set
      {
        _layoutViewInternal = value;
        Sync();
      }
    }

    public bool IsVertical
    {
      get => _isVertical;
      set
      {
        SetProperty(ref _isVertical, value, () => IsVertical);
        Sync();
      }
    }

    /// <summary>The ruler's length in pixels; the control sets it when it is resized.</summary>
    public double WidthPixels
    {
      get => _widthPixels;
      set
      {
        _widthPixels = value;
        Sync();
      }
    }

    /// <summary>The pointer's position along the ruler in pixels.</summary>
    public double CursorPixels
    {
      get => _cursorPixels;
      set => SetProperty(ref _cursorPixels, value, () => CursorPixels);
    }

    /// <summary>The page coordinate at the ruler's start (left, or bottom when vertical).</summary>
    public double Start
    {
      get => _start;
      private set => SetProperty(ref _start, value, () => Start);
    }

    /// <summary>The page coordinate at the ruler's end.</summary>
    public double End
    {
      get => _end;
      private set => SetProperty(ref _end, value, () => End);
    }

    /// <summary>The ruler's context menu (none unless a view's ruler gives one).</summary>
    public ContextMenu ContextMenu => GetContextMenu();

    /// <summary>Reads the page range shown along the ruler from the view's extent, so the ruler redraws.</summary>
    public void Sync()
    {
      var extent = _layoutViewInternal?.GetExtent(null);
      if (extent == null)
        return;
      Start = IsVertical ? extent.YMin : extent.XMin;
      End = IsVertical ? extent.YMax : extent.XMax;
    }

    protected virtual ContextMenu GetContextMenu() => _menu;
  }
}
