/*
 * Resolves the color-coded group layer that is selected in the active map view's TOC, then exposes
 * its identity, name and sublayers. It forwards the layer's `PropertyChanged` events through
 * `LayerPropertyChanged`. The layer is looked up lazily on first access and again on TOC updates.
 * `Clear` detaches the handler and forgets the layer.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Desktop.BusinessAnalyst.ColorCodedLayer.Common;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.BusinessAnalyst.ColorCodedLayer.ViewModels
{
	internal partial class SelectedGroupLayerManager : ISelectedGroupLayerManager
	{
		private GroupLayer _selectedLayer;

		public GroupLayer SelectedLayer
		{
			get
			{
				// While no qualifying layer is selected, the field stays null, so every access
				// repeats the lookup.
				if (_selectedLayer == null)
				{
					UpdateSelectedLayer();
				}
				return _selectedLayer;
			}
		}

		/// <summary>
		/// Falls back to 0 and to an empty string when no layer is selected.
		/// </summary>
		public int ProjectID => SelectedLayer?.ProjectID ?? 0;

		public string LayerURI => SelectedLayer?.URI ?? "";

		public string LayerName
		{
			get
			{
				return SelectedLayer?.Name;
			}
			set
			{
				SelectedLayer.SetName(value);
			}
		}

		public ReadOnlyObservableCollection<Layer> SubLayers => SelectedLayer?.Layers;

		public bool IsColorCodedLayerSelected => SelectedLayer != null;

		public string MapURI => MappingModule.ActiveMapViewInternal?.MapURI;

		public bool AllSublayersIsValid
		{
			get
			{
				// A missing or empty sublayer list counts as not valid. Otherwise every sublayer
				// must report `Valid`.
				if (SubLayers != null && SubLayers.Count != 0)
				{
					foreach (Layer subLayer in SubLayers)
					{
						if (!subLayer.Valid)
						{
							return false;
						}
					}
					return true;
				}
				return false;
			}
		}

		public event PropertyChangedEventHandler LayerPropertyChanged;

		public bool UpdateSelectedLayerFromTOC(MapViewEventArgs ea)
		{
			// The event arguments are ignored; the selection is read again from the active map
			// view.
			return UpdateSelectedLayer();
		}

		public void SelectCurrentLayerInTOC()
		{
			ColorCodedLayerApi.SelectLayerInTOC(SelectedLayer);
		}

		public void Clear()
		{
			// The handler is detached before the reference is dropped, so the old layer stops
			// raising `LayerPropertyChanged`.
			if (_selectedLayer != null)
			{
				((PropertyChangedBase)_selectedLayer).PropertyChanged -= OnSelectedLayerPropertyChanged;
			}
			_selectedLayer = null;
		}

		private void OnSelectedLayerPropertyChanged(object o, PropertyChangedEventArgs e)
		{
			this.LayerPropertyChanged?.Invoke(o, e);
		}

		private bool UpdateSelectedLayer()
		{
			IReadOnlyList<Layer> selectedLayers = MapView.Active?.GetSelectedLayers();
			// Takes the first selected layer that `IsColorCodedLayer` accepts.
			Layer layer = ((selectedLayers != null) ? selectedLayers.FirstOrDefault((Layer x) => SymbolizerUtils.IsColorCodedLayer(x)) : null);
			// A group with no sublayers is treated as though nothing were selected.
			if (layer != null && (layer as GroupLayer).Layers.Count == 0)
			{
				layer = null;
			}
			// When nothing qualifies, the previous selection and its subscription are kept, and
			// the method returns false.
			if (layer != null)
			{
				// Unsubscribing first means that reselecting the same layer still leaves exactly
				// one handler attached.
				if (_selectedLayer != null)
				{
					((PropertyChangedBase)_selectedLayer).PropertyChanged -= OnSelectedLayerPropertyChanged;
				}
				_selectedLayer = layer as GroupLayer;
				((PropertyChangedBase)_selectedLayer).PropertyChanged += OnSelectedLayerPropertyChanged;
			}
			return layer != null;
		}
	}
}
