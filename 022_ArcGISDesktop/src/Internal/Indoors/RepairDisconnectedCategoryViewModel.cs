/*
 * Backs the repair dialog, which lists cached layers and lets the user pick one. Initialize fills
 * Layers from the module's layer cache, but only while a map is active. Choosing a layer derives
 * its working URI, and the OK flag follows whether that URI is non-empty. The title and
 * instruction text depend on whether the dialog was opened to repair a layer or a category.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Indoors;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Indoors
{
	internal class RepairDisconnectedCategoryViewModel : ViewModelBase
	{
		public bool IsInitialized { get; set; }

		public bool IsLaunchActionLayerRepair { get; set; }

		/// <summary>
		/// IsInitialized is reset first, so a call made with no active map returns false instead of
		/// reporting an earlier success. In that case Layers keeps its previous contents.
		/// </summary>
		public bool Initialize()
		{
			IsInitialized = false;
			if (MapUtilities.ActiveMap != null)
			{
				var finalLayers = new List<CategoryLayer>();

				var layers = IndoorsModule.LayersCache.GetCachedLayers();

				finalLayers.AddRange(layers);
				Layers = finalLayers.ToObservableCollection();
				NotifyPropertyChanged(() => Layers);

				IsInitialized = true;
			}


			return IsInitialized;
		}

		private ObservableCollection<CategoryLayer> _layers = new ObservableCollection<CategoryLayer>();
		public ObservableCollection<CategoryLayer> Layers
		{
			get => _layers;
			set => SetProperty(ref _layers, value, () => Layers);
		}

		private CategoryLayer _selectedLayer;
		public CategoryLayer SelectedLayer
		{
			get => _selectedLayer;
			// The URI and OK flag are recomputed on every assignment. A null selection clears the
			// URI, and a layer whose working URI is empty also leaves OK disabled.
			set
			{

				SetProperty(ref _selectedLayer, value, () => SelectedLayer);
				if (value != null)
				{
					SelectedLayerUri = _selectedLayer.GetWorkingURI();
				}
				else
				{
					SelectedLayerUri = string.Empty;
				}

				IsOKEnabled = !string.IsNullOrEmpty(SelectedLayerUri);
			}
		}

		/// <summary>
		/// This is a plain auto-property, so changing it raises no change notification.
		/// </summary>
		public string SelectedLayerUri { get; set; } = string.Empty;

		private bool _isOKEnabled = false;
		public bool IsOKEnabled
		{
			get => _isOKEnabled;
			set => SetProperty(ref _isOKEnabled, value, () => IsOKEnabled);
		}

		private bool? _dialogResult;
		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { SetProperty(ref _dialogResult, value, () => DialogResult); }
		}

		/// <summary>
		/// IsLaunchActionLayerRepair raises no notification, so it must be set before the view
		/// reads these texts.
		/// </summary>
		public string RepairDialogTitle
		{
			get
			{
				if (IsLaunchActionLayerRepair)
					return CategoryOperationsRes.RepairDisconnectedLayerTitle;
				else
					return CategoryOperationsRes.RepairDisconnectedCategoryTitle;				
			}			
		}

		public string RepairDialogInstruction
		{
			get
			{
				if (IsLaunchActionLayerRepair)
					return CategoryOperationsRes.RepairDisconnectedLayerInstructions;
				else
					return CategoryOperationsRes.RepairDisconnectedCategoryInstructions;
			}
		}
	}
}
