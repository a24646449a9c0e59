using System;
using System.Collections.Generic;
using System.Windows;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing.Georeferencing;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing;
using GpResources = ArcGIS.Desktop.Internal.GeoProcessing.LocalResources.GpResources;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// base session class used for georeferencing a *.dxf. *.dwg, *.dgn file
	/// </summary>
	internal abstract class BimCadSessionBase : SessionBase
	{
		internal BimCadSessionBase(Layer lyr, MapViewInternal mapView)
			: base(lyr, mapView)
		{

		}

		/// <summary>
		/// Get base class current session
		/// </summary>
		private SessionBase Session
		{
			get {
				// Reads whichever session the editor holds as current when accessed, and the layer
				// and projection below come from that session.
				return SessionEditor.Instance.Current;
			}
		}

		/// <summary>
		/// Open Dialog And Phrase CallBack
		/// </summary>
		internal void OpenToolDialogWithCallback(ToolInfo toolInfo, string[] param_list = null, KeyValuePair<string, string>[] env = null,
													GPToolExecuteEventHandler notifyHandler = null)
		{
			GPDocPaneViewModel gpDocPaneVM = FrameworkApplication.DockPaneManager.Find("esri_geoprocessing_toolBoxes") as GPDocPaneViewModel;
			// Without the geoprocessing pane nothing opens and the callback never fires.
			if (gpDocPaneVM == null)
				return;
			// An invalid tool still opens a page, with an empty path and the name "unknown".
			if (toolInfo.IsValid)
				gpDocPaneVM.ShowToolPage(false, toolInfoExt.getExecutePath(toolInfo), toolInfo.Name, param_list, env, notifyHandler);
			else
				gpDocPaneVM.ShowToolPage(false, "", "unknown", param_list, env, notifyHandler);
		} // End of OpenToolDialogWithCallback

		/// <summary>
		/// PROCESS ENDEXECUTE EVENT FOR GP TOOL DEFINE PROJECTION
		/// </summary>
		internal async void GPCadGeoreferencingDefineProjectionCallBack(string eventName, object obj)
		{
			if (GeoprocessingModule.isAppClosing())
				return;
			IGPResult result = null;
			if (eventName == "OnEndExecute")
			{
				result = obj as IGPResult;
				if (result == null || result.IsFailed)
					return;
				// Only a run that neither failed nor was canceled refreshes the session
				// projection.
				if (!result.IsCanceled)
				{
					// update session projection from the layer
					SessionSR = await QueuedTask.Run(() => { 
						// Layer projection is read on the queued task thread, as the SDK requires.
						return Session.Layer.GetSpatialReference(); 
					});
				}
			}	// End of result checks
		}

		/// <summary>
		/// Set Data Frame Spatial Reference
		/// </summary>
		internal override async void SetSRS()
		{ 
			ToolInfo toolInfo = await QueuedTask.Run(() => SearchTools.getToolInfo("management.DefineProjection"));

			string LayerPath = BimCadSharedUtilities.GetFullQualifiedLayerPath(Session.Layer);
			// Passed after the layer path so the tool opens pre-filled with the map's coordinate
			// system.
			string MapSR = Session.Layer.Map.SpatialReference.Wkt;
		
			// Update spatial reference for the current session!
			OpenToolDialogWithCallback(toolInfo, new string[] { LayerPath, MapSR }, null, 
																new GPToolExecuteEventHandler(GPCadGeoreferencingDefineProjectionCallBack));
		} // end of SetSRS

		/// <summary>
		/// Session info text
		/// </summary>
		public override string SessionInfo
		{
			get
			{
				bool areSrMatching = Session.SpatialReferenceMatchesMap;
				List<string> lst = new List<string>(_sessionInfoStr.Split('|'));
				if (!areSrMatching)
					lst.Add(Session.Layer.Map.SpatialReference.Name);

				// Each '|' field of _sessionInfoStr becomes a format argument in order; when
				// projections differ, the map's coordinate system name is appended as the last
				// argument for the mismatch text.
				return string.Format(areSrMatching ? GpResources.Georeferencing_InfoWindowTextStr : GpResources.Georeferencing_InfoWindowMapSrStr, lst.ToArray());
			}
		}

	} // End of BimCadSessionBase
} // End of ArcGIS.Desktop.GeoProcessing
