/*
 * Provides viewer feedback for LAS selection. It starts a screen edit sketch of the stored
 * geometry type on the queued task, supplies a cursor for that type and clears the sketch on
 * deactivation. Pressing Escape on a MapViewInternal cancels the current selection and starts a
 * fresh sketch.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Ribbon
{
  public class LasSelectionFeedback : IViewerFeedback
  {
    private View _view;
    private SketchGeometryType _sketchGeomType;

    /// <summary>
    /// A null cursor is replaced by the cursor for geomType; any existing edit sketch on the view
    /// is cleared.
    /// </summary>
    public LasSelectionFeedback(View view, SketchGeometryType geomType, Cursor cursor = null)
    {
      _view = view;
      _sketchGeomType = geomType;
      Cursor = cursor ?? SketchTypeToSelectionCursor(_sketchGeomType);
      _view?.ClearEditSketch();
    }

    ///<summary>Return the Cursor for the SketchGeometryType.</summary>
    public static Cursor SketchTypeToSelectionCursor(SketchGeometryType sketchType)
    {
      // Point shares the circle cursor, and unlisted types fall back to the rectangle cursor.
      string res;
      switch (sketchType)
      {
        case SketchGeometryType.Rectangle:
          res = "/ArcGIS.Desktop.Resources;component/Cursors/SelectByRectangle.cur";
          break;
        case SketchGeometryType.Circle:
          res = "/ArcGIS.Desktop.Resources;component/Cursors/SelectByCircle.cur";
          break;
        case SketchGeometryType.Line:
          res = "/ArcGIS.Desktop.Resources;component/Cursors/SelectByLine.cur";
          break;
        case SketchGeometryType.Polygon:
          res = "/ArcGIS.Desktop.Resources;component/Cursors/SelectByPolygon.cur";
          break;
        case SketchGeometryType.Lasso:
          res = "/ArcGIS.Desktop.Resources;component/Cursors/SelectByLasso.cur";
          break;
        case SketchGeometryType.Point:
          {
            res = "/ArcGIS.Desktop.Resources;component/Cursors/SelectByCircle.cur";
            break;
          }
        default:
          res = "/ArcGIS.Desktop.Resources;component/Cursors/SelectByRectangle.cur";
          break;
      }
      // Loads the .cur file from a relative pack URI in the resources assembly.
      return new Cursor(Application.GetResourceStream(new Uri(res, UriKind.Relative)).Stream);
    }

    internal SketchGeometryType SketchGeometryType => _sketchGeomType;

    /// <summary>
    /// The type is stored even without a view, so a later Activate uses it.
    /// </summary>
    internal Task StartEditSketch(SketchGeometryType geomType)
    {
      _sketchGeomType = geomType;
      if (_view == null)
        return Task.CompletedTask;

      return QueuedTask.Run(() =>
      {
        _view.ClearEditSketch();
        _view.StartEditSketchScreen(_sketchGeomType);
      });
    }

    #region IViewerFeedback members
    public Cursor Cursor { get; set; }
    public void Activate()
    {
      // The sketch start is queued and not awaited, so Activate returns before the sketch begins.
      StartEditSketch(_sketchGeomType);
    }
    public void Deactivate()
    {
      Cursor = Cursors.Arrow;
      if (_view != null)
      {
        _view.ClearEditSketch();
      }
    }

    public void OnKeyDown(char key, IntPtr lParam)
    {
      // The key is compared with the virtual-key code of Escape; other view types ignore it.
      if (key == KeyInterop.VirtualKeyFromKey(Key.Escape) && _view is MapViewInternal mapView)
      {
        mapView.CancelSelection();
        Activate();
      }
    }

    /// <summary>
    /// Mouse presses are left to the edit sketch.
    /// </summary>
    public void OnMouseDown(ViewerMouseButtonEventArgs e)
    { }
    #endregion
  }
}
