/*
 * Viewer feedback that sketches a new element in a layout view. The constructor clears any
 * existing edit sketch, Activate starts a sketch of the chosen geometry type with the given symbol
 * XML, and Deactivate finishes and then clears it. For circle sketches, the R key opens a number
 * dialog for typing the radius.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Mapping;
using System;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  /// <summary>
  /// Carries the geometry type of a finished sketch.
  /// </summary>
  internal class NewElementFeedbackCompleteEventArgs : EventArgs
  {
    public SketchGeometryType GeometryType { get; set; }
  }

  /// <summary>
  /// Allows new elements to be inserted in a LayoutView
  /// </summary>
  internal class NewElementFeedback : IViewerFeedback
  {
    private View _view;
    private SketchGeometryType _geometryType;
    private string _symXML = null;
    private int _sketchId;
    private Action<NewElementFeedbackCompleteEventArgs> _callback;

    public NewElementFeedback(View view, SketchGeometryType geometryType, string symXML, Action<NewElementFeedbackCompleteEventArgs> callback)
    {
      _view = view;
      _callback = callback;
      _geometryType = geometryType;
      _view.ClearEditSketch();
      _symXML = symXML;
    }

    #region IViewerFeedback Members

    public void OnMouseDown(ViewerMouseButtonEventArgs e)
    {
    }

    /// <summary>
    /// Works only for circle sketches and the uppercase 'R' character. A null or zero current
    /// radius ends without a dialog; otherwise the dialog opens prefilled in page units.
    /// </summary>
    public void OnKeyDown(char key, IntPtr lParam)
    {
      if (_geometryType != SketchGeometryType.Circle)
        return;

      if (key != 'R')
        return;

      try
      {
        _view.BeginEditSketchProperty(SketchProperty.RADIUS);

        object radiusValue = _view.GetEditSketchProperty(SketchProperty.RADIUS);
        if (radiusValue == null)
          return;

        double d = (double)radiusValue;
        if (d == 0)
          return;

        NumberDialogViewModel vm = new NumberDialogViewModel();
        vm.DialogTitle = Properties.Resources.RadiusLabel;
        vm.NumberValue = d;
        vm.UsePageUnits = true;

        DialogManager.ShowDialog(vm, null, null);
        if (vm.DialogResult == true)
          d = vm.NumberValue;

        // This also runs after a cancelled dialog, writing back the unchanged radius.
        _view.SetEditSketchProperty(SketchProperty.RADIUS, d, true);
      }
      catch
      {
      }
    }

    public Cursor Cursor
    {
      get;
      set;
    }

    public void Deactivate()
    {
      _view.FinishEditSketch();
      _view.ClearEditSketch();
    }

    public void Activate()
    {
      // Not awaited: Activate returns before the sketch starts, and `_sketchId` is set when the
      // queued task runs.
      QueuedTask.Run(() =>
      {
        return _sketchId = _view.StartEditSketch(_geometryType, _symXML);
      });
    }

    #endregion IViewerFeedback Members
  }
}
