/*
 * Wraps one dataset registered in a replica as a bindable item. The constructor reads the
 * dataset's settings from a native property set by fixed keys, and the display properties turn
 * those settings into localized text. Two lazily built commands act on the item: one opens a
 * filter dialog whose view model is created once and then reused, and the other asks the external
 * dependency model to unregister the dataset, raising NotifyRemoved when that succeeds. IsBusy is
 * set while either command runs and feeds CanViewFilter and CanUnregisterFromReplica. Dataset
 * types move between a native numeric code and the managed enum through a pair of translation
 * methods.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog.Properties;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
	internal class ReplicatedDataItemViewModel : PropertyChangedBase
	{
		#region Members
		private string _dataName;
		/// <summary>
		/// The nullable fields stay null when the property set lacks their key, or, for dataset and
		/// row type, when the stored code has no translation. The display properties then fall back
		/// to Unknown or an empty string.
		/// </summary>
		private esriDatasetType? _datasetType;
		private esriRowsType? _rowType;
		private bool? _isUseGeometry;
		private esriRelExtractDirection? _direction;
		private string _defQuery;
		private bool _isUseDefQuery;
		private bool _isUseSelection;
		private bool _isPrivate;
		private long? _layerId;
		private bool _isBusy;
		/// <summary>
		/// The owning replica. Its ParentItemInfo and Guid identify the replica when unregistering,
		/// and it is handed to the filter dialog.
		/// </summary>
		private ReplicaViewModel _parentReplicaViewModel;
		/// <summary>
		/// The filter dialog view model is cached only after its first initialization completes, so
		/// later openings reuse the same instance.
		/// </summary>
		private ReplicaDatasetsFilterDialogViewModel _replicaDatasetsFilterDialogViewModel;
		/// <summary>
		/// Backing field for the dependency model. It stays null until first read or until an
		/// explicit assignment.
		/// </summary>
		private IReplicatedDataItemExternalDependencyModel _externalDependencyModel;

		/// <summary>
		/// Keys looked up in the native property set given to the constructor. Every one of them is
		/// optional.
		/// </summary>
		private const string DATASETTYPE_KEY = "DATASETTYPE";
		private const string ROWTYPE_KEY = "ROWTYPE";
		private const string ISUSEGEOMETRY_KEY = "ISUSEGEOMETRY";
		private const string DIRECTION_KEY = "DIRECTION";
		private const string DEFQUERY_KEY = "DEFQUERY";
		private const string ISUSEDEFQUERY_KEY = "ISUSEDEFQUERY";
		private const string ISUSESSELECTION_KEY = "ISUSESELECTION";
		private const string ISPRIVATE_KEY = "ISPRIVATE";
		private const string LAYERID_KEY = "LAYERID";
		#endregion

		/// <summary>
		/// Both commands are created on first access to their property and kept for the life of the
		/// item.
		/// </summary>
		private RelayCommand _viewFilterCommand;
		private RelayCommand _unregisterFromReplicaCommand;

		/// <summary>
		/// Starts with an empty handler so it can be invoked without a null check even when nobody
		/// has subscribed. It is raised only after the unregister call reports success.
		/// </summary>
		public event Action<ReplicatedDataItemViewModel> NotifyRemoved = _ => { };

		internal ReplicatedDataItemViewModel(ReplicaViewModel parentReplicaViewModel, string dataName, INativePropertySet dataItemPropertySet)
		{
			// With a null owner or property set, every field keeps its default. DatasetTypeDisplay
			// then reads Unknown and the row type and direction texts are empty.
			if (parentReplicaViewModel is null || dataItemPropertySet is null)
				return;

			this._parentReplicaViewModel = parentReplicaViewModel;
			// A missing key leaves its nullable field null and its bool false. Dataset and row
			// type pass through translation methods that return null for unknown codes. Direction,
			// by contrast, is cast straight from the stored integer, so any number becomes an enum
			// value.
			this._dataName = dataName;

			//get DatasetType
			if (dataItemPropertySet.ContainsKey(DATASETTYPE_KEY))
				this._datasetType = TranslateDatasetTypeNativeToManaged(Convert.ToInt32(dataItemPropertySet.GetValue(DATASETTYPE_KEY)));

			//get RowType
			if (dataItemPropertySet.ContainsKey(ROWTYPE_KEY))
				this._rowType = TranslateRowsTypeNativeToManaged(Convert.ToInt32(dataItemPropertySet.GetValue(ROWTYPE_KEY)));

			//get IsUseGeometry
			if (dataItemPropertySet.ContainsKey(ISUSEGEOMETRY_KEY))
				this._isUseGeometry = Convert.ToBoolean(dataItemPropertySet.GetValue(ISUSEGEOMETRY_KEY));

			//get Direction
			if (dataItemPropertySet.ContainsKey(DIRECTION_KEY))
				this._direction = (esriRelExtractDirection)Convert.ToInt32(dataItemPropertySet.GetValue(DIRECTION_KEY));

			//get DefQuery
			if (dataItemPropertySet.ContainsKey(DEFQUERY_KEY))
				this._defQuery = Convert.ToString(dataItemPropertySet.GetValue(DEFQUERY_KEY));

			//get IsUseDefQuery
			if (dataItemPropertySet.ContainsKey(ISUSEDEFQUERY_KEY))
				this._isUseDefQuery = Convert.ToBoolean(dataItemPropertySet.GetValue(ISUSEDEFQUERY_KEY));

			//get IsUseSelection
			if (dataItemPropertySet.ContainsKey(ISUSESSELECTION_KEY))
				this._isUseSelection = Convert.ToBoolean(dataItemPropertySet.GetValue(ISUSESSELECTION_KEY));

			//get IsPrivate
			if (dataItemPropertySet.ContainsKey(ISPRIVATE_KEY))
				this._isPrivate = Convert.ToBoolean(dataItemPropertySet.GetValue(ISPRIVATE_KEY));

			//get LayerId
			if (dataItemPropertySet.ContainsKey(LAYERID_KEY))
				this._layerId = Convert.ToInt64(dataItemPropertySet.GetValue(LAYERID_KEY));
		}

		#region Properties

		/// <summary>
		/// Created on first read with the default implementation. Assigning another implementation
		/// before a command runs changes where the unregister call is sent.
		/// </summary>
		public IReplicatedDataItemExternalDependencyModel ExternalDependencyModel 
		{
			get
			{
				if (_externalDependencyModel == null)
				{
					_externalDependencyModel = new ReplicatedDataItemExternalDependencyModel();
				}

				return _externalDependencyModel;
			}
			set
			{
				_externalDependencyModel = value;
			}
		}
		/// <summary>
		/// A filter is only worth showing when the item uses a definition query or a selection, and
		/// never while a command is running.
		/// </summary>
		public bool CanViewFilter => (_isUseDefQuery || _isUseSelection) && !_isBusy;

		/// <summary>
		/// Items flagged private cannot be unregistered. Busy items are also blocked, so a second
		/// request cannot overlap a running one.
		/// </summary>
		public bool CanUnregisterFromReplica => !_isPrivate && !_isBusy;


		public string DataName
		{
			get => _dataName;
			set => _dataName = value;
		}

		public esriDatasetType? DatasetType
		{
			get => _datasetType;
			set => _datasetType = value;
		}

		/// <summary>
		/// Any dataset type without a matching case, including null and esriDTAny, reads as
		/// Unknown.
		/// </summary>
		public string DatasetTypeDisplay => ConvertDatasetTypeIntoString(_datasetType);

		public esriRowsType? RowType
		{
			get => _rowType;
			set => _rowType = value;
		}

		/// <summary>
		/// Chooses the text from row type, the two filter flags and whether the dataset is a table.
		/// For example, Filter with a definition query but no selection on an esriDTTable gives
		/// AllRecordsQuery, while the same flags on a feature class give AllFeaturesQuery.
		/// </summary>
		public string RowTypeDisplay
		{
			get
			{
				if (_rowType is not null)
				{
					switch (_rowType)
					{
						case esriRowsType.esriRowsTypeAll:
							return _datasetType == esriDatasetType.esriDTTable
								? LocalResources.DistributedGeodatabase.AllRecords
								: LocalResources.DistributedGeodatabase.AllFeatures;

						case esriRowsType.esriRowsTypeFilter:
							// The checks run from most specific to least. Both flags must be
							// tested first, or the single-flag branches below would capture that
							// case.
							if (_isUseDefQuery && _isUseSelection)
							{
								return _datasetType == esriDatasetType.esriDTTable
									? LocalResources.DistributedGeodatabase.SelectedRecordsQuery
									: LocalResources.DistributedGeodatabase.SelectedFeaturesQuery;
							}

							if (_isUseDefQuery && !_isUseSelection)
							{
								return _datasetType == esriDatasetType.esriDTTable
									? LocalResources.DistributedGeodatabase.AllRecordsQuery
									: LocalResources.DistributedGeodatabase.AllFeaturesQuery;
							}

							if (_isUseSelection)
							{
								return _datasetType == esriDatasetType.esriDTTable
									? LocalResources.DistributedGeodatabase.SelectedRecordsOnly
									: LocalResources.DistributedGeodatabase.SelectedFeaturesOnly;
							}

							// A Filter row type with neither flag set reads the same as
							// esriRowsTypeAll.
							return _datasetType == esriDatasetType.esriDTTable
								? LocalResources.DistributedGeodatabase.AllRecords
								: LocalResources.DistributedGeodatabase.AllFeatures;

						case esriRowsType.esriRowsTypeNone:
							return LocalResources.DistributedGeodatabase.SchemaOnly;
					}
				}

				// Reached for a null row type or for a value outside the three cases.
				return string.Empty;
			}
		}

		public bool? IsUseGeometry
		{
			get => _isUseGeometry;
			set => _isUseGeometry = value;
		}

		public long? LayerId
		{
			get => _layerId;
			set => _layerId = value;
		}

		public esriRelExtractDirection? Direction
		{
			get => _direction;
			set => _direction = value;
		}

		/// <summary>
		/// Only the forward and backward directions have text. A null direction, or any other value
		/// cast in the constructor, yields an empty string.
		/// </summary>
		public string DirectionDisplay
		{
			get
			{
				if (_direction is not null)
				{
					switch (_direction)
					{
						case esriRelExtractDirection.esriRelExtractDirectionForward:
							return LocalResources.DistributedGeodatabase.Forward;
						case esriRelExtractDirection.esriRelExtractDirectionBackward:
							return LocalResources.DistributedGeodatabase.Backward;
					}
				}

				return string.Empty;
			}
		}

		public string DefQuery
		{
			get => _defQuery;
			set => _defQuery = value;
		}

		public bool IsBusy
		{
			get => _isBusy;
			// The only setter that raises change notification, so bindings to IsBusy refresh when
			// a command starts or ends.
			set => SetProperty(ref _isBusy, value, () => IsBusy);
		}

		#endregion Properties

		#region Commands

		public ICommand ViewFilterCommand
		{
			// The can-execute lambda always returns true. Any gating on CanViewFilter therefore
			// has to come from the binding side.
			get { return _viewFilterCommand ?? (_viewFilterCommand = new RelayCommand(ViewFilter, () => true)); }
		}

		private async Task ViewFilter()
		{
			try
			{
				// Set before the dialog is built, so the item shows as busy during the
				// asynchronous initialization too.
				IsBusy = true;

				if (_replicaDatasetsFilterDialogViewModel == null)
				{
					// Created into a local and stored only after InitializeAsync returns. If
					// initialization throws, the cache stays null and the next call starts over.
					var dialogViewModel = new ReplicaDatasetsFilterDialogViewModel(_parentReplicaViewModel, this);
					await dialogViewModel.InitializeAsync();
					_replicaDatasetsFilterDialogViewModel = dialogViewModel;
				}
				else
					_replicaDatasetsFilterDialogViewModel.DialogResult = false;

				// The cached view model is reused here. Its DialogResult is reset to false on
				// reuse, so a result from a previous opening does not carry over.
				DialogManager.ShowDialog(_replicaDatasetsFilterDialogViewModel);

				// Reached after the dialog call returns. The catch below clears the flag on the
				// error path.
				IsBusy = false;
			}
			catch
			{
				//any exceptions, we simply swallow;
				IsBusy = false;
			}
		}

		public ICommand UnregisterFromReplicaCommand
		{
			// Like ViewFilterCommand, this command is always executable, regardless of
			// CanUnregisterFromReplica.
			get { return _unregisterFromReplicaCommand ?? (_unregisterFromReplicaCommand = new RelayCommand(UnregisterFromReplica, () => true)); }
		}

		private async Task UnregisterFromReplica()
		{
			// Set before the try, and cleared after the catch, so the flag is reset whether the
			// call succeeds, returns false or throws.
			IsBusy = true;

			try
			{
				// The dataset type goes through TranslateDatasetTypeManagedToNative and the number
				// is cast back to esriDatasetType. esriDTTable, for example, becomes 10, and a
				// null type becomes 1. Only a true result raises NotifyRemoved; false leaves the
				// item in place with no message.
				if (await ExternalDependencyModel.UnregisterFromReplicaWithNameAsync(_parentReplicaViewModel.ParentItemInfo, _parentReplicaViewModel.Guid, _dataName, (esriDatasetType)TranslateDatasetTypeManagedToNative(DatasetType)))
					NotifyRemoved(this);
			}
			catch (Exception ex)
			{
				// The localized error prefix is followed by the exception message after a blank
				// line, and the item stays in the list.
				DialogManager.ShowMessageBox(LocalResources.DistributedGeodatabase.Error_UnregisterReplica + "\n\n" + ex.Message, LocalResources.DistributedGeodatabase.Error, MessageBoxButton.OK, MessageBoxImage.Error);
			}

			IsBusy = false;
		}

		#endregion Commands

		/// <summary>
		/// Maps the stored row type code: 2 gives Filter, 1 gives All and 0 gives None. Any other
		/// value returns null, which RowTypeDisplay shows as an empty string.
		/// </summary>
		public esriRowsType? TranslateRowsTypeNativeToManaged(long val)
		{
			switch (val)
			{
				case 2:
					return esriRowsType.esriRowsTypeFilter;
				case 1:
					return esriRowsType.esriRowsTypeAll;
				case 0:
					return esriRowsType.esriRowsTypeNone;
				default:
					return null;
			}
		}

		/// <summary>
		/// Maps native dataset codes 1 through 43 to the enum. Codes with no case, such as 25, 32
		/// or 42, return null, and DatasetTypeDisplay then shows Unknown.
		/// </summary>
		public esriDatasetType? TranslateDatasetTypeNativeToManaged(long val)
		{
			switch (val)
			{
				case 1:
					return esriDatasetType.esriDTAny;
				case 2:
					return esriDatasetType.esriDTContainer;
				case 3:
					return esriDatasetType.esriDTGeo;
				case 4:
					return esriDatasetType.esriDTFeatureDataset;
				case 5:
					return esriDatasetType.esriDTFeatureClass;
				case 6:
					return esriDatasetType.esriDTPlanarGraph;
				case 7:
					return esriDatasetType.esriDTGeometricNetwork;
				case 8:
					return esriDatasetType.esriDTTopology;
				case 9:
					return esriDatasetType.esriDTText;
				case 10:
					return esriDatasetType.esriDTTable;
				case 11:
					return esriDatasetType.esriDTRelationshipClass;
				case 12:
					return esriDatasetType.esriDTRasterDataset;
				case 13:
					return esriDatasetType.esriDTRasterBand;
				case 14:
					return esriDatasetType.esriDTTin;
				case 15:
					return esriDatasetType.esriDTCadDrawing;
				case 16:
					return esriDatasetType.esriDTRasterCatalog;
				case 17:
					return esriDatasetType.esriDTToolbox;
				case 18:
					return esriDatasetType.esriDTTool;
				case 19:
					return esriDatasetType.esriDTNetworkDataset;
				case 20:
					return esriDatasetType.esriDTTerrain;
				case 21:
					return esriDatasetType.esriDTFeatureClassRepresentation;
				case 22:
					return esriDatasetType.esriDTCadastralFabric;
				case 23:
					return esriDatasetType.esriDTSchema;
				case 24:
					return esriDatasetType.esriDTAddressLocator;
				case 26:
					return esriDatasetType.esriDTMap;
				case 27:
					return esriDatasetType.esriDTLayer;
				case 28:
					return esriDatasetType.esriDTStyle;
				case 29:
					return esriDatasetType.esriDTMosaicDataset;
				case 30:
					return esriDatasetType.esriDTLasDataset;
				case 31:
					return esriDatasetType.esriDTLayout;
				case 33:
					return esriDatasetType.esriDTFacilityNetwork;
				case 34:
					return esriDatasetType.esriDTStandaloneTable;
				case 35:
					return esriDatasetType.esriDTDiagramDataset;
				case 36:
					return esriDatasetType.esriDTDiagramFolder;
				case 37:
					return esriDatasetType.esriDTNetworkDiagram;
				case 38:
					return esriDatasetType.esriDTParcelDataset;
				case 39:
					return esriDatasetType.esriDTStandaloneVideo;
				case 40:
					return esriDatasetType.esriDTReport;
				case 41:
					return esriDatasetType.esriDTBimFile;
				case 43:
					return esriDatasetType.esriDTVoxelLayer;
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns a localized name for each handled type. esriDTAny, null and any value without
		/// its own case all give the Unknown resource string.
		/// </summary>
		public string ConvertDatasetTypeIntoString(esriDatasetType? datasetType)
		{
			if (datasetType.HasValue)
			{
				switch (datasetType)
				{
					case esriDatasetType.esriDTContainer:
						return LocalResources.DistributedGeodatabase.Container;
					case esriDatasetType.esriDTGeo:
						return LocalResources.DistributedGeodatabase.GeoDataset;
					case esriDatasetType.esriDTFeatureDataset:
						return LocalResources.DistributedGeodatabase.FeatureDataset;
					case esriDatasetType.esriDTFeatureClass:
						return LocalResources.DistributedGeodatabase.FeatureClass;
					case esriDatasetType.esriDTPlanarGraph:
						return LocalResources.DistributedGeodatabase.PlanarGraph;
					case esriDatasetType.esriDTGeometricNetwork:
						return LocalResources.DistributedGeodatabase.GeometricNetwork;
					case esriDatasetType.esriDTText:
						return LocalResources.DistributedGeodatabase.TextDataset;
					case esriDatasetType.esriDTTable:
						return LocalResources.DistributedGeodatabase.Table;
					case esriDatasetType.esriDTRelationshipClass:
						return LocalResources.DistributedGeodatabase.RelationshipClass;
					case esriDatasetType.esriDTRasterDataset:
						return LocalResources.DistributedGeodatabase.RasterDataset;
					case esriDatasetType.esriDTRasterBand:
						return LocalResources.DistributedGeodatabase.RasterBand;
					case esriDatasetType.esriDTTin:
						return LocalResources.DistributedGeodatabase.TinDataset;
					case esriDatasetType.esriDTCadDrawing:
						return LocalResources.DistributedGeodatabase.CadDrawingDataset;
					case esriDatasetType.esriDTRasterCatalog:
						return LocalResources.DistributedGeodatabase.RasterCatalog;
					case esriDatasetType.esriDTTopology:
						return LocalResources.DistributedGeodatabase.Topology;
					case esriDatasetType.esriDTToolbox:
						return LocalResources.DistributedGeodatabase.Toolbox;
					case esriDatasetType.esriDTTool:
						return LocalResources.DistributedGeodatabase.Tool;
					case esriDatasetType.esriDTNetworkDataset:
						return LocalResources.DistributedGeodatabase.NetworkDataset;
					case esriDatasetType.esriDTTerrain:
						return LocalResources.DistributedGeodatabase.TerrainDataset;
					case esriDatasetType.esriDTFeatureClassRepresentation:
						return LocalResources.DistributedGeodatabase.FeatureClassRepresentation;
					case esriDatasetType.esriDTCadastralFabric:
						return LocalResources.DistributedGeodatabase.CadastralFabric;
					case esriDatasetType.esriDTSchema:
						return LocalResources.DistributedGeodatabase.SchemaDataset;
					case esriDatasetType.esriDTAddressLocator:
						return LocalResources.DistributedGeodatabase.AddressLocator;
					case esriDatasetType.esriDTMap:
						return LocalResources.DistributedGeodatabase.Map;
					case esriDatasetType.esriDTLayer:
						return LocalResources.DistributedGeodatabase.Layer;
					case esriDatasetType.esriDTStyle:
						return LocalResources.DistributedGeodatabase.Style;
					case esriDatasetType.esriDTMosaicDataset:
						return LocalResources.DistributedGeodatabase.MosaicDataset;
					case esriDatasetType.esriDTLasDataset:
						return LocalResources.DistributedGeodatabase.LasDataset;
					case esriDatasetType.esriDTLayout:
						return LocalResources.DistributedGeodatabase.Layout;
					case esriDatasetType.esriDTStandaloneTable:
						return LocalResources.DistributedGeodatabase.StandaloneTable;
					case esriDatasetType.esriDTFacilityNetwork:
						return LocalResources.DistributedGeodatabase.FacilityNetwork;
					case esriDatasetType.esriDTDiagramDataset:
						return LocalResources.DistributedGeodatabase.DiagramDataset;
					case esriDatasetType.esriDTDiagramFolder:
						return LocalResources.DistributedGeodatabase.DiagramFolder;
					case esriDatasetType.esriDTNetworkDiagram:
						return LocalResources.DistributedGeodatabase.NetworkDiagram;
					case esriDatasetType.esriDTParcelDataset:
						return LocalResources.DistributedGeodatabase.ParcelDataset;
					case esriDatasetType.esriDTStandaloneVideo:
						return LocalResources.DistributedGeodatabase.StandaloneVideo;
					case esriDatasetType.esriDTReport:
						return LocalResources.DistributedGeodatabase.Report;
					case esriDatasetType.esriDTBimFile:
						return LocalResources.DistributedGeodatabase.BimFile;
					case esriDatasetType.esriDTAny:
					default:
						return LocalResources.DistributedGeodatabase.Unknown;
				}
			}
			else
			{
				return LocalResources.DistributedGeodatabase.Unknown;
			}
		}

		/// <summary>
		/// The reverse of TranslateDatasetTypeNativeToManaged, using the same numbers. For example,
		/// esriDTFeatureClass becomes 5, the same code that translates back to esriDTFeatureClass.
		/// </summary>
		public long TranslateDatasetTypeManagedToNative(esriDatasetType? val)
		{
			if (val.HasValue)
			{
				switch (val)
				{
					case esriDatasetType.esriDTContainer:
						return 2;
					case esriDatasetType.esriDTGeo:
						return 3;
					case esriDatasetType.esriDTFeatureDataset:
						return 4;
					case esriDatasetType.esriDTFeatureClass:
						return 5;
					case esriDatasetType.esriDTPlanarGraph:
						return 6;
					case esriDatasetType.esriDTGeometricNetwork:
						return 7;
					case esriDatasetType.esriDTTopology:
						return 8;
					case esriDatasetType.esriDTText:
						return 9;
					case esriDatasetType.esriDTTable:
						return 10;
					case esriDatasetType.esriDTRelationshipClass:
						return 11;
					case esriDatasetType.esriDTRasterDataset:
						return 12;
					case esriDatasetType.esriDTRasterBand:
						return 13;
					case esriDatasetType.esriDTTin:
						return 14;
					case esriDatasetType.esriDTCadDrawing:
						return 15;
					case esriDatasetType.esriDTRasterCatalog:
						return 16;
					case esriDatasetType.esriDTToolbox:
						return 17;
					case esriDatasetType.esriDTTool:
						return 18;
					case esriDatasetType.esriDTNetworkDataset:
						return 19;
					case esriDatasetType.esriDTTerrain:
						return 20;
					case esriDatasetType.esriDTFeatureClassRepresentation:
						return 21;
					case esriDatasetType.esriDTCadastralFabric:
						return 22;
					case esriDatasetType.esriDTSchema:
						return 23;
					case esriDatasetType.esriDTAddressLocator:
						return 24;
					case esriDatasetType.esriDTMap:
						return 26;
					case esriDatasetType.esriDTLayer:
						return 27;
					case esriDatasetType.esriDTStyle:
						return 28;
					case esriDatasetType.esriDTMosaicDataset:
						return 29;
					case esriDatasetType.esriDTLasDataset:
						return 30;
					case esriDatasetType.esriDTLayout:
						return 31;
					case esriDatasetType.esriDTFacilityNetwork:
						return 33;
					case esriDatasetType.esriDTStandaloneTable:
						return 34;
					case esriDatasetType.esriDTDiagramDataset:
						return 35;
					case esriDatasetType.esriDTDiagramFolder:
						return 36;
					case esriDatasetType.esriDTNetworkDiagram:
						return 37;
					case esriDatasetType.esriDTParcelDataset:
						return 38;
					case esriDatasetType.esriDTStandaloneVideo:
						return 39;
					case esriDatasetType.esriDTReport:
						return 40;
					case esriDatasetType.esriDTBimFile:
						return 41;
					case esriDatasetType.esriDTVoxelLayer:
						return 43;
					case esriDatasetType.esriDTAny:
					default:
						return 1;
				}
			}

			// A null input gets the same code as esriDTAny and as any unhandled enum value.
			return 1; //esriDTAny;
		}

	}
}
