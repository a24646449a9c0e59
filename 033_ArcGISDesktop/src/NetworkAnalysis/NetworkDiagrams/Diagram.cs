/*
 * Holds the state of one network diagram as an object that raises change notices: its name,
 * diagram and network identifiers, template name, access type, consistency state, network type,
 * and flags for stored, historical, dynamic, all-layers mode, can-store and can-extend. Setters go
 * through SetProperty from PropertyChangedBase, so bound views hear about each change. Stored and
 * dynamic are linked: making a diagram stored clears Dynamic and CanStore, and Dynamic cannot be
 * turned on while stored. The three map methods look up the layer paths registered for this
 * diagram's identifier and resolve each one to a layer. They act only on layers that pass the
 * diagram-layer check, either zooming every map view to them or pushing ConsistencyState to them.
 */
using System;
using System.ComponentModel.Design;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.NetworkDiagrams;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources;
using ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.Properties;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.ServiceContracts;
using SynchronizationContext = System.Threading.SynchronizationContext;

namespace ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams
{
	internal sealed class Diagram : PropertyChangedBase, IDisposable
	{
		#region Fields

		private bool _isDisposed;
		private string _networkIdentifier;
		private string _diagramIdentifier;
		private string _diagramTemplateName;

		private NetworkDiagramAccessType _access;
		private DiagramLayerConsistencyState _consistencyState;
		private esriDiagramNetworkType _networkType;

		private bool _isStored;
		private bool _isHistorical;
		private bool _dynamic;
		private bool _allLayersMode;
		private bool _canStore;
		private bool _canExtend;

		private string _name = string.Empty;

		#endregion

		#region Constructors

		/// <summary>
		/// Starts every field at a neutral value: empty strings, Unknown consistency,
		/// ProtectedAccess, unknown network type and all flags false; the full constructor runs
		/// this first and then overwrites each field.
		/// </summary>
		internal Diagram()
		{
			_isDisposed = false;
			_networkIdentifier = null;
			_name = string.Empty;
			_diagramIdentifier = string.Empty;
			_networkIdentifier = string.Empty;
			_diagramTemplateName = string.Empty;
			_consistencyState = DiagramLayerConsistencyState.Unknown;
			_isStored = false;
			_isHistorical = false;
			_access = NetworkDiagramAccessType.ProtectedAccess;
			_dynamic = false;
			_allLayersMode = false;
			_canStore = false;
			_canExtend = false;
			_networkType = esriDiagramNetworkType.esriDiagramUnknownNetwork;
		}

		internal Diagram(
			string name, 
			string diagramIdentifier,
			string networkIdentifier,
			string diagramTemplateName,
			NetworkDiagramAccessType access,
			DiagramLayerConsistencyState consistencyState,
			bool isStored,
			bool isHistorical,
			bool dynamic,
			bool canStore,
			bool canExtend,
			bool allLayers,
			esriDiagramNetworkType networkType)
			: this()
		{
			_name = name;
			_diagramIdentifier = diagramIdentifier;
			_networkIdentifier = networkIdentifier;
			_diagramTemplateName = diagramTemplateName;
			_consistencyState = consistencyState;
			_isStored = isStored;
			_isHistorical = isHistorical;
			_allLayersMode = allLayers;
			_canStore = canStore;
			_canExtend = canExtend;
			_access = access;
			_networkType = networkType;
			// Keeps the stored-means-not-dynamic rule from the start, e.g. isStored true with
			// dynamic true gives _dynamic false; fields are assigned directly here, so unlike the
			// IsStored setter a stored diagram keeps whatever canStore was passed.
			_dynamic = _isStored ? false : dynamic;
		}

		#endregion

		/// <summary>
		/// The flag is set once and read only here, so repeat calls do nothing; no resources are
		/// released.
		/// </summary>
		public void Dispose()
		{
			if (!_isDisposed)
			{
				_isDisposed = true;
			}
		}

		#region Properties

		public string Name
		{
			get => _name;
			internal set => SetProperty(ref _name, value, () => Name);
		}

		public string DiagramIdentifier
		{
			get => _diagramIdentifier;
			internal set => SetProperty(ref _diagramIdentifier, value, () => DiagramIdentifier);
		}

