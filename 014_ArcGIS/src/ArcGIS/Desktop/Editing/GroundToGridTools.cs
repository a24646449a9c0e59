/*
 * Declares two sketch tools, one named for grid and one for ground, that are set up the same way:
 * each constructor switches off selection-driven behavior, multipart sketches, the need for a
 * selection and the overlay, and neither adds further behavior.
 */
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Editing
{
	#region GroundToGridGridTool
	internal sealed class GroundToGridGridTool : SketchTool
	{
		internal GroundToGridGridTool()
		{
			this.SelectionDriven = false;
			this.CanBeMultipart = false;
			this.NeedsSelection = false;
            this.ShowOverlay = false;
        }
    }

    #endregion GroundToGridGridTool
    #region GroundToGridGroundTool

    internal sealed class GroundToGridGroundTool : SketchTool
	{
		internal GroundToGridGroundTool()
		{
			this.SelectionDriven = false;
			this.CanBeMultipart = false;
			this.NeedsSelection = false;
            this.ShowOverlay = false;
        }
    }
	#endregion GroundToGridGroundTool
}
