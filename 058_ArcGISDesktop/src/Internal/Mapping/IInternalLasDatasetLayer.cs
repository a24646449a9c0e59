/*
 * LAS dataset layer hooks: rebuilding pane state, getting and setting selectability, and checking
 * and applying a point classification, with an option to keep the selection.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Framework.StateManagement;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IInternalLasDatasetLayer
	{
		bool OnRebuildPaneState(State state);

		void SetSelectable(bool isSelectable);

		bool GetIsSelectable();

		bool CanClassifyLasPoints(LasPointClassificationDescription editDescription);

		bool ClassifyLasPoints(LasPointClassificationDescription editDescription, bool keepSelection);
	}
}
