/*
 * Collects the point and polygon feature layers of the active map for the repair dialog and tracks
 * which one the user picks. Initialize must run before Layers holds anything. Choosing a layer
 * sets SelectedLayerUri and enables OK, and the view writes DialogResult when it closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Indoors
{
	internal class RepairDisconnectedCategoryViewModel : ViewModelBase
	{
		private ObservableCollection<FeatureLayer> _layers = new ObservableCollection<FeatureLayer>();
		private FeatureLayer _selectedLayer = null;
		private bool _isOKEnabled = false;
		private bool? _dialogResult = null;
		public string SelectedLayerUri { get; set; } = string.Empty;
		public bool IsInitialized { get; set; } = false;
		public async Task<bool> Initialize()
		{
			// Reset first, so a call that finds no active map returns false and leaves Layers as
			// it was.
			IsInitialized = false;
			// Get a list of the point and polygon feature layers from the map
			// Always use ActiveMap because this command is only available in the application context of a Map
			ArcGIS.Desktop.Mapping.Map map = MapUtilities.ActiveMap;
			if (map != null)
			{
				List<FeatureLayer> layers = new List<FeatureLayer>();
				// Layer properties are read inside QueuedTask.Run, on the ArcGIS Pro worker
				// thread, and the results are gathered in a local list.
				await QueuedTask.Run(() =>
				{
					// The flattened list includes layers nested inside group layers.
					var fLayers = map.GetLayersAsFlattenedList().OfType<FeatureLayer>();
					if (fLayers != null && !fLayers.IsEmpty())
					{
						foreach (FeatureLayer fl in fLayers)
						{
							// Only layers whose ShapeType is mitaDorPoint or mitaDorPolygon are
							// kept.
							if (fl.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPoint
							|| fl.ShapeType == ArcGIS.Core.CIM.mitaDorType.mitaDorPolygon)
							{
								layers.Add(fl);
							}
						}
					}
				});
				// Layers is replaced only after the await, back on the calling context, rather
				// than filled from the worker.
				Layers = layers.ToObservableCollection();
				NotifyPropertyChanged(() => Layers);
				IsInitialized = true;
			}
			return IsInitialized;
		}
		public ObservableCollection<FeatureLayer> Layers
		{
			get { return _layers; }
			set { SetProperty(ref _layers, value, () => Layers); }
		}
		public FeatureLayer SelectedLayer
		{
			get { return _selectedLayer; }
			set
			{
				SetProperty(ref _selectedLayer, value, () => SelectedLayer);
				// Clearing the selection gives an empty URI, which turns IsOKEnabled off.
				SelectedLayerUri = _selectedLayer?.URI ?? string.Empty;
				IsOKEnabled = !string.IsNullOrEmpty(SelectedLayerUri);
			}
		}
		public bool IsOKEnabled
		{ get { return _isOKEnabled; } set { SetProperty(ref _isOKEnabled, value, () => IsOKEnabled); } }
		/// <summary>
		/// Stays null until the view sets true for OK or a double-click, or false for Cancel.
		/// </summary>
		public bool? DialogResult
		{ get { return _dialogResult; } set { SetProperty(ref _dialogResult, value, () => DialogResult); } }
	}
}
