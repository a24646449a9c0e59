using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
	internal class ModifyPane : DockPane
	{
		#region Members

		protected string _editingMapURI = string.Empty;
		protected string _activeMapURI = string.Empty;

		protected MapType _mapType;

		protected int[] _layerIDs = new int[] { };
		protected Dictionary<int, List<long>> _featureIDs = new Dictionary<int, List<long>>();

		#endregion

		#region Overrides

		~ModifyPane()
		{
		}

		protected override void OnActivate(bool isActive)
		{
			base.OnActivate(isActive);

			// Records the map now active each time the pane is activated, and also fills the URI
			// while it is empty.
			if (isActive || string.IsNullOrEmpty(_activeMapURI))
			{
				if (NetworkAnalysisFacilityModule.MappingInternal != null)
				{
					MapViewInternal a;
					a = NetworkAnalysisFacilityModule.MappingInternal.ActiveMapView;
					// With no open map view or map, nothing is recorded and a later activation
					// tries again.
					if (a != null && a.Map != null)
					{
						_mapType = a.Map.MapType;
						_activeMapURI = a.Map.URI;
					}
				}
			}
		}

		#endregion

		#region Properties

		public virtual bool CanApply { get; set; }

		/// <summary>
		/// URI matching ignores case.
		/// </summary>
		public bool EditingContextOK
		{
			get
			{
				// ContextOK if we have no editingMapURI (we are not actively editing) OR the editingMapURI matches the activeMapURI.
				// i.e. The edit context is fine if we are not editing or we are in the same map where the editing began.
				return string.IsNullOrEmpty(_editingMapURI) || string.Compare(_editingMapURI, _activeMapURI, true) == 0;
			}
		}

		/// <summary>
		/// The base ignores justParentLayer and returns the stored array itself, so changes made by
		/// callers reach the pane.
		/// </summary>
		internal virtual int[] GetLayerIDs(bool justParentLayer)
		{
			return _layerIDs;
		}

		internal virtual Dictionary<int, List<long>> GetFeatureIDs(bool justParentLayer)
		{
			return _featureIDs;
		}

		#endregion

		#region Methods

		internal virtual void ResetPane()
		{
		}

		#endregion
	}
}
