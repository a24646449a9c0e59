/*
 * Backs the elevation source property page. InitializeAsync loads the first selected elevation
 * source's data connection, vertical unit and coordinate systems into bindable properties, and the
 * browse command lets the user pick a replacement source. Both paths query horizontal and vertical
 * coordinate systems and rebuild the data-source property grid through
 * InitializeDataConnectionProperties. Edits only set IsModified; CommitAsync later writes the
 * vertical unit, data connection and any new datum transforms into the map definition obtained
 * from ElevationPropertyManager. IsInitialized gates both the browse command and whether a unit
 * change counts as an edit, so InitializeAsync must finish before either has an effect.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.DataSources;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Desktop.Mapping;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework;
using System.Windows;
using ItemIndex = ESRI.ArcGIS.ItemIndex;


namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.ElevationSurfaces
{
	using Map = ArcGIS.Desktop.Mapping.Map;

	internal class SourceViewModel : ElevationSourcePropertyPage
	{
		private ObservableCollection<LinearDisplayUnit> _verticalUnits;
		private LinearDisplayUnit _selectedVerticalUnits;
		private CIMDataConnection _dataConnection;

		private string _serializedDataConnection = String.Empty;
		private DatasourcePropertiesViewModel _elevationSourceDataSourceViewModel;
		private SpatialReferencesViewModel _spatialReferencesViewModel;
		private bool _showSpatialRefence;
		/// <summary>
		/// Datum transforms returned with sources picked through the browse dialog; CommitAsync
		/// appends them after the map definition's existing transforms.
		/// </summary>
		private List<CIMDatumTransform> _datumsToAddToMap = new List<CIMDatumTransform>();
		private RelayCommand _setDataSourceCmd;
		/// <summary>
		/// True when the source reports a vertical coordinate system, which makes
		/// CanChangeVerticalUnits false.
		/// </summary>
		private bool _isVCSDefined;

		public SourceViewModel()
			: base()
		{

			// The command runs the browse flow asynchronously and is enabled only once the page
			// has finished initializing, through CanSetDataSource.
			_setDataSourceCmd = new RelayCommand(async () =>
			{
				await SetDataSource();
			}, () =>
			{
				return CanSetDataSource();
			}, true, true);

		}

		~SourceViewModel()
		{
			_setDataSourceCmd.Disconnect();
		}

		/// <summary>
		/// Rebuilds the unit list from the map's linear units and selects the entry whose WKID
		/// equals the given unit's WKID. When none matches, a unit with a positive WKID is wrapped
		/// as a new entry. A unit with WKID 0 or less becomes a User Defined entry that carries its
		/// StandardUnitsPerUnit as meters per unit. A null unit yields an empty User Defined entry.
		/// In every case a unit is selected afterwards.
		/// </summary>
		private void InitializeVerticalUnits(Unit verticalUnit)
		{
			_verticalUnits = new ObservableCollection<LinearDisplayUnit>();
			// The field is cleared directly rather than through the setter, so the reset neither
			// raises notifications nor marks the page modified. The null check after the loop
			// therefore sees only matches from this pass.
			_selectedVerticalUnits = null;
			foreach (LinearDisplayUnit unit in DisplayUnitEnvironment.GetEnvironment.MapLinearUnits)
			{
				_verticalUnits.Add(unit);
				if (verticalUnit != null)
				{
					var verticalUnitId = (unit.LinearUnit as Unit)?.WKID;
					var unitWKID = ((verticalUnit as LinearUnit) as Unit)?.WKID;
					// If several map units share the WKID, the last one in the list stays
					// selected.
					if (verticalUnitId == unitWKID) SelectedVerticalUnits = unit;
				}
			}

			if (SelectedVerticalUnits == null)
			{
				if (verticalUnit != null)
				{
					LinearDisplayUnit newUnit = null;
					if (verticalUnit.WKID > 0)
					{
						newUnit = new LinearDisplayUnit(verticalUnit as LinearUnit);
					}
					else
					{
						newUnit = new LinearDisplayUnit();
						newUnit.DisplayNamePlural = ElevationViewRes.UserDefined;
						newUnit.MetersPerUnit = verticalUnit.StandardUnitsPerUnit;
						newUnit.LinearUnit = verticalUnit as LinearUnit;
					}
					_verticalUnits.Add(newUnit);
					SelectedVerticalUnits = newUnit;
				}
				else
				{
					var newUnit = new LinearDisplayUnit();
					newUnit.DisplayNamePlural = ElevationViewRes.UserDefined;
					_verticalUnits.Add(newUnit);
					SelectedVerticalUnits = newUnit;
				}
			}

			// The collection object itself was replaced, so bindings need a notification for
			// VerticalUnits.
			NotifyPropertyChanged(() => VerticalUnits);
		}


		#region PublicProps

		public DatasourcePropertiesViewModel ElevationSourceDataSourceViewModel
		{
			get { return _elevationSourceDataSourceViewModel; }
			set
			{
				SetProperty(ref _elevationSourceDataSourceViewModel, value, () => ElevationSourceDataSourceViewModel);

			}
		}

		public SpatialReferencesViewModel SpatialReferencesViewModel
		{
			get { return _spatialReferencesViewModel; }
			set
			{
				SetProperty(ref _spatialReferencesViewModel, value, () => SpatialReferencesViewModel);
			}
		}

		public bool ShowSpatialReference
		{
			get
			{
				return _showSpatialRefence;
			}
			set
			{
				SetProperty(ref _showSpatialRefence, value, () => ShowSpatialReference);
			}
		}

		public LinearDisplayUnit SelectedVerticalUnits
		{
			get
			{
				return _selectedVerticalUnits;
			}
			set
			{
				// Only a real change while the page is initialized counts as a user edit. During
				// InitializeAsync, IsInitialized is false, so loading the stored unit does not
				// mark the page modified.
				if (SetProperty(ref _selectedVerticalUnits, value, () => SelectedVerticalUnits))
				{
					if (IsInitialized)
					{
						ElevationPropertyManager.MapUpdateHint = MapUpdateHint.Other;
						IsModified = true;
					}
				}
			}
		}

		public bool IsVCSDefined
		{
			get
			{
				return _isVCSDefined;
			}
			set
			{
				SetProperty(ref _isVCSDefined, value, () => IsVCSDefined);
			}
		}

		public ObservableCollection<LinearDisplayUnit> VerticalUnits => _verticalUnits;

		public bool IsValidDataConnection { get; set; }

		/// <summary>
		/// Units can be edited only for a valid connection that has no vertical coordinate system
		/// and is not a service connection. This property raises no notification of its own; the
		/// blanket notification at the end of InitializeAsync refreshes it.
		/// </summary>
		public bool CanChangeVerticalUnits
		{
			get
			{
				return IsValidDataConnection && !IsVCSDefined && !(DataConnection is CIMServiceConnection);
			}
		}


		internal CIMDataConnection DataConnection { get; set; }
		#endregion

		#region Commands

		public ICommand SetDataSourceCmd
		{
			get
			{
				return _setDataSourceCmd;
			}
		}
		#endregion

		/// <summary>
		/// The browse flow lets the user pick one item and turns it into a data connection that
		/// must resolve to exactly one elevation source. The selection is refused if the surface
		/// already holds an equal connection. Otherwise the flow loads the source's coordinate
		/// systems, vertical unit and properties, and then marks the page modified. Exceptions are
		/// only traced.
		/// </summary>
		internal async Task SetDataSource()
		{
			try
			{
				if (!CanSetDataSource())
				{
					return;
				}


				var browseEnvironment = new BrowseEnvironment("esri_browseDialogFilters_composite_elevationSource");
				browseEnvironment.Title = MapPropertyManagerRes.ElevationAddSource;
				browseEnvironment.IsMultipleSelect = false;

				browseEnvironment.SaveLocation = true;
				bool? browseItemResult = BrowseDialog.ShowDialog(browseEnvironment);
				if (browseItemResult == null || browseItemResult.Value == false)
				{
					return;
				}

				var itemInfoValue = browseEnvironment.SelectedItems.FirstOrDefault() as IItemInternal;
				if (itemInfoValue == null)
				{
					return;
				}
				var dataConnectionXML = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(itemInfoValue.ItemInfoValue);

				if (String.IsNullOrEmpty(dataConnectionXML))
				{
					DialogManager.ShowMessageBox(MapPropertyManagerRes.SelectElevationService, MapPropertyManagerRes.ElevationAddSource, MessageBoxButton.OK, MessageBoxImage.Question);
					return;
				}
				var result = await MappingHelpers.GetElevationSourceFromDataConnection(Project.Current.GetID(), ElevationPropertyManager.Map.URI, dataConnectionXML);

				// The page edits a single source, so a connection that resolves to zero or to
				// several elevation sources is refused with the same message as an empty one.
				if (result?.Item1 == null || result.Item1.Count != 1)
				{
					DialogManager.ShowMessageBox(MapPropertyManagerRes.SelectElevationService, MapPropertyManagerRes.ElevationAddSource, MessageBoxButton.OK, MessageBoxImage.Question);
					return;
				}

				// This is the surface that contains the edited source; its sources are scanned for
				// duplicates of the selection.
				ElevationSurface parentSurface = ElevationPropertyManager.ElevationSources.FirstOrDefault().Parent;

				CIMDataConnection userSelectedDataConnectionTemp = null;
				string userSelectedDataConnectionTempXML = string.Empty;
				string currentDataConnectionXML = string.Empty;
				bool sourceExists = false;
				Unit cimVerticalUnit = null;
				ICoordinateSystemInfoInterop[] coordSystemInterops = null;
				// CIM serialization, the comparison and the coordinate system query run on the
				// queued worker thread.
				await QueuedTask.Run(() =>
				{
					foreach (ElevationSource elevationSource in parentSurface.ElevationSources)
					{
						currentDataConnectionXML = XmlUtil.SerializeCartoXObject(elevationSource.DataConnection);

						userSelectedDataConnectionTemp = XmlUtil.DeserializeCIMObject(dataConnectionXML) as CIMDataConnection;
						userSelectedDataConnectionTempXML = XmlUtil.SerializeCartoXObject(userSelectedDataConnectionTemp);

						// Compares the serialized XML of an existing source with that of the
						// selection. A match stops the scan, and the selection is refused after
						// the task returns.
						if (MappingModule.Current.MapAuthoringService.CompareCIMObjects(currentDataConnectionXML, userSelectedDataConnectionTempXML))
						{
							sourceExists = true;
							break;
						}

						// The vertical unit and coordinate systems describe the selection, not the
						// loop's current source; they are recomputed on each pass that finds no
						// match.
						cimVerticalUnit = result.Item1[0].VerticalUnit?.ToCIMUnit();
						coordSystemInterops = MappingModule.Current.SpatialReferenceService.QueryElevationSourceHorizontalAndVerticalCoordinateSystemInfo(dataConnectionXML);
					}
				});

				if (sourceExists)
				{
					DialogManager.ShowMessageBox(MapPropertyManagerRes.ElevationSourceExists, MapPropertyManagerRes.ElevationAddSource, MessageBoxButton.OK, MessageBoxImage.Question);
					return;
				}
				// Without coordinate system information the selection is dropped and no page state
				// changes.
				if (coordSystemInterops == null)
				{
					return;
				}

				IsVCSDefined = false;
				// The first non-vertical system is taken as horizontal, and the first vertical
				// one, if any, defines the vertical coordinate system.
				var horizontalCoordSystemInterop = (coordSystemInterops.Where((x) => x.GetCategory() != CoordinateSystemCategories.CoordinateSystemCategoryVertical)).FirstOrDefault();

				var verticalCoordSystemInterop = (coordSystemInterops.Where((x) => x.GetCategory() == CoordinateSystemCategories.CoordinateSystemCategoryVertical)).FirstOrDefault();
				if (verticalCoordSystemInterop != null)
				{
					IsVCSDefined = true;
				}
				if (SpatialReferencesViewModel == null)
				{
					SpatialReferencesViewModel = new SpatialReferencesViewModel();
				}
				await SpatialReferencesViewModel.Initialize(horizontalCoordSystemInterop?.GetFactoryCode(), horizontalCoordSystemInterop?.GetWKT(),
				verticalCoordSystemInterop?.GetFactoryCode(), verticalCoordSystemInterop?.GetWKT());

				ShowSpatialReference = SpatialReferencesViewModel.HasSpatialReferenceProperties;

				// Rebuilt after IsVCSDefined is set. IsInitialized is true here, so selecting the
				// new unit also marks the page modified.
				InitializeVerticalUnits(cimVerticalUnit);

				if (result.Item2 != null)
				{
					_datumsToAddToMap.AddRange(result.Item2);
				}
				// Stored only in the view model; the map definition is not touched until
				// CommitAsync.
				DataConnection = result.Item1[0].DataConnection;

				IsValidDataConnection = true;
				INativePropertySet dataConnectionProps = await MappingModule.Current.InternalQueryPropertiesFromDataConnectionAsync(DataConnection, Progressor.None);

				if (dataConnectionProps == null)
				{
					return;
				}
				await InitializeDataConnectionProperties(dataConnectionProps);
				ElevationPropertyManager.MapUpdateHint = MapUpdateHint.Other;
				ElevationPropertyManager.DataConnectionUpdated = true;
				this.IsModified = true;
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(e.Message);
			}
		}

		internal bool CanSetDataSource()
		{
			return IsInitialized;
		}

		internal async Task InitializeAsync(ElevationPropertyManager elevationPropertyManager)
		{
			this.ElevationPropertyManager = elevationPropertyManager;
			await InitializeAsync();
		}

		/// <summary>
		/// Loads the first source into the page. IsInitialized is cleared first so that selecting
		/// the stored unit does not count as an edit, and it is set again only at the end. Any
		/// early return leaves the page uninitialized and the browse command disabled: no sources,
		/// no data connection, no properties, or no coordinate systems.
		/// </summary>
		protected async override Task InitializeAsync()
		{
			try
			{
				await base.InitializeAsync();

				if (ElevationPropertyManager == null ||
					ElevationPropertyManager.ElevationSources == null ||
					ElevationPropertyManager.ElevationSources.Count == 0)
				{
					return;
				}

				IsInitialized = false;
				IsValidDataConnection = false;
				IsVCSDefined = false;

				ElevationSource elevationSource = ElevationPropertyManager.ElevationSources[0];
				if (elevationSource.DataConnection == null)
				{
					return;
				}
				DataConnection = elevationSource.DataConnection;

				var cimVerticalUnit = await GetCIMVerticalUnit(elevationSource);

				InitializeVerticalUnits(cimVerticalUnit);
				var serializedDataConnection = await ArcGIS.Desktop.Internal.Models.Utilities.Util.SerializeCIMObjectAsync(elevationSource.DataConnection);

				// A connection counts as valid when it still resolves to an elevation source for
				// this map. Only then are coordinate systems queried and the spatial reference
				// shown.
				var existingElevationSource = await MappingHelpers.GetElevationSourceFromDataConnection(Project.Current.GetID(), elevationSource.Parent.Map.URI, serializedDataConnection);

				if (existingElevationSource != null)
				{
					IsValidDataConnection = true;
				}

				INativePropertySet dataConnectionProps = await MappingModule.QueryPropertiesFromDataConnectionAsync(elevationSource.DataConnection, Progressor.None);

				if (dataConnectionProps == null)
				{
					return;
				}

				if (IsValidDataConnection)
				{
					ICoordinateSystemInfoInterop[] coordSystemInterops = null;

					await QueuedTask.Run(() =>
					{
						coordSystemInterops = MappingModule.Current.SpatialReferenceService.QueryElevationSourceHorizontalAndVerticalCoordinateSystemInfo(serializedDataConnection);
					});

					if (coordSystemInterops == null)
					{
						return;
					}
					var horizontalCoordSystemInterop = (coordSystemInterops.Where((x) => x.GetCategory() != CoordinateSystemCategories.CoordinateSystemCategoryVertical)).FirstOrDefault();

					var verticalCoordSystemInterop = (coordSystemInterops.Where((x) => x.GetCategory() == CoordinateSystemCategories.CoordinateSystemCategoryVertical)).FirstOrDefault();
					if (verticalCoordSystemInterop != null)
					{
						IsVCSDefined = true;
					}
					if (SpatialReferencesViewModel == null)
					{
						SpatialReferencesViewModel = new SpatialReferencesViewModel();
					}
					await SpatialReferencesViewModel.Initialize(horizontalCoordSystemInterop?.GetFactoryCode(), horizontalCoordSystemInterop?.GetWKT(),
					verticalCoordSystemInterop?.GetFactoryCode(), verticalCoordSystemInterop?.GetWKT());

					ShowSpatialReference = SpatialReferencesViewModel.HasSpatialReferenceProperties;
				}

				await InitializeDataConnectionProperties(dataConnectionProps);
				// An empty property name tells bindings that every property may have changed,
				// which also refreshes CanChangeVerticalUnits.
				NotifyPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(""));
				IsEnabled = true;
				IsInitialized = true;
			}

			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine("--- SourceViewModel: InitializeAsync: begin ---");
				System.Diagnostics.Trace.WriteLine(e);
				System.Diagnostics.Trace.WriteLine("--- SourceViewModel : end ---");
			}
		}

		/// <summary>
		/// Replaces the grid's view model with one built from the connection properties minus the
		/// Workspace entry. It then appends a row named with the VerticalUnits resource, which
		/// DataGridTemplateSelector matches to show the Vertical template.
		/// </summary>
		private async Task InitializeDataConnectionProperties(INativePropertySet dataConnectionProps)
		{
			ElevationSourceDataSourceViewModel = new DatasourcePropertiesViewModel();

			if (dataConnectionProps.ContainsKey("Workspace"))
			{
				dataConnectionProps.RemoveKey("Workspace");
			}

			await ElevationSourceDataSourceViewModel.InitializeAsync(dataConnectionProps, null, null, IsValidDataConnection);

			if (ElevationSourceDataSourceViewModel.DataSourceProperties != null)
			{
				ElevationSourceDataSourceViewModel.DataSourceProperties.Add(new NameValuePairViewModel(MapPropertyManagerRes.VerticalUnits, "temp", true));
			}
		}

		internal async Task CommitAsyncInternal()
		{
			await CommitAsync();
		}

		/// <summary>
		/// Writes edits into the map definition returned by GetMapDefinitionToModify. It finds the
		/// CIM source by the first source's ID, sets its vertical unit and data connection, and
		/// appends the collected datum transforms after the existing ones. Nothing is written
		/// unless IsModified is set, and SourceDefinitionModified reports the change.
		/// </summary>
		protected async override Task CommitAsync()
		{
			if (!IsModified || ElevationPropertyManager == null)
			{
				return;
			}

			CIMMap mapDef = ElevationPropertyManager.GetMapDefinitionToModify(ElevationPropertyManager.ElevationSources[0].Parent.Map);
			ElevationSource surfaceSource = ElevationPropertyManager.ElevationSources[0];
			var cimSource = Map.FindCIMElevationSource(mapDef, surfaceSource.ElevationSourceID);

			if (cimSource == null)
			{
				return;
			}

			await QueuedTask.Run(() =>
			{
				// The selected entry's linear unit is converted on the queued thread; an entry
				// without a linear unit, such as the empty User Defined one, clears the vertical
				// unit.
				cimSource.VerticalUnit = SelectedVerticalUnits.LinearUnit != null ? ((Unit)SelectedVerticalUnits.LinearUnit).ToCoreUnit() : null;
			});

			cimSource.DataConnection = DataConnection;

			if (_datumsToAddToMap.Count > 0)
			{
				List<CIMDatumTransform> datumTransformsTemp = new List<CIMDatumTransform>();

				if (mapDef.DatumTransforms != null)
				{
					datumTransformsTemp.AddRange(mapDef.DatumTransforms);
				}

				datumTransformsTemp.AddRange(_datumsToAddToMap);
				mapDef.DatumTransforms = datumTransformsTemp.ToArray();
			}
			SourceDefinitionModified = true;
		}

		/// <summary>
		/// Converts the source's vertical unit to a CIM unit on the queued thread. A missing unit
		/// or a failed conversion gives null, which InitializeVerticalUnits turns into an empty
		/// User Defined entry.
		/// </summary>
		private async static Task<Unit> GetCIMVerticalUnit(ElevationSource elevationSource)
		{
			Unit verticalUnit = null;
			if (elevationSource.VerticalUnit != null)
			{
				verticalUnit = await QueuedTask.Run(() =>
				{
					try
					{
						return elevationSource.VerticalUnit.ToCIMUnit();
					}
					catch { }
					return null;
				});
			}
			return verticalUnit;
		}
	}

	/// <summary>
	/// Chooses the template for each row of the data-source grid. The vertical-units row gets
	/// Vertical before validity is checked, rows of an invalid data source get InvalidDataSource,
	/// and all others get RegularBox. A null item gets no template.
	/// </summary>
	internal class DataGridTemplateSelector : DataTemplateSelector
	{
		public override System.Windows.DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item == null)
			{
				return null;
			}

			var namevalueViewModel = item as NameValuePairViewModel;

			if (namevalueViewModel.PropertyName == MapPropertyManagerRes.VerticalUnits)
			{
				return Vertical;
			}

			if (!namevalueViewModel.IsDataSourceValid)
			{
				return InvalidDataSource;
			}

			return RegularBox;
		}

		public DataTemplate Vertical { get; set; }
		public DataTemplate RegularBox { get; set; }
		public DataTemplate InvalidDataSource { get; set; }
	}
}
