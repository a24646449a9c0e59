/*
 * Sets up the overlay model for replace polygons. The constructor removes the FromSurface height
 * source from the inherited list and, when it was present, selects MaxZFromSurface instead. The
 * overrides fix the mode to Replace and show the replace offset control.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Analyst3D.TinEditor
{
	internal class TinEditorAddReplacePolygonOverlayModel : TinEditorAddPolygonOverlayModel
	{
		public TinEditorAddReplacePolygonOverlayModel()
		{
			var surfaceHeight = _heightSources.FirstOrDefault(x => x.Item1 == Analyst3DDataset.TinLineHeightSource.FromSurface);
			// The cast throws InvalidCastException unless the inherited collection really is a
			// List of these tuples.
			if (surfaceHeight != null)
			{
				((List<Tuple<Analyst3DDataset.TinLineHeightSource, string>>)_heightSources).Remove(surfaceHeight);
				this.SelectedHeightSource = Analyst3DDataset.TinLineHeightSource.MaxZFromSurface;
			}
		}

		public override Analyst3DDataset.TinAddPolygonMode PolygonMode => Analyst3DDataset.TinAddPolygonMode.Replace;

		public override System.Windows.Visibility ReplaceOffsetVisibility => System.Windows.Visibility.Visible;


		public override string OpenedTitle => Analyst3D.LocalResources.TinDatasetRes.AddReplacePolygon;

		public override string ClosedTitle => Analyst3D.LocalResources.TinDatasetRes.AddReplacePolygon;
	}
}
