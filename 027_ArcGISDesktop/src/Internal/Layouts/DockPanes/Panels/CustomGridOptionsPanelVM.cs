/*
 * Backs the options panel for custom grids on a map frame: clip shape use and the layer the grids
 * follow. The parent panel calls SetProperties with the selected grids. It runs the base under the
 * _initializing flag and caches the map frame and the custom grids. It then derives values that
 * are shown only when all grids agree and are null otherwise. Setters skip writes while
 * _initializing is set. A new LayerURI is committed through the parent and copied into the cached
 * grids. The layer's display field is then passed to the parent CustomGridPanelVM.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	internal class CustomGridOptionsPanelVM : GridOptionsPanelVMBase
	{
		private ContextMenu _gridContextMenu = null;
		private bool? _useClipShape = false;
		private bool _isUseClipShapeEnabled = false;
		private CIMCustomGrid[] _currentGrids = null;
		private string _layerURI = "";

		private MapFrame _mapFrame = null;
		/// <summary>
		/// Held for the length of a using block; while held, setters don't write back or commit.
		/// </summary>
		private BusyFlag _initializing = new BusyFlag();

		public CustomGridOptionsPanelVM(GridPanelVMBase parent)
			: base(parent)
		{
			CreateContextMenu();
		}

		internal async void CreateContextMenu()
		{
			// The null check keeps the context menu from being built more than once.
			if (_gridContextMenu != null)
				return;

			_gridContextMenu = await ElementUtil.CreateStandardContextMenu(true, false);
		}

		public bool? UseClipShape
		{
			get { return _useClipShape; }
			set
			{
				if (SetProperty(ref _useClipShape, value, () => UseClipShape))
				{
					// Null means the grids disagree; it is shown but never written.
					if (!_initializing && value != null)
						UpdateUseClipShape((bool)value);
				}
			}
		}

		public bool IsUseClipShapeEnabled
		{
			get
			{
				return _isUseClipShapeEnabled;
			}
			set
			{
				SetProperty(ref _isUseClipShapeEnabled, value, () => IsUseClipShapeEnabled);
			}
		}

		public string LayerURI
		{
			get { return _layerURI; }
			set
			{
				// The field and its notification change only inside SetLayerURIAsync, after the
				// commit.
				SetLayerURIAsync(value);
			}
		}

		internal async void SetLayerURIAsync(string value)
		{
			if (_initializing)
				return;

			// An empty string becomes null, so clearing the selection compares equal to an unset
			// URI.
			if (value == "")
				value = null;

			// don't do anything if there are no changes
			if (value == _layerURI)
				return;

			// The flag stays held while the parent updates the field name, so notifications raised
			// meanwhile can't re-enter this setter.
			using (_initializing.Set())
			{
				_layerURI = value;
				await _parent.CommitAsync<string>("LayerURI", _layerURI);

				// set LayerURI property in all current grids
				if (_currentGrids != null)
					foreach (CIMCustomGrid grid in _currentGrids)
						grid.LayerURI = _layerURI;

				// update the FieldName to match current FeatureLayer DisplayField
				if (_mapFrame?.Map != null)
				{
					// Only feature layers lead to a field name update; the display field is read
					// from the layer's definition on the QueuedTask.
					Layer layer = _mapFrame.Map.FindLayer(_layerURI, true);
					if (layer is FeatureLayer flayer)
						await QueuedTask.Run(async () =>
						{
							var def = (flayer.GetDefinition() as CIMFeatureLayer);
							string displayField = def.FeatureTable.DisplayField;
							// call Customgrid's update field name with the new display field of the new mapmember
							await (_parent as CustomGridPanelVM).UpdateFieldNameAsync(displayField);

						});
				}

				NotifyPropertyChanged(() => LayerURI);
			}
		}

		public string MapFrameURI
		{
			get
			{
				if (_mapFrame == null || _mapFrame.Map == null)
					return string.Empty;

				return _mapFrame.Map.URI;
			}
		}

		public Func<MapMember, bool> MapMemberFilter
		{
			get { return new Func<MapMember, bool>(MapMemberFilterFunc); }
		}

		/// <summary>
		/// Accepts polygon or polyline feature layers, and composite layers whose flattened list
		/// holds at least one such layer.
		/// </summary>
		public bool MapMemberFilterFunc(MapMember layer)
		{
			// if it's a composite layer (Group or Layer file), we need to loop thru all flattened layers looking for polygon or polyline feature layers.
			if (layer is CompositeLayer composite)
			{
				var flattenedList = composite.GetLayersAsFlattenedList();
				if (flattenedList == null)
					return false;

				return flattenedList.Any(l => (l is FeatureLayer) && ((FeatureLayer)l).ShapeType == mitaDorType.mitaDorPolygon
					|| ((l is FeatureLayer) && ((FeatureLayer)l).ShapeType == mitaDorType.mitaDorPolyline));

			}
			else if (layer is FeatureLayer fl)
				return fl.ShapeType == mitaDorType.mitaDorPolygon || fl.ShapeType == mitaDorType.mitaDorPolyline;
			else
				return false;
		}

		public override async Task SetProperties(CIMMapGrid[] grids)
		{
			using (_initializing.Set())
			{
				await base.SetProperties(grids);
			}

			// A mixed selection or more than one grid clears GridName.
			if (grids.Any(g => !(g is CIMCustomGrid)) ||
				grids.Count() > 1)
			{
				GridName = "";
				NotifyPropertyChanged(() => SingleSelection);
			}

			// cache these for the setters, just to avoid looping thru each time
			_mapFrame = _parent.CurrentLayout?.SelectedElements?.FirstOrDefault() as MapFrame;
			_currentGrids = grids.OfType<CIMCustomGrid>().ToArray();
			if (_currentGrids != null)
			{
				// Distinct values decide the state: [true, true] gives true, and [true, false]
				// gives null.
				IEnumerable<bool?> clipList = _currentGrids.Select(g => g?.UseMapClipShape).Distinct();

				_useClipShape = (clipList != null && clipList.Count() == 1) ?
					clipList.FirstOrDefault() : null;

				NotifyPropertyChanged(() => UseClipShape);
			}

			Map map = _mapFrame?.Map;
			CIMMap cimMap = (map != null) ? await QueuedTask.Run(() => map.GetDefinition(), TaskCreationOptions.None) : null;

			// Needs a map; a map without a readable definition counts as enabled, otherwise
			// ClippingMode must not be None.
			if (_mapFrame?.Map == null)
				_isUseClipShapeEnabled = false;
			else
				_isUseClipShapeEnabled = cimMap == null ? true : cimMap.ClippingMode != ClippingMode.None;

			// get LayerURI
			IEnumerable<string> uriList = _currentGrids?.Select(g => g?.LayerURI).Distinct();
			// The same rule as the clip shape: one shared URI is kept, and differing URIs give
			// null.
			_layerURI = uriList != null && uriList.Count() == 1 ?
				uriList.FirstOrDefault() : null;

			// Case when the layerURI is not found anymore in the mapFrame.
			if (map == null)
				_layerURI = null;
			else
			{
				var mapLayerList = map.GetLayersAsFlattenedList();
				bool found = false;
				if (mapLayerList != null)
					found = mapLayerList.Any(l => l.URI == _layerURI);

				if (!found)
					_layerURI = null;
			}

			// notify for the rest
			NotifyPropertyChanged(() => LayerURI);
			NotifyPropertyChanged(() => MapFrameURI);
			NotifyPropertyChanged(() => UseClipShape);
			NotifyPropertyChanged(() => IsUseClipShapeEnabled);
			NotifyPropertyChanged(() => SingleSelection);
		}
	}
}