		public string NetworkIdentifier
		{
			get => _networkIdentifier;
			internal set => SetProperty(ref _networkIdentifier, value, () => NetworkIdentifier);
		}

		public DiagramLayerConsistencyState ConsistencyState
		{
			get => _consistencyState;
			set => SetProperty(ref _consistencyState, value, () => ConsistencyState);
		}

		public bool IsStored
		{
			get => _isStored;
			set
			{
				SetProperty(ref _isStored, value, () => IsStored);
				// The new value is stored first and the dependent flags are cleared afterwards
				// through their setters, so each raises its own notice; setting false leaves
				// Dynamic and CanStore as they were.
				if (_isStored)
				{
					Dynamic = false;
					CanStore = false;
				}
			}
		}

		/// <summary>
		/// Read-only and fixed by the constructor.
		/// </summary>
		public bool IsHistorical => _isHistorical;

		public bool CanStore
		{
			get => _canStore;
			set => SetProperty(ref _canStore, value, () => CanStore);
		}

		public bool CanExtend
		{
			get => _canExtend;
			set => SetProperty(ref _canExtend, value, () => CanExtend);
		}

		public NetworkDiagramAccessType Access
		{
			get => _access;
			set => SetProperty(ref _access, value, () => Access);
		}

		public bool Dynamic
		{
			get => _dynamic;
			set
			{
				// Turning dynamic on for a stored diagram is ignored silently with no notice,
				// while turning it off is always accepted.
				if (value && _isStored)
				{
					return;
				}

				SetProperty(ref _dynamic, value, () => Dynamic);
			}
		}

		public bool AllLayersMode
		{
			get => _allLayersMode;
			set => SetProperty(ref _allLayersMode, value, () => AllLayersMode);
		}

		public esriDiagramNetworkType NetworkType
		{
			get => _networkType;
			set => SetProperty(ref _networkType, value, () => NetworkType);
		}

		public string DiagramTemplateName
		{
			get => _diagramTemplateName;
			internal set => SetProperty(ref _diagramTemplateName, value, () => DiagramTemplateName);
		}

		#endregion

		#region MapMember methods

		public void RefreshMaps()
		{
			// Each registered path is resolved through MappingInternal.GetLayer, and anything
			// failing IsDiagramLayer is skipped.
			var layers = NetworkDiagramsModule.GetDiagramLayerPath(_diagramIdentifier);
			foreach (var layerPath in layers)
			{
				var layer = NetworkDiagramsModule.MappingInternal.GetLayer(layerPath);
				if (NetworkDiagramsUtil.IsDiagramLayer(layer))
				{
					var map = layer.Map;
					var mapViews = NetworkDiagramsModule.MappingInternal.GetMapViews(map);
					foreach (var mapView in mapViews)
					{
						// Every map view showing the layer's map is zoomed to that layer.
						mapView.ZoomToLayer(layer);
					}
				}
			}
		}
		public void ZoomToFullExtent()
		{
			var layers = NetworkDiagramsModule.GetDiagramLayerPath(_diagramIdentifier);
			foreach (var layerPath in layers)
			{
				var layer = NetworkDiagramsModule.MappingInternal.GetLayer(layerPath);
				var map = layer?.Map;
				// Unlike RefreshMaps, this skips layers with no map and any map that has at least
				// one selected feature.
				if (NetworkDiagramsUtil.IsDiagramLayer(layer) && map != null && map.SelectionCount == 0)
				{
					var mapViews = NetworkDiagramsModule.MappingInternal.GetMapViews(layer.Map);
					foreach (var mapView in mapViews)
					{
						mapView.ZoomToLayer(layer);
					}
				}
			}
		}

		public void PropagateConsistency()
		{
			var layers = NetworkDiagramsModule.GetDiagramLayerPath(_diagramIdentifier);
			foreach (var layerPath in layers)
			{
				var layer = NetworkDiagramsModule.MappingInternal.GetLayer(layerPath);
				if (NetworkDiagramsUtil.IsDiagramLayer(layer))
				{
					var dl = layer as IInternalDiagramLayer;
					// Copies this diagram's current ConsistencyState onto each diagram layer
					// through the internal layer interface.
					dl.SetConsistencyState(ConsistencyState);
				}
			}
		}

		#endregion
	}
}
