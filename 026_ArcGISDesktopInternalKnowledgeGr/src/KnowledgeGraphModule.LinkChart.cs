/*
 * Defines the module's internal enumerations and the state of a link chart: its identity strings,
 * root nodes, layout, nonspatial display settings, centrality state and per-viewer overlay IDs.
 * ToLinkChartStruct flattens that state into a LinkChartRef, writing the layout as XML and the
 * centrality and nonspatial settings as CIM payloads, and FromLinkChartStruct rebuilds a LinkChart
 * from one. The layout and nonspatial display are created on first read, so serialization never
 * meets them as null. Replacing or editing the nonspatial display publishes a
 * LinkChartValueUpdatedEvent, and NotifyTopologyUpdate marks centrality stale before raising
 * TopologyUpdateEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using Module = ArcGIS.Desktop.Framework.Contracts.Module;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using KnowledgeLinkChartLayoutAlgorithm = ArcGIS.Core.CIM.KnowledgeLinkChartLayoutAlgorithm;
using CIMKnowledgeLinkChartLayout = ArcGIS.Core.CIM.CIMKnowledgeLinkChartLayout;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Sharing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Sharing;
using yWorks.GraphML;
using yWorks.Graph;
using yWorks.Algorithms;
using Linq = System.Linq.Enumerable;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public sealed partial class KnowledgeGraphModule : Module, IInternalKnowledgeGraphModule, IKnowledgeGraphSync, IKnowledgeLinkChartServiceSync
	{
		internal enum IDFieldNamesIndexer
		{
			ID,
			ObjectID,
			OriginEntityID,
			DestinationEntityID
		}

		private enum ExpansionKind
		{
			Expand,
			Connect,
			SelectBetween,
			FindBetween
		}

		private enum ExpansionResult
		{
			Success,
			WarningNoOp
		}

		internal enum KG_ViewType
		{
			FieldsView,
			DomainsView
		}

		/// <summary>
		/// Each value is a distinct bit (1, 2, 4, 8), so filters can be combined with bitwise OR;
		/// for example, KeepNodes | KeepLinks is 3.
		/// </summary>
		public enum LinkChartSelectionFilter
		{
			KeepNodes = 1,
			KeepLinks = 2,
			KeepAggrNodes = 4,
			KeepAggrLinks = 8
		}

		internal enum RefreshResult
		{
			UserCanceledSaveDiscardEdits,
			UnexpectedError,
			Success,
			// The schema was read again: the same value as Success, which the sync's retry
			// (KnowledgeGraphModule.DataModelSync) compares with; the refresh command tests it as a flag.
			RefreshSucceded = Success,
			// A flag beside the result: the pending edits were saved or discarded first.
			SaveOrDiscardSucceeded = 4
		}

		internal enum Source
		{
			LinkChart,
			Map,
			InvestigationView
		}

		private enum SymbolActionOnLinkChart
		{
			IncreaseSymbolSize,
			DecreaseSymbolSize,
			IncreaseTextSize,
			DecreaseTextSize
		}

	}

	public sealed partial class LinkChart
	{
		/// <summary>
		/// Maps a viewer ID to the overlay ID that this chart has registered in that viewer; a
		/// viewer has at most one entry.
		/// </summary>
		private readonly Dictionary<int, int> _overlayIDs = new Dictionary<int, int>();

		/// <summary>
		/// Starts as an empty array rather than null, so callers can enumerate it before any root
		/// nodes are set.
		/// </summary>
		public long[] RootNodeOIDs = new List<long>().ToArray();

		public bool DisplayRootNodes { get; set; } = true;

		public bool UpdateNeeded { get; set; } = true;

		internal event EventHandler TopologyUpdateEvent;

		private CIMKnowledgeLinkChartLayout _activeLayout;

		private CIMKnowledgeNonspatialDataDisplay _nonspatialDataDisplay;

		public int ProjectID { get; set; }

		public string MapPath { get; set; }

		public string ServiceURI { get; set; }

		public string Name { get; set; }

		public string URI { get; set; }

		/// <summary>
		/// The getter fills in a missing layout and missing chronological and organic settings
		/// before returning, so readers such as ToLinkChartStruct always get both settings objects;
		/// a null assigned through the setter is replaced on the next read.
		/// </summary>
		public CIMKnowledgeLinkChartLayout ActiveLayout
		{
			get
			{
				if (_activeLayout == null)
					_activeLayout = new CIMKnowledgeLinkChartLayout();

				if (_activeLayout.ChronologicalLayoutSettings == null)
					_activeLayout.ChronologicalLayoutSettings = new CIMKnowledgeLinkChartChronologicalLayoutSettings();

				if (_activeLayout.OrganicLayoutSettings == null)
					_activeLayout.OrganicLayoutSettings = new CIMKnowledgeLinkChartOrganicLayoutSettings();

				return _activeLayout;

			}
			set
			{
				_activeLayout = value;
			}
		}

		public CIMKnowledgeNonspatialDataDisplay NonspatialDataDisplay
		{
			get
			{
				if (_nonspatialDataDisplay == null)
				{
					_nonspatialDataDisplay = new CIMKnowledgeNonspatialDataDisplay();
					// A display created here is subscribed at once, so later property edits on it
					// are published like edits on an assigned one.
					_nonspatialDataDisplay.PropertyChanged += NonspatialDataDisplay_PropertyChanged;
				}
				return _nonspatialDataDisplay;
			}
			set
			{
				// The old display is unsubscribed first, so its later changes no longer publish
				// events for this chart.
				if (_nonspatialDataDisplay != null)
				{
					_nonspatialDataDisplay.PropertyChanged -= NonspatialDataDisplay_PropertyChanged;
				}
				_nonspatialDataDisplay = value;
				if (_nonspatialDataDisplay != null)
				{
					_nonspatialDataDisplay.PropertyChanged += NonspatialDataDisplay_PropertyChanged;
				}
				// replace entire object was changed, so event with no property
				LinkChartValueUpdatedEvent.Publish(new LinkChartValueUpdatedEventArgs(this, LinkChartValueUpdated.NonspatialDataDisplay));
			}
		}

		/// <summary>
		/// Publishes a link chart value update whenever the nonspatial data display changes.
		/// </summary>
		private void NonspatialDataDisplay_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// publish the event that the nonspatial disaplay changes that downstream graph possibly the charttables adapter recieved.
			LinkChartValueUpdatedEvent.Publish(new LinkChartValueUpdatedEventArgs(this, LinkChartValueUpdated.NonspatialDataDisplay));
		}

		public string LayoutParameters { get; set; }

		public bool DynamicSelection { get; set; }

		public string RootNodesOverlayGraphic { get; set; }

		public bool CollapseRelationships { get; set; }

		public bool CentralityIsUpToDate { get; set; }

		public bool CommunityIsUpToDate { get; set; }

		internal CIMKnowledgeGraphLinkChartCentralityConfiguration CentralityOptions { get; set; }

		/// <summary>
		/// All four identity strings must contain non-whitespace text; ProjectID and the other
		/// settings are not checked.
		/// </summary>
		public bool IsValid()
		{
			return !string.IsNullOrWhiteSpace(Name) &&
				!string.IsNullOrWhiteSpace(ServiceURI) &&
				!string.IsNullOrWhiteSpace(URI) &&
				!string.IsNullOrWhiteSpace(MapPath);
		}

		/// <summary>
		/// A null selection becomes an empty array; otherwise the caller's array itself is stored,
		/// so later changes to it show through RootNodeOIDs.
		/// </summary>
		public void SetRootNodes(long[] linkChartSelection)
		{
			if (linkChartSelection == null)
			{
				RootNodeOIDs = Array.Empty<long>();
				return;
			}
			RootNodeOIDs = linkChartSelection;
		}

		/// <summary>
		/// Overlays are managed by the LinkChart
		/// </summary>
		public int GetOverlayID(int viewerID)
		{
			// Returns -1 when no overlay has been recorded for the viewer, and also if the lookup
			// throws.
			int retVal;

			try
			{
				if (!_overlayIDs.TryGetValue(viewerID, out retVal))
					retVal = -1;
			}
			catch (Exception)
			{
				retVal = -1;
			}

			return retVal;
		}

		/// <summary>
		/// Overlays are managed by the LinkChart
		/// </summary>
		public void SetOverlayID(int viewerID, int overlayID)
		{
			try
			{
				// Setting a viewer that already has an entry overwrites its overlay ID instead of
				// adding a second one; any exception is swallowed, leaving the map as it was.
				if (_overlayIDs.ContainsKey(viewerID))
					_overlayIDs[viewerID] = overlayID;
				else
					_overlayIDs.Add(viewerID, overlayID);
			}
			catch (Exception)
			{
			}
		}

		public LinkChartRef ToLinkChartStruct()
		{
			// Reading through ActiveLayout rather than the field guarantees a non-null layout with
			// both settings objects in the XML.
			var layoutXmlStr = XmlUtil.ToXml<CIMKnowledgeLinkChartLayout>(ActiveLayout);

			return new LinkChartRef
			{
				projectID = ProjectID,
				mapPath = MapPath,
				kgServiceURI = ServiceURI,
				linkChartName = Name,
				kgURI = URI,
				activeLayout = layoutXmlStr,
				layoutParameters = LayoutParameters,
				rootOIDs = RootNodeOIDs.ToArray(),
				collapseRelationships = CollapseRelationships,
				centralitytIsUpToDate = CentralityIsUpToDate,
				payload_CentralityConfiguration = KnowledgeGraphModule.InternalCoreModule.CIMPayloadUtil.Serialize(CentralityOptions, DesktopService.CIMPayloadFormat.XMLGZIP),
				payload_NonspatialDataDisplay = KnowledgeGraphModule.InternalCoreModule.CIMPayloadUtil.Serialize(NonspatialDataDisplay, DesktopService.CIMPayloadFormat.XML)
			};
		}

		/// <summary>
		/// The NonspatialDataDisplay assignment in the initializer goes through its setter, so
		/// building a chart here publishes a LinkChartValueUpdatedEvent; if the payload gives a
		/// null display, the getter later creates a new one. Null root OIDs become an empty array,
		/// and a null layout is rebuilt by the ActiveLayout getter.
		/// </summary>
		public static LinkChart FromLinkChartStruct(LinkChartRef l)
		{
			CIMKnowledgeLinkChartLayout activeLayout = XmlUtil.FromXml<CIMKnowledgeLinkChartLayout>(l.activeLayout);

			return new LinkChart
			{
				ProjectID = l.projectID,
				MapPath = l.mapPath,
				ServiceURI = l.kgServiceURI,
				Name = l.linkChartName,
				URI = l.kgURI,
				ActiveLayout = activeLayout,
				LayoutParameters = l.layoutParameters,
				RootNodeOIDs = l.rootOIDs ?? Array.Empty<long>(),
				CollapseRelationships = l.collapseRelationships,
				CentralityIsUpToDate = l.centralitytIsUpToDate,
				CentralityOptions = KnowledgeGraphModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMKnowledgeGraphLinkChartCentralityConfiguration>(l.payload_CentralityConfiguration),
				NonspatialDataDisplay = KnowledgeGraphModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMKnowledgeNonspatialDataDisplay>(l.payload_NonspatialDataDisplay)
			};
		}

		public void NotifyTopologyUpdate()
		{
			// Centrality is marked stale before the event is raised, so handlers already see
			// CentralityIsUpToDate as false.
			this.CentralityIsUpToDate = false;
			TopologyUpdateEvent?.Invoke(this, EventArgs.Empty);
		}
	}
}
