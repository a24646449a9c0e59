/*
 * Turns a clicked network element into a map selection, and defines a family of association select
 * tools. The menu button's click handler finds the layer path, preferring the utility network
 * layer and falling back to the trace network layer. It then looks up the element's class name by
 * class ID, resolves that name with the element's GUID and subtype code to a map member, and
 * selects the element's OID in it. Each association tool only sets inherited fields in its
 * constructor: tool ID, and in some cases cursor file and association type. The exception is the
 * Junction:Edge tool, which also rewrites its association type from the selected parent feature
 * before delegating child selection to the base class.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Linq;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Internal.Editing.Attributes;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.Events;
using System.Threading.Tasks;

#pragma warning disable 0618

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Tools
{
	#region TraceNetworkTools
	///-------------------------------------------------------------------------------
	/// <summary>
	/// Selects network elements(edge, junction, or subnetwork parent) that the tool
	/// passed in gets clicked on.
	/// </summary>
	internal class SelectNetworkElement : NetworkElementMenuButton
	{
		protected override async void OnClick()
		{
			// The null-conditional call lets this run before the validity check; the check two
			// lines down then returns early if the element info or map is missing.
			ArcGIS.Desktop.Mapping.Map geoMap = NetElementInfo?.GetGeoMap();
			ArcGIS.Desktop.Internal.Mapping.MapViewInternal activeMapView = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
			Map thismap = NAFacilityUtil.GetMap(activeMapView);
			if (NetElementInfo == null || !NetElementInfo.IsValid() || geoMap == null)
				return;

			// An empty utility network path falls back to the trace network layer path, so either
			// network type can supply the class name lookup.
			string ut_layerPath = NetworkAnalysisFacilityModule.Singleton.GetUtilityNetworkLayerPath(thismap);
			if (string.IsNullOrEmpty(ut_layerPath))
				ut_layerPath = NetworkAnalysisFacilityModule.Singleton.GetTraceNetworkLayerPath(thismap);
			try
			{
				string className = await NetworkAnalysisFacilityModule.Singleton.GetClassNameByClassIDAsync(activeMapView, ut_layerPath, NetElementInfo.ClassID);
				// The class name from the previous await, together with the element's GUID and
				// subtype code, identifies the layer; a null tuple, or an Item1 that is not an
				// IInternalMapMember, leaves selectedLayer null.
				Tuple<MapMember, string> mmAndVersion = await NetworkAnalysisFacilityModule.Singleton.ResolveLayerAsync(className, NetElementInfo.GUID, NetElementInfo.SubtypeCode);
				ArcGIS.Desktop.Internal.Mapping.IInternalMapMember selectedLayer = mmAndVersion?.Item1 as ArcGIS.Desktop.Internal.Mapping.IInternalMapMember;
				if (selectedLayer != null)
				{
					// Only the one resolved layer ID is passed, and the element's OID is combined
					// using the user's current selection combination method.
					await NetworkAnalysisFacilityModule.Singleton.SetSelectionAsync(geoMap,
																					NetElementInfo.OID, new[] { selectedLayer.ID },
																					NetworkAnalysisFacilityModule.MappingInternal.SelectionSettings.CombinationMethod,
																					false, Progressor.None);
				}
				else
				{
					// Reached when no map member matches the element, so the user gets a warning
					// instead of an empty selection.
					var errMsgDialog = new ArcGIS.Desktop.Internal.Framework.Controls.ErrorMessageDialog(Properties.Resources.Warning,
												Properties.Resources.Warning_NoMatchingLayer, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning);
					errMsgDialog.ShowDialog();
				}
			}
			catch (COMException e)
			{
				// Only COM failures are caught here; their message is shown to the user.
				var comErrDialog = new ArcGIS.Desktop.Internal.Framework.Controls.ErrorMessageDialog(Properties.Resources.Warning,
											e.Message, ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning);
				comErrDialog.ShowDialog();
			}
		}
	}

	// Modify Associations Select Tool Class(es)
	#region ModifyAssociationsSelectTools

	/// <summary>
	/// Select tool for containers.
	/// </summary>
	internal class SelectContainersTool : ModifyAssociationsSelectTool
	{
		public SelectContainersTool()
		{
			// Containers and content tools share the containment type; they differ only in tool ID
			// and cursor file.
			_toolID = "esri_networkanalysis_utility_associations_SelectContainersTool";
			_type = esriUtilityNetworkAssociationType.esriUNATContainment;
		}
	}

	/// <summary>
	/// Select tool for content.
	/// </summary>
	internal class SelectContentTool : ModifyAssociationsSelectTool
	{
		public SelectContentTool()
		{
			_cursorFile = "/ArcGIS.Desktop.NetworkAnalysis.Facility;component/Cursors/InsertVertex.cur";
			_toolID = "esri_networkanalysis_utility_associations_SelectContentTool";
			_type = esriUtilityNetworkAssociationType.esriUNATContainment;
		}
	}

	/// <summary>
	/// Select tool for parents.
	/// </summary>
	internal class SelectParentTool : ModifyAssociationsSelectTool
	{
		public SelectParentTool()
		{
			// No association type is assigned, so this tool keeps whatever value the base class
			// leaves in _type.
			_toolID = "esri_networkanalysis_utility_associations_SelectParentTool";
		}
	}

	/// <summary>
	/// Select tool for Junction:Junction connections.
	/// </summary>
	internal class SelectJunctionJunctionConnectionsTool : ModifyAssociationsSelectTool
	{
		public SelectJunctionJunctionConnectionsTool()
		{
			_cursorFile = "/ArcGIS.Desktop.NetworkAnalysis.Facility;component/Cursors/InsertVertex.cur";
            _toolID = "esri_networkanalysis_utility_associations_SelectJunctionJunctionConnectionsTool";
			_type = esriUtilityNetworkAssociationType.esriUNATJunctionJunctionConnectivity;
		}
	}

	/// <summary>
	/// Select tool for Junction:Edge connections.
	/// </summary>
	internal class SelectJunctionEdgeConnectionsTool : ModifyAssociationsSelectTool
	{
		public SelectJunctionEdgeConnectionsTool()
		{
			_cursorFile = "/ArcGIS.Desktop.NetworkAnalysis.Facility;component/Cursors/InsertVertex.cur";
            _toolID = "esri_networkanalysis_utility_associations_SelectJunctionEdgeConnectionsTool";
			_type = esriUtilityNetworkAssociationType.esriUNATJunctionEdgeToConnectivity;
		}

		/// <summary>
		/// Lets GetChildSelection replace the association type at run time; the value persists in
		/// _type across later calls.
		/// </summary>
		public esriUtilityNetworkAssociationType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		/// <summary>
		/// Gets the child features from the opposite layer based on the provided Selection.
		/// </summary>
		/// <returns>A list of valid map layers that can be connected.</returns>
		protected override Task<List<Tuple<MapMember, List<AssociatedMapFeature>>>> GetChildSelection(bool parentIsFrom)
		{
			// With no selected parent feature the type is left unchanged.
			if (_associationsPane.SelectedParentFeature != null)
			{
				// For an edge parent, or any parent that is not a junction, the type is chosen
				// from the parent's existing junction-edge associations: one or more gives midspan
				// connectivity, none gives from connectivity. A junction parent keeps the current
				// type, which may be a value set by an earlier call rather than the constructor's
				// to-connectivity.
				if (_associationsPane.SelectedParentFeature.IsEdgeObject || !_associationsPane.SelectedParentFeature.IsJunction)
				{
					Type = _associationsPane.SelectedParentFeature.JunctionEdgeAssociations.Any()
						? esriUtilityNetworkAssociationType.esriUNATJunctionEdgeMidspanConnectivity
						: esriUtilityNetworkAssociationType.esriUNATJunctionEdgeFromConnectivity;
				}
			}
			// The type is updated before this call, so the base selection runs with the adjusted
			// value already stored.
			return base.GetChildSelection(parentIsFrom);
		}
	}

	/// <summary>
	/// Select tool for structures.
	/// </summary>
	internal class SelectStructuresTool : ModifyAssociationsSelectTool
	{
		public SelectStructuresTool()
		{
            _toolID = "esri_networkanalysis_utility_associations_SelectStructuresTool";
			// Structures and attachments tools share the attachment type and differ only in tool
			// ID and cursor file.
			_type = esriUtilityNetworkAssociationType.esriUNATAttachment;
		}
	}

	/// <summary>
	/// Select tool for attachments.
	/// </summary>
	internal class SelectAttachmentsTool : ModifyAssociationsSelectTool
	{
		public SelectAttachmentsTool()
		{
			_cursorFile = "/ArcGIS.Desktop.NetworkAnalysis.Facility;component/Cursors/InsertVertex.cur";
            _toolID = "esri_networkanalysis_utility_associations_SelectAttachmentsTool";
			_type = esriUtilityNetworkAssociationType.esriUNATAttachment;
		}
	}
	#endregion ModifyAssociationsSelectTools

	#endregion TraceNetworkTools
}
