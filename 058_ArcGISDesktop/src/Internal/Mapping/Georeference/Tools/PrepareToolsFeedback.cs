using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Georeference.Tools
{
  /// <summary>
  /// Viewer feedback for the move, scale and rotate tools; it puts the map's edit sketch into the
  /// mode chosen by the tool type.
  /// </summary>
  internal sealed class PrepareToolsFeedback : IViewerFeedback
  {
    private View _view;
    private ArcGIS.Desktop.Mapping.Layer _layer;
    private SessionBase _session;
    private GeorefPrepareToolType _toolType;
    
    /// <summary>
    /// The session is read once here, so a later session change is not seen by this instance.
    /// </summary>
    private PrepareToolsFeedback(View view, GeorefPrepareToolType toolType)
    {
      _view = view;
      _toolType = toolType;
      _session = SessionEditor.Instance.Current;
      Init();
    }
    /// <summary>
    /// Initiation of the edit sketch with default parameters
    /// </summary>
    private void Init()
    {
      bool hideFeedback = false;
      // Sketch feedback is shown while the tool is active; pressing Escape hides it again.
      _view.BeginEditSketchProperty(SketchProperty.esriSketchPropertyHideFeedback);
      _view.SetEditSketchProperty(SketchProperty.esriSketchPropertyHideFeedback, hideFeedback, true);
    }
    /// <summary>
    /// Create Prepare To Map tools feedback 
    /// </summary>
    /// <param name="view">Map View</param>
    /// <param name="toolType">Prepare to map tools type</param>
    /// <returns></returns>
    public static Task<IViewerFeedback> CreatePrepareToolsFeedback(View view, GeorefPrepareToolType toolType)
    {
      // Built on the QueuedTask thread, so the session lookup and sketch property calls in the
      // constructor run there.
      return QueuedTask.Run<IViewerFeedback>(() =>
      {
        return new PrepareToolsFeedback(view, toolType);
      });
    }
    #region IVeiwerFeedback Members
    /// <summary>
    /// Session would provide information whether the prepare to map tools should be operational or not
    /// </summary>
    public SessionBase Session
    {
      get { return _session; }
    }

    public Cursor Cursor { get; set; }

    public void Activate()
    {
      // Without a current session the sketch is never put into transform mode.
      if (Session == null)
      {
        Deactivate();
        return;
      }

      _layer = _session.Layer;
      // The tool type's numeric value selects the edit sketch mode.
      _view.ModifyEditSketch((int)_toolType);
    }

    public void Deactivate()
    {
    }

    public void OnKeyDown(char key, nint lParam)
    {
      // The key arrives as a char, so Escape is matched by its virtual-key code.
      if (key == KeyInterop.VirtualKeyFromKey(System.Windows.Input.Key.Escape))
      {
        // Hiding the feedback and switching to the explore tool run after a 25 ms delay, not
        // inside the key handler.
        var delay = new ArcGIS.Desktop.Framework.Threading.Tasks.DelayedInvoker(25);
        delay.InvokeTask(() =>
        {
          // Get back to normal selection mode upon edit sketch ending.
          bool hideFeedback = true;
          _view.BeginEditSketchProperty(SketchProperty.esriSketchPropertyHideFeedback);
          _view.SetEditSketchProperty(SketchProperty.esriSketchPropertyHideFeedback, hideFeedback, true);

          // Get back from being in edit sketch mode to prepare to map tools selected mode.
          return ArcGIS.Desktop.Framework.FrameworkApplication.SetCurrentToolAsync("esri_mapping_exploreTool");
        });
      }
    }

    public void OnMouseDown(ViewerMouseButtonEventArgs e)
    {
    }

    #endregion IViewerFeedback Members
  }
}
