using System.Drawing;

using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Layouts.Controls;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  /// <summary>
  /// Reshape a to a text point element.
  /// </summary>
  internal class ReshapeTextPointTool : ReshapeGraphicTool
  {
    #region Constructor
    /// <summary>
    /// The sketch is a single point.
    /// </summary>
    public ReshapeTextPointTool()
      : base(SketchGeometryType.Point)
    { }
    #endregion
  }

  /// <summary>
  /// Reshape a to a text line element.
  /// </summary>
  internal class ReshapeTextSplinedTool : ReshapeGraphicTool
  {
    #region Constructor
    /// <summary>
    /// A Bezier line sketch, so the text follows a curved line.
    /// </summary>
    public ReshapeTextSplinedTool()
      : base(SketchGeometryType.BezierLine)
    { }
    #endregion
  }

  /// <summary>
  /// Reshape a to a text polygon element.
  /// </summary>
  internal class ReshapeTextPolygonTool : ReshapeGraphicTool
  {
    #region Constructor
    public ReshapeTextPolygonTool() 
      : base(SketchGeometryType.Polygon)
    { }
    #endregion
  }

  /// <summary>
  /// Reshape a to a text rectangle element.
  /// </summary>
  internal class ReshapeTextRectangleTool : ReshapeGraphicTool
  {
    #region Constructor
    public ReshapeTextRectangleTool()
      : base(SketchGeometryType.Rectangle)
    { }
    #endregion
  }

  /// <summary>
  /// Reshape a map frame to a rectangle element. 
  /// </summary>
  internal class ReshapeMapFrameRectangleTool : ReshapeGraphicTool  // reshape rectangle mapframe
  {
    #region Constructor
    public ReshapeMapFrameRectangleTool()
      : base(SketchGeometryType.Rectangle)
    { }
    #endregion
  }

  /// <summary>
  /// Reshape a map frame to a polygon element.
  /// </summary>
  internal class ReshapeMapFramePolygonTool : ReshapeGraphicTool
  {
    #region Constructor
    public ReshapeMapFramePolygonTool()
      : base(SketchGeometryType.Polygon)
    { }
    #endregion
  }

  /// <summary>
  /// Reshape a map frame to an ellipse element.
  /// </summary>
  internal class ReshapeMapFrameEllipseTool : ReshapeGraphicTool
  {
    #region Constructor
    public ReshapeMapFrameEllipseTool()
      : base(SketchGeometryType.Ellipse)
    { }
    #endregion
  }

  /// <summary>
  /// Reshape a map frame to a circle element.
  /// </summary>
  internal class ReshapeMapFrameCircleTool : ReshapeGraphicTool
  {
    #region Constructor
    public ReshapeMapFrameCircleTool()
      : base(SketchGeometryType.Circle)
    { }
    #endregion
  }

  /// <summary>
  /// Reshape a map frame to a Lasso freehand element.
  /// </summary>
  internal class ReshapeMapFrameLassoTool : ReshapeGraphicTool
  {
    #region Constructor
    /// <summary>
    /// A lasso sketch gives a freehand outline.
    /// </summary>
    public ReshapeMapFrameLassoTool()
      : base(SketchGeometryType.Lasso)
    { }
    #endregion
  }
}
