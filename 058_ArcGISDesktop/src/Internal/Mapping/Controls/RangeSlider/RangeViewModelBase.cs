/*
 * Holds the state of a range properties page for one or more map members and moves range settings
 * between their CIM definitions and a RangeSliderFieldInfoViewModel. One of the internal
 * InitializeAsync overloads must run first: it stores the state callbacks and a properties
 * manager. The shared private InitializeAsync then uses that manager to gather the members, build
 * and fill the field info model, apply the active map view's current ranges and set the page
 * flags. CommitAsyncInternal later reads the edited range layers back out of that model, writes
 * them into each member's definition and flags the manager as modified. IsModified follows the
 * model's RangeWasEdited through a PropertyChanged handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Controls.RangeSlider
{
	internal class RangeViewModelBase : INotifyPropertyChanged
	{
		#region Member Variables

		/// <summary>
		/// Replaced on every initialization; Uninitialize cancels its calculation and disposes it
		/// but leaves this field pointing to the disposed instance.
		/// </summary>
		private RangeSliderFieldInfoViewModel _fieldInfoVM;
		/// <summary>
		/// Callbacks stored by the InitializeAsync overloads, through which the owning page learns
		/// the initialized, modified and valid states.
		/// </summary>
		private Action<bool> _setInitialized;
		private bool _isInitialized;
		private Action<bool> _setModified;
		private bool _isModified;
		private Action<bool> _setValid;
		/// <summary>
		/// Starts true, unlike the other flags.
		/// </summary>
		private bool _isValid = true;
		private bool _isSingleMapMember = true;
		private bool _pageIsValid;
		private bool _isAdvanced;
		private bool _hasMultipleMembers;
		private bool _requiresSpecialFormatting;
		/// <summary>
		/// Set only when initialization finds exactly one range layer; otherwise it keeps its
		/// previous value.
		/// </summary>
		private RangeLayer _sharedFieldsLayer;

		/// <summary>
		/// Each manager is set by its own InitializeAsync overload and neither is cleared, so if
		/// both overloads run on one instance GetMapMembers returns layers and tables together.
		/// </summary>
		private LayerPropertiesManager LayerPropertiesManager;
		private MapMemberPropertiesManager<StandaloneTable> TablePropertiesManager;

		#endregion

		#region Constructor


		public RangeViewModelBase() { }

		#endregion

		#region Methods

		/// <summary>
		/// Issues the cancel command before disposing; does nothing when no model has been created
		/// yet.
		/// </summary>
		public void Uninitialize()
		{
			if (_fieldInfoVM != null)
			{
				_fieldInfoVM.CancelCalculateCmd.Execute(null);
				_fieldInfoVM.Dispose();
			}
		}

		#endregion

		#region Events

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region Public Properties

		public bool IsInitialized
		{
			get => _isInitialized;
			// PropertyChanged is raised only when the value changes, but the callback receives the
			// value on every assignment, repeats included.
			set
			{
				SetProperty(ref _isInitialized, value, nameof(IsInitialized));
				_setInitialized?.Invoke(value);
			}
		}

		public bool IsModified
		{
			get => _isModified;
			// Every assignment reaches _setModified, which is how edits reported by the field info
			// model reach the page.
			set
			{
				SetProperty(ref _isModified, value, nameof(IsModified));
				_setModified?.Invoke(value);
			}
		}

		public bool IsValid
		{
			get => _isValid;
			set
			{
				SetProperty(ref _isValid, value, nameof(IsValid));
				_setValid?.Invoke(value);
			}
		}

		public bool IsSingleMapMember
		{
			get => _isSingleMapMember;
			set => SetProperty(ref _isSingleMapMember, value, nameof(IsSingleMapMember));
		}

		public bool PageIsValid
		{
			get => _pageIsValid;
			set => SetProperty(ref _pageIsValid, value, nameof(PageIsValid));
		}

		public bool IsAdvanced
		{
			get => _isAdvanced;
			set => SetProperty(ref _isAdvanced, value, nameof(IsAdvanced));
		}

		public bool HasMultipleMembers
		{
			get => _hasMultipleMembers;
			set => SetProperty(ref _hasMultipleMembers, value, nameof(HasMultipleMembers));
		}

		public bool RequiresSpecialFormatting
		{
			get => _requiresSpecialFormatting;
			set => SetProperty(ref _requiresSpecialFormatting, value, nameof(RequiresSpecialFormatting));
		}

		public RangeSliderFieldInfoViewModel FieldInfoViewModel => _fieldInfoVM;

		public RangeLayer SharedFieldsLayer
		{
			get => _sharedFieldsLayer;
			set => SetProperty(ref _sharedFieldsLayer, value, nameof(SharedFieldsLayer));
		}

		/// <summary>
		/// Builds a new command object each time the property is read.
		/// </summary>
		public ICommand HelpCmd => new RelayCommand(() => FrameworkApplication.ShowHelpTopic("120001030"), true);

		#endregion

		#region Private Methods

		/// <summary>
		/// Resets PageIsValid to true and IsModified and IsInitialized to false before loading, so
		/// a repeat call starts from the same state. Any exception, including the two thrown here
		/// for no members and no range layers, is caught: PageIsValid becomes false, the message is
		/// traced and IsInitialized stays false.
		/// </summary>
		private async Task InitializeAsync()
		{
			try
			{
				PageIsValid = true;
				IsModified = false;
				IsInitialized = false;
				var members = GetMapMembers();
				if (members.Count < 1)
					throw new Exception("RangeViewModel - Initialize failed - MapMember not found");

				// Detaching first keeps the discarded model from updating IsModified through the
				// handler after it is replaced.
				if (_fieldInfoVM != null)
					_fieldInfoVM.PropertyChanged -= FieldInfoVM_PropertyChanged;
				Uninitialize();
				_fieldInfoVM = new RangeSliderFieldInfoViewModel(members);
				await _fieldInfoVM.Initialize();
				// The handler is attached only after Initialize completes, so changes raised while
				// loading do not set IsModified.
				_fieldInfoVM.PropertyChanged += FieldInfoVM_PropertyChanged;
				foreach (var member in members)
				{
					if (member != null)
					{
						var memberDefinition = GetMapMemberDefinition(member);
						// For a building scene layer only the first FeatureSceneLayer sub layer is
						// read, but it is recorded under the building layer's URI so
						// CommitAsyncInternal can match it to the parent member.
						if (memberDefinition is CIMBuildingSceneLayer)
						{
							//BuildingSceneLayers are CompositeLayer that contains FeatureSceneLayers
							//Get the FeatureSceneLayer and get the definition
							await LayerPropertiesManager.InitializeSubLayers(member as Layer);
							var featureSceneLayer = LayerPropertiesManager.SubLayers.OfType<FeatureSceneLayer>().FirstOrDefault();
							if (featureSceneLayer != null)
							{
								var featureDefinitionToModify = LayerPropertiesManager.GetLayerDefinitionToModify(featureSceneLayer) as CIMIndexedSceneLayer;
								if (featureDefinitionToModify != null)
								{
									_fieldInfoVM.UpdateFromLayerDefinition(featureDefinitionToModify, memberDefinition.URI);
								}
							}
						}
						else
							_fieldInfoVM.UpdateFromLayerDefinition(memberDefinition, memberDefinition.URI);
					}
				}

				// Zero means no member yielded a definition that the field info model turned into
				// a range layer.
				if (_fieldInfoVM.RangeLayers.Count() == 0)
					throw new Exception("RangeViewModel - Initialize failed - No valid fields found");

				// With no active map view, null is passed as the current ranges.
				var activeMapView = MappingModule.ActiveMapViewInternal;
				var ranges = activeMapView != null ? activeMapView.Controls.Ranges : null;
				_fieldInfoVM.UpdateFromLayerRanges(ranges);

				await _fieldInfoVM.SetAliasExpressionFields();

				if (_fieldInfoVM.RangeLayers.Count() == 1)
					SharedFieldsLayer = _fieldInfoVM.RangeLayers[0];
				// This counts range layers, not the map members gathered above.
				HasMultipleMembers = _fieldInfoVM.RangeLayers.Count() > 1;
				IsInitialized = true;
			}
			catch (Exception ex)
			{
				PageIsValid = false;
				System.Diagnostics.Trace.WriteLine("--- RangeViewModel : begin ---");
				System.Diagnostics.Trace.WriteLine(ex.Message);
				System.Diagnostics.Trace.WriteLine("--- RangeViewModel : end ---");
			}
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Entry point for layer pages; the stored manager decides which members are gathered and
		/// how their definitions are fetched and flagged.
		/// </summary>
		internal async Task InitializeAsync(LayerPropertiesManager layerPropertiesManager, bool isSingleMapMember,
			Action<bool> setInitialized, Action<bool> setModified, Action<bool> setValid)
		{
			_setInitialized = setInitialized;
			_setModified = setModified;
			_setValid = setValid;
			IsSingleMapMember = isSingleMapMember;
			LayerPropertiesManager = layerPropertiesManager;
			await InitializeAsync();
		}

		/// <summary>
		/// Entry point for standalone table pages; otherwise the same as the layer overload.
		/// </summary>
		internal async Task InitializeAsync(MapMemberPropertiesManager<StandaloneTable> tablePropertiesManager, bool isSingleMapMember,
						Action<bool> setInitialized, Action<bool> setModified, Action<bool> setValid)
		{
			_setInitialized = setInitialized;
			_setModified = setModified;
			_setValid = setValid;
			IsSingleMapMember = isSingleMapMember;
			TablePropertiesManager = tablePropertiesManager;
			await InitializeAsync();
		}

		/// <summary>
		/// Layers come before tables; the list is empty when neither manager is set or both hold no
		/// members.
		/// </summary>
		private List<MapMember> GetMapMembers()
		{
			var members = new List<MapMember>();
			if (LayerPropertiesManager?.Layers.Count > 0)
				members.AddRange(LayerPropertiesManager.Layers);
			if (TablePropertiesManager?.MapMembers.Count > 0)
				members.AddRange(TablePropertiesManager.MapMembers);
			return members;
		}


		/// <summary>
		/// Uses the layer manager for a Layer and the table manager for a StandaloneTable, and
		/// returns null when the member's type has no matching manager.
		/// </summary>
		private CIMDefinition GetMapMemberDefinition(MapMember mapMember)
		{
			if (LayerPropertiesManager != null)
			{
				var layer = mapMember as Layer;
				if (layer != null)
					return LayerPropertiesManager.GetLayerDefinitionToModify(layer);
			}
			if (TablePropertiesManager != null)
			{
				var table = mapMember as StandaloneTable;
				if (table != null)
					return TablePropertiesManager.GetMapMemberDefinitionToModify(table);
			}
			return null;
		}

		/// <summary>
		/// The layer manager wins when both are set, and only it is flagged then.
		/// </summary>
		private void SetDefinitionModified()
		{
			if (LayerPropertiesManager != null)
			{
				LayerPropertiesManager.LayerDefinitionModified = true;
				LayerPropertiesManager.LayerDrawingModified = true;
			}
			else if (TablePropertiesManager != null)
			{
				TablePropertiesManager.MapMemberDefinitionModified = true;
				TablePropertiesManager.SubtypeValueTablesDefinitionModified = true;
			}
		}

		/// <summary>
		/// Does nothing unless IsModified is true and initialization created a field info model.
		/// SetRangesToView runs before any definition is touched. Each member gets a fresh list
		/// built from the range layer whose URI matches its own; a member with no match receives an
		/// empty array and an empty active range name.
		/// </summary>
		internal async Task CommitAsyncInternal()
		{
			try
			{
				if (!IsModified || _fieldInfoVM == null)
					return;

				var members = GetMapMembers();
				if (members == null)
					return;

				await _fieldInfoVM.SetRangesToView();

				foreach (var member in members)
				{
					var rangeDefinitions = new List<CIMRangeDefinition>();
					string activeRangeName = String.Empty;

					var rangeLayer = _fieldInfoVM.RangeLayers.Where(tempRangeLayer => tempRangeLayer.URI == member.URI).FirstOrDefault();
					if (rangeLayer != null)
					{
						foreach (var rangeField in rangeLayer.RangeFields)
						{
							if (rangeField != null)
							{
								//FieldName will either be a single AttributeName, or a Field Alias name used in the AliasExpressionInfo
								var rangeDefinition = new CIMRangeDefinition();
								rangeDefinition.Name = rangeField.RangeName;
								rangeDefinition.FieldName = rangeField.FieldName;
								rangeDefinition.EndFieldName = rangeField.EndField?.FieldName;
								rangeDefinition.IsExclusion = rangeField.IsExclusion;
								// Unique values are kept only for irregular steps and written in
								// ascending order, e.g. step values {5, 1, 3} become [1, 3, 5].
								rangeDefinition.UniqueValues = rangeField.IrregularStep && rangeField.StepUniqueValues != null
																														? rangeField.StepUniqueValues.OrderBy(d => d).ToArray()
																														: null;
								// A range is written when at least one bound is set, so Min NaN
								// with Max 10 still produces a CIMRange with a NaN minimum.
								if (!double.IsNaN(rangeField.RangeMin) || !double.IsNaN(rangeField.RangeMax))
									rangeDefinition.CurrentRange = new CIMRange { Min = rangeField.RangeMin, Max = rangeField.RangeMax };
								if (!double.IsNaN(rangeField.ExtentMin) || !double.IsNaN(rangeField.ExtentMax))
									rangeDefinition.CustomFullExtent = new CIMRange { Min = rangeField.ExtentMin, Max = rangeField.ExtentMax };
								rangeDefinition.AliasExpressionInfo = rangeField.AliasExpression;
								rangeDefinitions.Add(rangeDefinition);
							}
						}

						// The active range name is copied only when the layer produced at least
						// one definition.
						if (rangeDefinitions.Count() > 0)
							activeRangeName = rangeLayer.ActiveRangeName;
					}

					var memberDefinition = GetMapMemberDefinition(member);

					// The type checks below are tried in turn on the same definition, and each
					// assignment gets its own array from ToArray.
					var featureLayer = memberDefinition as ICIMBasicFeatureLayer;
					if (featureLayer != null)
					{
						var baseTable = featureLayer.FeatureTable as CIMDisplayTable;
						if (baseTable != null)
						{
							baseTable.RangeDefinitions = rangeDefinitions.ToArray();
							baseTable.ActiveRangeName = activeRangeName;
						}
					}

					var rasterLayer = memberDefinition as CIMRasterLayer;
					if (rasterLayer != null)
					{
						if (rasterLayer != null)
						{
							rasterLayer.RangeDefinitions = rangeDefinitions.ToArray();
							rasterLayer.ActiveRangeName = activeRangeName;
						}
					}

					var mosaicLayer = memberDefinition as CIMMosaicLayer;
					if (mosaicLayer != null)
					{
						if (mosaicLayer != null)
						{
							mosaicLayer.RangeDefinitions = rangeDefinitions.ToArray();
							mosaicLayer.ActiveRangeName = activeRangeName;
						}
						// The mosaic's sub layers get the same definitions, feature sub layers on
						// their display table and raster sub layers directly; this step runs only
						// with a layer manager.
						if (LayerPropertiesManager != null)
						{
							await LayerPropertiesManager.InitializeSubLayers(member as Layer);
							var subLayers = LayerPropertiesManager.SubLayers;
							if (subLayers != null && subLayers.Count > 0)
							{
								foreach (var subLayer in subLayers)
								{
									var subLayerDefinition = LayerPropertiesManager.GetLayerDefinitionToModify(subLayer);
									if (subLayerDefinition is ICIMBasicFeatureLayer)
									{
										var subBaseTable = ((ICIMBasicFeatureLayer)subLayerDefinition).FeatureTable as CIMDisplayTable;
										if (subBaseTable != null)
										{
											subBaseTable.RangeDefinitions = rangeDefinitions.ToArray();
											subBaseTable.ActiveRangeName = activeRangeName;
										}
									}

									var subRasterLayer = subLayerDefinition as CIMRasterLayer;
									if (subRasterLayer != null)
									{
										subRasterLayer.RangeDefinitions = rangeDefinitions.ToArray();
										subRasterLayer.ActiveRangeName = activeRangeName;
									}
								}
							}
						}
					}

					// Standalone tables and indexed scene layers end this member's processing
					// here.
					var standaloneTable = memberDefinition as CIMStandaloneTable;
					if (standaloneTable != null)
					{
						standaloneTable.RangeDefinitions = rangeDefinitions.ToArray();
						standaloneTable.ActiveRangeName = activeRangeName;
						continue;
					}

					var indexedSceneLayer = memberDefinition as CIMIndexedSceneLayer;
					if (indexedSceneLayer != null)
					{
						indexedSceneLayer.RangeDefinitions = rangeDefinitions.ToArray();
						indexedSceneLayer.ActiveRangeName = activeRangeName;
						continue;
					}
					//BuildingSceneLayers are CompositeLayer that contains FeatureSceneLayers
					//Get the FeatureSceneLayer and get the definition
					else if (memberDefinition is CIMBuildingSceneLayer)
					{
						// Unlike initialization, which reads only the first FeatureSceneLayer,
						// every FeatureSceneLayer sub layer receives the definitions here.
						await LayerPropertiesManager.InitializeSubLayers(member as Layer);
						var subLayers = LayerPropertiesManager.SubLayers;
						if (subLayers != null && subLayers.Count > 0)
						{
							foreach (var subLayer in subLayers.OfType<FeatureSceneLayer>())
							{
								var featureDefinitionToModify = LayerPropertiesManager.GetLayerDefinitionToModify(subLayer) as CIMIndexedSceneLayer;
								if (featureDefinitionToModify != null)
								{
									featureDefinitionToModify.RangeDefinitions = rangeDefinitions.ToArray();
									featureDefinitionToModify.ActiveRangeName = activeRangeName;
								}
							}
						}
					}
				}

				// Reached only when every member was written without an exception; if one is
				// thrown, the manager stays unflagged, though definitions already changed for
				// earlier members keep their values.
				SetDefinitionModified();
				_fieldInfoVM.RangeWasEdited = false;
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine("--- RangeViewModel : begin ---");
				System.Diagnostics.Trace.WriteLine(ex.Message);
				System.Diagnostics.Trace.WriteLine("--- RangeViewModel : end ---");
			}
		}

		#endregion

		#region Privates

		/// <summary>
		/// Compares with the default equality comparer for T; when the values are equal nothing is
		/// stored or raised, and the result tells the caller whether a change happened.
		/// </summary>
		private bool SetProperty<T>(ref T backingField, T value, [CallerMemberName] string name = "")
		{
			bool valueChanged = !EqualityComparer<T>.Default.Equals(backingField, value);
			if (valueChanged)
			{
				backingField = value;
				NotifyPropertyChanged(name);
			}

			return valueChanged;
		}

		private void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		#region Event Handlers
		/// <summary>
		/// Copies the model's RangeWasEdited into IsModified, which also passes it on to the
		/// modified callback.
		/// </summary>
		private void FieldInfoVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(e.PropertyName == "RangeWasEdited")
				IsModified = _fieldInfoVM.RangeWasEdited;
		}
		#endregion
	}
}
