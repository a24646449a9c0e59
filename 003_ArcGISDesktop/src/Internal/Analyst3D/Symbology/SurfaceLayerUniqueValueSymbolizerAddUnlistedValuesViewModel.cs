/*
 * Lists the unique values that a surface layer's unique-value renderer of type T does not yet
 * show, lets the user select and re-symbolize them, and hands the chosen values back to the
 * previous symbology page. InitializeAsync queries the unlisted classes for the first renderer of
 * type T, builds one UniqueValueContainer with a preview bitmap per class, and records each
 * container's interop object in ContainerToInteropDict. The selection commands keep each
 * container's IsSelected flag and SelectedUniqueValues in step, under one lock that WPF binding
 * also takes. ShowSymbolSelector copies the selection into _symbolUpdatedUniqueValues and then
 * either toggles IsChangeColor for LAS renderers or opens a symbol picker, which reports back
 * through ApplySymbols. OK navigates back and passes the selected and user-added containers,
 * paired with their interops, to the parent page's view model.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using QuaneniaSoftware.Windows.Extensions;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization.Data;
using ArcGIS.Desktop.Internal.Analyst3D.Models;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.DesignView;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
	/// <summary>
	/// T selects which renderer is read from the layer in every lookup. The instance passes itself
	/// to the symbol picker page as the ISymbolApply target for the chosen symbols.
	/// </summary>
	internal class SurfaceLayerUniqueValueSymbolizerAddUnlistedValuesViewModel<T> : SymbolizerViewModelBase, ISymbolApply
																			   where T : CIMTinUniqueValueRenderer
	{
		#region Public properties

		/// <summary>
		/// Grid rows, grouped by their Heading property through the default collection view set up
		/// in InitializeAsync. Every change made in this class happens under
		/// _uniqueValuesCollectionLock.
		/// </summary>
		public ObservableCollection<UniqueValueContainer> UnlistedUniqueValuesCollection { get; } =
			new ObservableCollection<UniqueValueContainer>();

		/// <summary>
		/// Filled in InitializeAsync with one entry per queried class. User-added containers have
		/// no entry, so QuerySelectedValues pairs them with a null interop.
		/// </summary>
		public ConcurrentDictionary<UniqueValueContainer, IUniqueValueClassInterop> ContainerToInteropDict
		{
			get => _containerToInteropDict;
			private set => _containerToInteropDict = value;
		}

		/// <summary>
		/// Mirrors the grid's selection. The methods that replace its contents first reset
		/// IsSelected on the old items, so every item in it is expected to have IsSelected set to
		/// true.
		/// </summary>
		public ObservableCollection<UniqueValueContainer> SelectedUniqueValues
		{
			get => _selectedUniqueValues;
			set => SetProperty(ref _selectedUniqueValues, value, () => SelectedUniqueValues);
		}

		/// <summary>
		/// Focused single value. Label and value editing are enabled only while it is non-null and
		/// exactly one value is selected.
		/// </summary>
		public UniqueValueContainer SelectedUniqueValue
		{
			get => _selectedUniqueValue;
			set => SetProperty(ref _selectedUniqueValue, value, () => SelectedUniqueValue);
		}

		public bool IsChangeColor
		{
			get => _isChangeColor;
			set => SetProperty(ref _isChangeColor, value, () => IsChangeColor);
		}

		/// <summary>
		/// Changing the color triggers recoloring only once the view model is initialized. The
		/// returned task is discarded, so any failure shows only through the error state that
		/// SelectedColorChanged sets itself.
		/// </summary>
		public CIMColor SelectedColor
		{
			get => _selectedColor;
			set
			{
				if (SetProperty(ref _selectedColor, value, () => SelectedColor) && ViewModelInitialized)
				{
					_ = SelectedColorChanged();
				}
			}
		}

		#endregion

		#region Commands

		public System.Windows.Input.ICommand SelectedItemsCmd => _selectedItemsChangedCmd;
		/// <summary>
		/// The sender is the grid's selected-items list. The previous selection is always cleared
		/// first, so a null or empty sender leaves nothing selected. Each item is cast to
		/// UniqueValueContainer, so any other item type throws.
		/// </summary>
		internal void SelectedItemsChanged(object sender)
		{
			lock (_uniqueValuesCollectionLock)
			{
				if (!CanSelectedItemsChange())
				{
					return;
				}

				if (SelectedUniqueValues.Count > 0)
				{
					foreach (var selectedVal in SelectedUniqueValues)
					{
						selectedVal.IsSelected = false;
					}

					SelectedUniqueValues.Clear();
				}

				if (sender == null)
				{
					return;
				}

				var dataGrid = sender as System.Collections.IList;
				if ((dataGrid == null) || (dataGrid.Count == 0))
				{
					return;
				}

				foreach (UniqueValueContainer val in dataGrid)
				{
					val.IsSelected = true;
					SelectedUniqueValues.Add(val);
				}
			}
		}
		/// <summary>
		/// True as soon as the grid has one row.
		/// </summary>
		internal bool CanSelectedItemsChange()
		{
			if (UnlistedUniqueValuesCollection.Count < 1)
			{
				return false;
			}

			return true;
		}

		public System.Windows.Input.ICommand ClearSelectionCmd => _clearSelectedItemsCmd;
		/// <summary>
		/// Clears the grid's own selection when the sender is a DataGrid, then resets the flags and
		/// the mirrored selection, including the focused value.
		/// </summary>
		internal void ClearSelection(object sender)
		{
			lock (_uniqueValuesCollectionLock)
			{
				if (!CanClearSelection())
				{
					return;
				}

				var dataGrid = sender as DataGrid;
				dataGrid?.UnselectAll();
				foreach (UniqueValueContainer val in SelectedUniqueValues)
				{
					val.IsSelected = false;
				}

				SelectedUniqueValues.Clear();
				SelectedUniqueValue = null;
			}
		}
		public bool CanClearSelection()
		{
			if ((SelectedUniqueValues == null) || (SelectedUniqueValues.Count == 0))
			{
				return false;
			}

			return true;
		}

		public System.Windows.Input.ICommand AddNewValueCmd => _addNewValueCmd;
		internal async Task AddNewValue()
		{
			try
			{
				// Hack, "async void" not compatible with QuaneniaSoftware.Wpf.CurrentModernTheme.Windows.RelayCommand
				await Task.FromResult(0);
			}
			catch (Exception exc)
			{
				System.Diagnostics.Trace.WriteLine($"--- Symbology dock pane : begin ---");
				System.Diagnostics.Trace.WriteLine(exc.Message);
				System.Diagnostics.Trace.WriteLine($"--- Symbology dock pane : end ---");
				DockPaneErrorState = true;
				DockPaneErrorInfo = SurfaceLayerRendererRes.ErrorUpdateUniqueValue;
			}
		}
		/// <summary>
		/// For example, with one user-added row whose Value list is empty, this returns false until
		/// that row gets a value. With no user-added rows it returns true.
		/// </summary>
		internal bool CanAddNewValue()
		{
			// If more than one unsaved new value then user must give the value a value first.
			var newVals = UnlistedUniqueValuesCollection.Where(val => val.IsUserAdded);
			
			foreach(var val in newVals)
            {
				if ((val.Value == null) || (val.Value.Count == 0))
                {
					return false;
                }
            }
			return true;
		}

		public System.Windows.Input.ICommand RemoveUserAddedValueCmd => _removeUserAddedValueCmd;
		/// <summary>
		/// The error state is cleared before the check, so a disabled call still resets a previous
		/// error message.
		/// </summary>
		internal void RemoveUserAddedValue()
		{
			try
			{
				DockPaneErrorState = false;
				DockPaneErrorInfo = string.Empty;
				lock (_uniqueValuesCollectionLock)
				{
					if (!CanRemoveValue())
					{
						return;
					}

					foreach (UniqueValueContainer unVal in SelectedUniqueValues)
					{
						unVal.IsSelected = false;
					}

					// Iterates a copy, so the loop is unaffected if removing a row changes
					// SelectedUniqueValues.
					foreach (UniqueValueContainer unVal in SelectedUniqueValues.ToList())
					{
						UnlistedUniqueValuesCollection.Remove(unVal);
					}
					
					SelectedUniqueValues.Clear();
					SelectedUniqueValue = null;
				}
			}
			catch (Exception exc)
			{
				System.Diagnostics.Trace.WriteLine($"--- Symbology dock pane : begin ---");
				System.Diagnostics.Trace.WriteLine(exc.Message);
				System.Diagnostics.Trace.WriteLine($"--- Symbology dock pane : end ---");
				DockPaneErrorState = true;
				DockPaneErrorInfo = SurfaceLayerRendererRes.ErrorUpdateUniqueValue;
			}
		}
		/// <summary>
		/// Queried rows cannot be removed. A single non-user-added value in the selection disables
		/// removal for the whole selection.
		/// </summary>
		internal bool CanRemoveValue()
		{
			if (!IsDataGridInitialized() || (SelectedUniqueValues.Count < 1))
			{
				return false;
			}

			foreach (UniqueValueContainer val in SelectedUniqueValues)
			{
				if (!val.IsUserAdded)
				{
					return false;
				}
			}

			return true;
		}

		public System.Windows.Input.ICommand EditCellLabelCmd => _editCellLabelCmd;
		/// <summary>
		/// The sender may be the DataGrid itself or a BindingProxy whose Data holds it. Any other
		/// sender does nothing.
		/// </summary>
		internal void EditCellLabel(object sender)
		{
			if ((sender == null) || (!CanEditCellLabel()))
			{
				return;
			}

			DataGrid dataGrid = sender as DataGrid;
			if (dataGrid == null)
			{
				var args = sender as BindingProxy;
				if (args != null)
				{
					dataGrid = args.Data as DataGrid;
				}

				if (dataGrid == null)
				{
					return;
				}
			}

			// Exactly three selected cells, together with the single selected value that
			// CanEditCellLabel requires, are that row's cells. The third one is made current and
			// put into edit mode.
			if ((dataGrid.SelectedCells == null) || (dataGrid.SelectedCells.Count != 3))
			{
				return;
			}

			dataGrid.CurrentCell = dataGrid.SelectedCells[2];
			dataGrid.BeginEdit();
		}
		internal bool CanEditCellLabel()
		{
			if (!IsDataGridInitialized() || (SelectedUniqueValues.Count != 1) || (SelectedUniqueValue == null))
			{
				return false;
			}

			return true;
		}

		public System.Windows.Input.ICommand EditCellSymbolCmd => _editCellSymbolCmd;
		/// <summary>
		/// The sender is only checked for null. The symbol selector works on SelectedUniqueValues.
		/// </summary>
		internal async Task EditCellSymbol(object sender)
		{
			if ((sender == null) || (!CanEditCellSymbol()))
			{
				return;
			}

			await ShowSymbolSelector();
		}
		public bool CanEditCellSymbol()
		{
			if (!IsDataGridInitialized() || (SelectedUniqueValues.Count == 0))
			{
				return false;
			}

			return true;
		}

		public System.Windows.Input.ICommand EditCellValueCmd => _editCellValueCmd;
		/// <summary>
		/// Same sender handling as EditCellLabel, but this edits the second selected cell. Only
		/// user-added values may have their value edited, which CanEditCellValue enforces.
		/// </summary>
		public void EditCellValue(object sender)
		{
			if ((sender == null) || (!CanEditCellValue()))
			{
				return;
			}

			
			DataGrid dataGrid = sender as DataGrid;
			if (dataGrid == null)
			{
				var args = sender as BindingProxy;
				if (args != null)
				{
					dataGrid = args.Data as DataGrid;
				}

				if (dataGrid == null)
				{
					return;
				}
			}

			if ((dataGrid.SelectedCells == null) || (dataGrid.SelectedCells.Count != 3))
			{
				return;
			}

			dataGrid.CurrentCell = dataGrid.SelectedCells[1];
			dataGrid.BeginEdit();
		}
		public bool CanEditCellValue()
		{
			if (!IsDataGridInitialized() || (SelectedUniqueValues.Count != 1) || (SelectedUniqueValue == null) || !SelectedUniqueValue.IsUserAdded)
			{
				return false;
			}
			
			return true;
		}

		public System.Windows.Input.ICommand ShowSymbolSelectorCmd => _showSymbolSelectorCmd;
		/// <summary>
		/// Error state is reset, the renderer of type T is looked up again, and the current
		/// selection is copied into _symbolUpdatedUniqueValues. That copy is the order ApplySymbols
		/// relies on when it matches returned symbols by index.
		/// </summary>
		public async Task ShowSymbolSelector()
		{
			try
			{
				DockPaneErrorState = false;
				DockPaneErrorInfo = string.Empty;
				if (!CanShowSymbolSelector())
				{
					return;
				}

				var contentProvider = SurfaceLayerRendererUtils.GetLayerSymbologyContentProvider(SelectedLayer);
				if (contentProvider == null)
				{
					throw new Exception("ShowSymbolPicker : GetLayerSymbologyContentProvider returned null");
				}

				var sl = SelectedLayer as SurfaceLayer;
				if (sl == null)
				{
					throw new Exception("ShowSymbolPicker : SelectedLayer is not a surface layer");
				}

				var uniqueValueSymbolizer = await SurfaceLayerSymbolizerHelper.GetFirstRendererOfType<T>(sl)
														as CIMTinUniqueValueRenderer;
				if (uniqueValueSymbolizer == null)
				{
					throw new Exception("ShowSymbolPicker : Unique value symbolizer is null");
				}

				_symbolUpdatedUniqueValues.Clear();
				foreach (var unVal in SelectedUniqueValues)
				{
					_symbolUpdatedUniqueValues.Add(unVal);
				}
				
				// LAS renderers are recolored rather than given new symbols. IsChangeColor is set
				// to false and then to true, so a change to true is raised even if it was already
				// true.
				if (uniqueValueSymbolizer is CIMLASUniqueValueRenderer)
				{
					IsChangeColor = false;
					IsChangeColor = true;
				}
				else
				{
					// One symbol XML per selected value, in selection order, is passed to the
					// picker.
					var symbolsXml = new List<string>();
					foreach (UniqueValueContainer uniqueVal in SelectedUniqueValues)
					{
						symbolsXml.Add(uniqueVal.SymbolReferenceXML);
					}

					if (symbolsXml.Count == 0)
					{
						throw new Exception("Show symbol picker check logic");
					}

					// The point symbol type matches the RendererTarget.Point passed to the base
					// constructor.
					var styleItemType = StyleItemType.PointSymbol;
					await contentProvider.ShowSymbolPickerPage(this, styleItemType, SymbolViewingMode, symbolsXml);
				}

				// Rebuilds the selection from the copy and makes its first item the focused value,
				// so the updated values stay selected for the OK step.
				lock (_uniqueValuesCollectionLock)
				{
					// Select updated symbols again.
					if (_symbolUpdatedUniqueValues.Count > 0)
					{
						SelectedUniqueValue = _symbolUpdatedUniqueValues[0];
					}
					SelectedUniqueValues.Clear();
					foreach (var unVal in _symbolUpdatedUniqueValues)
					{
						unVal.IsSelected = true;
						SelectedUniqueValues.Add(unVal);
					}
				}	
			}
			catch (Exception exc)
			{
				System.Diagnostics.Trace.WriteLine($"--- Symbology dock pane : begin ---");
				System.Diagnostics.Trace.WriteLine(exc.Message);
				System.Diagnostics.Trace.WriteLine($"--- Symbology dock pane : end ---");
				DockPaneErrorState = true;
			}
		}
		public bool CanShowSymbolSelector()
		{
			if (!IsDataGridInitialized() || (SelectedUniqueValues.Count == 0))
			{
				return false;
			}

			return true;
		}

		public System.Windows.Input.ICommand OnOkPressedCmd => _onOKPressedCmd;
		/// <summary>
		/// Validates the layer, renderer and parent page view model, navigates back, and only then
		/// collects the values and adds them to the parent. A failure at any step is only traced.
		/// </summary>
		internal async Task OnOKPressedCmd()
		{
			try
			{
				if (!CanPressOK())
				{
					return;
				}

				var contentProvider = SurfaceLayerRendererUtils.GetLayerSymbologyContentProvider(SelectedLayer);
				if (contentProvider == null)
				{
					throw new Exception("OnOKPressedCmd : GetLayerSymbologyContentProvider returned null");
				}

				var sl = SelectedLayer as SurfaceLayer;
				if (sl == null)
				{
					throw new Exception("OnOKPressedCmd : SelectedLayer is not a surface layer");
				}

				var uniqueValueSymbolizer = await SurfaceLayerSymbolizerHelper.GetFirstRendererOfType<T>(sl)
														as CIMTinUniqueValueRenderer;
				if (uniqueValueSymbolizer == null)
				{
					throw new Exception("ShowSymbolPicker : Unique value symbolizer is null");
				}

				// The previous page must be the unique-value symbolizer view model for the same T,
				// otherwise nothing is added.
				var parentSymbolizerPageViewModel = contentProvider.GetPreviousPageViewModel()
				as SurfaceLayerUniqueValueSymbolizerViewModel<T>;
				if (parentSymbolizerPageViewModel == null)
				{
					throw new Exception(
						"COnOKPressedCmd : annot find parent unique value symbolizer view model");
				}

				await contentProvider.ShowPreviousPage();
				// QuerySelectedValues also clears IsSelected on the selected containers it
				// returns.
				List<Tuple<UniqueValueContainer, IUniqueValueClassInterop>> selectedValues =
																				QuerySelectedValues();
				await parentSymbolizerPageViewModel.AddUniqueValues(selectedValues);
			}
			catch (Exception exc)
			{				
				System.Diagnostics.Trace.WriteLine($"--- Symbology dock pane : begin ---");
				System.Diagnostics.Trace.WriteLine(exc.Message);
				System.Diagnostics.Trace.WriteLine($"--- Symbology dock pane : end ---");
			}
		}
		/// <summary>
		/// Any user-added row enables OK whatever the selection. Otherwise there must be a
		/// selection with no row being edited. For example, with no user-added rows and two
		/// selected values, one of them with IsEditing set, this returns false.
		/// </summary>
		internal bool CanPressOK()
		{
			// If more than one unsaved new value then user must give the value a value first.
			if (UnlistedUniqueValuesCollection.Any(p => p.IsUserAdded))
			{
				return true;
			}

			if (SelectedUniqueValues.Count == 0)
			{
				return false;
			}

			if (SelectedUniqueValues.Any(val => val.IsEditing))
			{
				return false;
			}
			return true;
		}

		public System.Windows.Input.ICommand OnCancelPressedCmd => _onCancelPressedCmd;
		/// <summary>
		/// Dispose(false) disconnects the commands and clears the collections before navigating
		/// back.
		/// </summary>
		internal async Task OnCancelPressed()
		{
			Dispose(false);
			await Back();
		}

		public System.Windows.Input.ICommand BackCmd => _backCmd;
		/// <summary>
		/// Failures, including a missing content provider, are only traced.
		/// </summary>
		internal async Task Back()
		{
			try
			{
				var contentProvider = SurfaceLayerRendererUtils.GetLayerSymbologyContentProvider(SelectedLayer);
				if (contentProvider == null)
				{
					throw new Exception("Cannot find symbology dock pane");
				}

				await contentProvider.ShowPreviousPage();
			}
			catch (Exception exc)
			{
				System.Diagnostics.Trace.WriteLine($"--- Symbology dock pane : begin ---");
				System.Diagnostics.Trace.WriteLine(exc.Message);
				System.Diagnostics.Trace.WriteLine($"--- Symbology dock pane : end ---");
			}
		}

		public System.Windows.Input.ICommand SymbolImageClickedCmd => _symbolImageClickedCmd;
		/// <summary>
		/// The sender is the clicked row's container. It becomes the only selected and focused
		/// value before the symbol selector opens, and any exception is discarded without a trace.
		/// </summary>
		internal async Task SymbolImageClicked(object sender)
		{
			try
			{
				var uniqueValue = sender as UniqueValueContainer;
				if ((uniqueValue == null) || (!CanClickSymbolImage()))
				{
					await Task.FromResult(0);
					return;
				}

				lock (_uniqueValuesCollectionLock)
				{
					foreach (var val in SelectedUniqueValues)
					{
						val.IsSelected = false;
					}

					uniqueValue.IsSelected = true;
					SelectedUniqueValue = uniqueValue;
					SelectedUniqueValues.Clear();
					SelectedUniqueValues.Add(uniqueValue);
				}

				await ShowSymbolSelector();
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// Requires an initialized view model, at least one row, and a selected layer that belongs
		/// to a map.
		/// </summary>
		internal bool CanClickSymbolImage()
		{
			if (!ViewModelInitialized || (UnlistedUniqueValuesCollection == null) || (UnlistedUniqueValuesCollection.Count == 0) ||
				(SelectedLayer == null) || (SelectedLayer.Map == null))
			{
				return false;
			}

			return true;
		}

		public System.Windows.Input.ICommand SelectAllValuesCmd => _selectAllValuesCmd;
		/// <summary>
		/// Replaces the current selection with every row, in grid order.
		/// </summary>
		internal void SelectAllValues()
		{
			lock (_uniqueValuesCollectionLock)
			{
				if (!CanSelectAllValues())
				{
					return;
				}

				if (SelectedUniqueValues.Count > 0)
				{
					foreach (var val in SelectedUniqueValues)
					{
						val.IsSelected = false;
					}

					SelectedUniqueValues.Clear();
				}

				foreach (var val in UnlistedUniqueValuesCollection)
				{
					val.IsSelected = true;
					SelectedUniqueValues.Add(val);
				}
			}
		}
		public bool CanSelectAllValues()
		{
			if (!ViewModelInitialized || (UnlistedUniqueValuesCollection.Count == 0))
			{
				return false;
			}

			return true;
		}

		#endregion

		#region Concstructor/Destructor 

		/// <summary>
		/// EnableCollectionSynchronization makes WPF take _uniqueValuesCollectionLock when it reads
		/// these collections from another thread. Every mutation here therefore locks the same
		/// object. Each command is bound to its action and its matching Can* predicate.
		/// </summary>
		public SurfaceLayerUniqueValueSymbolizerAddUnlistedValuesViewModel(Layer selectedLayer) :
																		base(selectedLayer, RendererTarget.Point)
		{
			BindingOperations.EnableCollectionSynchronization(UnlistedUniqueValuesCollection,
														_uniqueValuesCollectionLock);
			BindingOperations.EnableCollectionSynchronization(SelectedUniqueValues, _uniqueValuesCollectionLock);
			BindingOperations.EnableCollectionSynchronization(ContainerToInteropDict, _uniqueValuesCollectionLock);
			BindingOperations.EnableCollectionSynchronization(_symbolUpdatedUniqueValues, _uniqueValuesCollectionLock);
			_selectedItemsChangedCmd = new RelayCommand(sender => SelectedItemsChanged(sender),
													() => CanSelectedItemsChange(), true, true);
			_clearSelectedItemsCmd = new RelayCommand(sender => ClearSelection(sender),
													 () => CanClearSelection(), true, true);
			_addNewValueCmd = new RelayCommand(async () => await AddNewValue(), () => CanAddNewValue(), true, true);
			_removeUserAddedValueCmd = new RelayCommand(() => RemoveUserAddedValue(), () => CanRemoveValue(), true, true);
			_editCellLabelCmd = new RelayCommand(sender => EditCellLabel(sender), () => CanEditCellLabel(), true, true);
			_editCellSymbolCmd = new RelayCommand(async sender => await EditCellSymbol(sender),
												 () => CanEditCellSymbol(), true, true);
			_editCellValueCmd = new RelayCommand(sender => EditCellValue(sender), () => CanEditCellValue(), true, true);
			_showSymbolSelectorCmd = new RelayCommand(async () => await ShowSymbolSelector(),
													 () => CanShowSymbolSelector(), true, true);
			_onOKPressedCmd = new RelayCommand(async () => await OnOKPressedCmd(), () => CanPressOK(), true, true);
			_onCancelPressedCmd = new RelayCommand(async () => await OnCancelPressed(), () => true, true, true);
			_backCmd = new RelayCommand(async () => await Back(), () => true, true, true);
			_symbolImageClickedCmd = new RelayCommand(async sender => await SymbolImageClicked(sender),
													 () => CanClickSymbolImage(), true, true);
			_selectAllValuesCmd = new RelayCommand(() => SelectAllValues(), () => CanSelectAllValues(), true, true);
		}

		~SurfaceLayerUniqueValueSymbolizerAddUnlistedValuesViewModel()
		{
			Dispose(true);
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Steps run in order: reset errors and IsChangeColor, resolve the layer and renderer with
		/// its index, query the unlisted classes for that index and renderer type, and clear old
		/// state under the lock. The containers are then built and grouping is applied.
		/// ViewModelInitialized is set only when all steps succeed, so after a failure the checks
		/// that need it stay false and SelectedColor changes are ignored.
		/// </summary>
		public override async Task InitializeAsync(string identifier = null)
		{
			try
			{
				DockPaneErrorState = false;
				DockPaneErrorInfo = string.Empty;

				IsChangeColor = false;
				if (SelectedLayer == null)
				{
					throw new Exception("InitializeAsync : SelectedLayer cannot be null");
				}

				var sl = SelectedLayer as SurfaceLayer;
				if (sl == null)
				{
					throw new Exception("InitializeAsync : SelectedLayer is not a surface layer");
				}

				var (renderer, symbolizerIdx) = await SurfaceLayerSymbolizerHelper.GetFirstRendererAndIndexOfType<T>(sl);
				var uniqueValueSymbolizer = renderer as CIMTinUniqueValueRenderer;
				if (uniqueValueSymbolizer == null)
				{
					throw new Exception("InitializeAsync : Unique value symbolizer is null");
				}

				var unlistedUniqueValuesView = CollectionViewSource.GetDefaultView(UnlistedUniqueValuesCollection);
				if (unlistedUniqueValuesView == null)
				{
					throw new Exception("InitializeAsync: CollectionViewSource.GetDefaultView returned null");
				}

				string rendererType = SurfaceLayerUtils.GetRendererTypeStringFromRenderer(uniqueValueSymbolizer);
				if (rendererType == null)
				{
					throw new Exception("InitializeAsync: 'uniqueValueSymbolizer' is a unknown renderer.");
				}

				// The symbolizer index identifies which renderer on the layer the unlisted classes
				// are computed for.
				var unlistedUVClasses =
				await ArcGIS.Desktop.Analyst3D.Analyst3DModule.InternalQuerySurfaceLayerUnlistedUniqueValues(
																Project.Current.GetID(), SelectedLayer.URI,
																symbolizerIdx, rendererType,
																Progressor.None);
				lock (_uniqueValuesCollectionLock)
				{
					ContainerToInteropDict.Clear();
					SelectedUniqueValues.Clear();
					UnlistedUniqueValuesCollection.Clear();
					SelectedUniqueValue = null;
				}

				var colorMgmtSettings = Utilities.GetColorManagementSettingsFromActiveView();
				if (unlistedUVClasses != null)
				{
					// Schema labels and colors are written into the interop objects before the
					// containers are built, so both the labels and the previews below reflect
					// them.
					if (rendererType == "CIMLASUniqueValueRenderer_ClassCode")
					{
						await UpdateUnlistedUVsWithLasSchema(unlistedUVClasses);
					}

					var unlistedUVs = new List<UniqueValueContainer>(unlistedUVClasses.Length);
					foreach (var uvc in unlistedUVClasses)
					{
						// Each preview is generated at 16 by 20 using the active view's color
						// management settings.
						var symbolPatchBmp = await ((IInternalMap)SelectedLayer.Map).MapSymbolizer.
													GenerateSymbolPreviewAsync(uvc.GetSymbolXML(), 16, 20,
																			   colorMgmtSettings, 0, Progressor.None);
						var uvcContainer = new UniqueValueContainer(uvc.GetLabel(), string.Empty,
																   SymbolizerUtils.
																	GetUniqueValuesFromUniqueValueInterop(uvc.GetValue()), 
																   string.Empty, 0,
																   BitmapUtil.CreateBitmapFromPatchHandle(symbolPatchBmp), null, false, true);
						uvcContainer.SymbolReferenceXML = uvc.GetSymbolXML();
						unlistedUVs.Add(uvcContainer);
						_containerToInteropDict.TryAdd(uvcContainer, uvc);
					}

					// All containers are added in one range under the lock, rather than one at a
					// time.
					lock (_uniqueValuesCollectionLock)
					{
						UnlistedUniqueValuesCollection.AddRange(unlistedUVs);
					}

					// Grouping by Heading is what SelectedColorChanged later checks when it
					// expects exactly one group.
					unlistedUniqueValuesView.GroupDescriptions.Clear();
					unlistedUniqueValuesView.GroupDescriptions.Add(new PropertyGroupDescription("Heading"));
				}
				await base.InitializeAsync();
				ViewModelInitialized = true;
			}
			catch (Exception exc)
			{
				System.Diagnostics.Trace.WriteLine($"--- Symbology dock pane : begin ---");
				System.Diagnostics.Trace.WriteLine(exc.Message);
				System.Diagnostics.Trace.WriteLine($"--- Symbology dock pane : end ---");
			}
		}

		/// <summary>
		/// Only LasDatasetLayer instances are updated. The schema is loaded and applied inside
		/// QueuedTask.Run. An interop is relabeled only when its value has exactly one field with
		/// exactly one integer string found in the schema's label set. For example, a value of
		/// ["2"] with class 2 in the label set gets that class's label, and its symbol XML is
		/// recolored when the class has a drawing color.
		/// </summary>
		private async Task UpdateUnlistedUVsWithLasSchema(IUniqueValueClassInterop[] unlistedUVClasses)
		{
			var lasLayer = SelectedLayer as LasDatasetLayer;
			if (lasLayer == null)
            {
				return;
            }

			await QueuedTask.Run(() => {
				var lasSchema = LasSchemaService.Manager.LoadSchemaForLasLayer(lasLayer);
				var labelSet = lasSchema?.GetLabelSetAsDictionary();
				if ((labelSet == null) || (labelSet.Count == 0))
                {
					return;
                }

				// valid for uv interops
				foreach (var uvInterop in unlistedUVClasses)
				{
					var fieldValues = SymbolizerUtils.GetUniqueValuesFromUniqueValueInterop(uvInterop.GetValue());
					if ((fieldValues == null) || (fieldValues.Count != 1))
						continue;
					string lasClassCodeString = fieldValues[0]?.Values?.Count == 1 ? fieldValues[0].Values[0] : null;

					if ((lasClassCodeString != null) && (int.TryParse(lasClassCodeString, out int lasClassCode)) &&
						(labelSet.TryGetValue(lasClassCode, out var lasClassLabel)))
					{
						uvInterop.SetLabel(LasSchemaUtilities.CreateLabelForRenderer(lasClassLabel));

						// apply color to symbol
						var color = lasClassLabel.DrawingColor;
						if (!color.IsEmpty)
						{
							// The symbol XML is deserialized, recolored and serialized again. If
							// deserialization yields null, the original XML is kept.
							var symbolReference = XmlUtil.DeserializeXML<CIMSymbolReference>(uvInterop.GetSymbolXML(), false);

							if (symbolReference != null)
							{
								LasSchemaUtilities.ApplyColorToLasCIMSymbol(color, symbolReference);
								string symbolsXmlFinal = XmlUtil.ToXml<CIMSymbolReference>(symbolReference);

								uvInterop.SetSymbolXML(symbolsXmlFinal);
							}
						}

					}
				}
				return;
			});
			return;
		}

		/// <summary>
		/// A view model that is already disposed is not disposed again. The finalizer passes true,
		/// which skips the managed cleanup, so commands and collections are only touched when
		/// called with false.
		/// </summary>
		public override void Dispose(bool garbageCollector)
		{
			if (Disposed)
			{
				return;
			}

			if (!garbageCollector)
			{
				_addNewValueCmd.Disconnect();
				_clearSelectedItemsCmd.Disconnect();
				_selectedItemsChangedCmd.Disconnect();
				_removeUserAddedValueCmd.Disconnect();
				_editCellLabelCmd.Disconnect();
				_editCellSymbolCmd.Disconnect();
				_editCellValueCmd.Disconnect();
				_showSymbolSelectorCmd.Disconnect();
				_onOKPressedCmd.Disconnect();
				_onCancelPressedCmd.Disconnect();
				_symbolImageClickedCmd.Disconnect();
				_selectAllValuesCmd.Disconnect();

				// Cleared under the lock because bindings may be reading these collections.
				lock (_uniqueValuesCollectionLock)
				{
					ContainerToInteropDict.Clear();
					SelectedUniqueValues.Clear();
					UnlistedUniqueValuesCollection.Clear();
				}

				SelectedUniqueValue = null;
				DockPaneErrorState = false;
				DockPaneErrorInfo = string.Empty;
				IsChangeColor = false;
			}

			// Call base
			base.Dispose(garbageCollector);
		}

		#endregion

		#region Private methods

		private bool UniqueValueRendererHasOnlyDefaultValue(CIMUniqueValueRenderer uniqueValueRenderer)
		{
			return false;
		}

		/// <summary>
		/// A non-empty row collection counts as an initialized grid for the Can* checks.
		/// </summary>
		private bool IsDataGridInitialized()
		{
			if (UnlistedUniqueValuesCollection.Count < 1)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Selected values come first, in selection order. Each is paired with its interop, or with
		/// null when it is user-added or has no mapping, since TryGetValue leaves the output at its
		/// default. User-added rows that are not selected are then appended with null. For example,
		/// with Q1 and U1 selected and U1 and U2 user-added, the result is (Q1, its interop), (U1,
		/// null), (U2, null).
		/// </summary>
		private List<Tuple<UniqueValueContainer, IUniqueValueClassInterop>> QuerySelectedValues()
		{
			var selectedValues = new List<Tuple<UniqueValueContainer, IUniqueValueClassInterop>>();
			lock(_uniqueValuesCollectionLock)
            {
				foreach (UniqueValueContainer val in SelectedUniqueValues)
				{
					val.IsSelected = false;
					if (val.IsUserAdded)
					{
						selectedValues.Add(new Tuple<UniqueValueContainer, IUniqueValueClassInterop>(val, null));
					}
					else
					{
						ContainerToInteropDict.TryGetValue(val, out IUniqueValueClassInterop interop);
						selectedValues.Add(new Tuple<UniqueValueContainer, IUniqueValueClassInterop>(val, interop));
					}
				}

				foreach (UniqueValueContainer val in UnlistedUniqueValuesCollection.Where(p => p.IsUserAdded))
				{
					if (!selectedValues.Select(p => p.Item1).Contains(val))
                    {
						selectedValues.Add(new Tuple<UniqueValueContainer, IUniqueValueClassInterop>(val, null));
                    }
				}
            }
			return selectedValues;
		}

		/// <summary>
		/// Runs only for LAS renderers. The grid view must have exactly one group. For each
		/// selected value, the color is applied to its symbol, the result is serialized back into
		/// SymbolReferenceXML, and its preview is regenerated at the same 16 by 20 size used in
		/// InitializeAsync.
		/// </summary>
		private async Task SelectedColorChanged()
		{
			try
			{
				if (!ViewModelInitialized)
				{
					await Task.FromResult(0);
					return;
				}

				var sl = SelectedLayer as SurfaceLayer;
				if (sl == null)
				{
					throw new Exception("SelectedColorChanged : SelectedLayer is not a surface layer");
				}

				var uniqueValueSymbolizer = await SurfaceLayerSymbolizerHelper.GetFirstRendererOfType<T>(sl);
				if (uniqueValueSymbolizer == null)
				{
					throw new Exception("SelectedColorChanged : Unique value symbolizer is null");
				}

				if (!(uniqueValueSymbolizer is CIMLASUniqueValueRenderer))
				{
					return;
				}

				var unlistedUniqueValuesView = CollectionViewSource.GetDefaultView(UnlistedUniqueValuesCollection);
				if (unlistedUniqueValuesView == null)
				{
					throw new Exception("SelectedColorChanged : CollectionViewSource.GetDefaultView returned null");
				}

				if (unlistedUniqueValuesView.Groups == null)
				{
					throw new Exception("SelectedColorChanged : CollectionViewSource.GetDefaultView Groups returned null");
				}

				if (unlistedUniqueValuesView.Groups.Count != 1)
				{
					throw new Exception("SelectedColorChanged : CollectionViewSource.GetDefaultView Groups count is not l");
				}

				var colorMgmtSettings = Utilities.GetColorManagementSettingsFromActiveView();

				foreach (var valueContainer in SelectedUniqueValues)
				{
					var reference = await Util.DeserializeCIMObjectAsync<CIMSymbolReference>(valueContainer.SymbolReferenceXML);
					if (reference != null)
					{
                        SymbolUtil.ApplySymbolColor(reference.Symbol, false, SelectedColor);

						valueContainer.SymbolReferenceXML = await reference.SerializeCIMObjectAsync();

						var symbolPatchBmp = await ((IInternalMap)SelectedLayer.Map).MapSymbolizer.
													GenerateSymbolPreviewAsync(valueContainer.SymbolReferenceXML,
																			   16, 20, colorMgmtSettings, 0,
																			   Progressor.None);
						valueContainer.SymbolImage = BitmapUtil.CreateBitmapFromPatchHandle(symbolPatchBmp);
					}
				}
			}
			catch (Exception exc)
			{
				System.Diagnostics.Trace.WriteLine($"--- Symbology dock pane : begin ---");
				System.Diagnostics.Trace.WriteLine(exc.Message);
				System.Diagnostics.Trace.WriteLine($"--- Symbology dock pane : end ---");
				DockPaneErrorState = true;
				DockPaneErrorInfo = SurfaceLayerRendererRes.ErrorUpdateUniqueValue;
			}
		}

		#endregion

		#region ISymbols implementation

		/// <summary>
		/// The symbols are matched by index with _symbolUpdatedUniqueValues, the selection copy
		/// made in ShowSymbolSelector, so the counts must be equal. For example, three selected
		/// values require exactly three XML strings. If deserializing an entry fails partway, the
		/// earlier containers keep their new symbols.
		/// </summary>
		async Task ISymbolApply.ApplySymbols(List<string> symbolsXml)
		{
			try
			{
				DockPaneErrorState = false;
				DockPaneErrorInfo = string.Empty;
				if ((!ViewModelInitialized) || _symbolUpdatedUniqueValues.Count == 0)
				{
					throw new Exception("ApplySymbols failed");
				}

				if ((symbolsXml == null) || (_symbolUpdatedUniqueValues.Count == 0) ||
					(symbolsXml.Count != _symbolUpdatedUniqueValues.Count))
				{
					throw new Exception("ApplySymbols : Bad symbol count");
				}

				if (CollectionViewSource.GetDefaultView(UnlistedUniqueValuesCollection) == null)
				{
					throw new Exception("ApplySymbol : CollectionViewSource.GetDefaultView returned null");
				}

				var idx = 0;
				SelectedUniqueValue = null;

				var colorMgmtSettings = Utilities.GetColorManagementSettingsFromActiveView();

				// We need to keep _symbolUpdatedUniqueValues selected so we can update
				// the preceeding UV layer after pressing OK.
				foreach (var valueContainer in _symbolUpdatedUniqueValues)
				{
					// Deserializing validates the entry and supplies the object for the preview.
					// The stored XML is the unmodified input string.
					var reference = await Util.DeserializeCIMObjectAsync<CIMSymbolReference>(symbolsXml[idx]);
					if (reference == null)
					{
						throw new Exception("ApplySymbols : DeserializeXMLEx failed");
					}

					valueContainer.IsSelected = true;

					valueContainer.SymbolReferenceXML = symbolsXml[idx];

					IPreviewBufferInterop item = await Analyst3DModule.MappingInternal.
												InternalGeneratePreviewBufferFromSymbol(reference,
																						new PatchShapeArgs(), false,
																						colorMgmtSettings, 0,
																						Progressor.None);
					// A missing or empty preview buffer leaves the old image in place.
					if ((item != null) && (item.GetSize() != 0))
					{
						valueContainer.SymbolImage = BitmapUtil.CreateBitmapFromBuffer(item.GetBuffer(), item.GetSize());
						// Freezing makes the bitmap read-only, so WPF can use it from other
						// threads.
						valueContainer.SymbolImage.Freeze();
					}
										
					idx++;
				}
			}
			catch (Exception exc)
			{
				System.Diagnostics.Trace.WriteLine($"--- Symbology dock pane : begin ---");
				System.Diagnostics.Trace.WriteLine(exc.Message);
				System.Diagnostics.Trace.WriteLine($"--- Symbology dock pane : end ---");
				DockPaneErrorState = true;
				DockPaneErrorInfo = SurfaceLayerRendererRes.ErrorUpdateUniqueValue;
			}
		}

		#endregion

		#region Private fields

		// Backing fields
		private UniqueValueContainer _selectedUniqueValue = null;
		private ObservableCollection<UniqueValueContainer> _selectedUniqueValues =
																new ObservableCollection<UniqueValueContainer>();
		private bool _isChangeColor;
		private CIMColor _selectedColor = null;

		// Commands
		private readonly RelayCommand _addNewValueCmd;
		private readonly RelayCommand _selectedItemsChangedCmd;
		private readonly RelayCommand _clearSelectedItemsCmd;
		private readonly RelayCommand _removeUserAddedValueCmd;
		private readonly RelayCommand _editCellLabelCmd;
		private readonly RelayCommand _editCellSymbolCmd;
		private readonly RelayCommand _editCellValueCmd;
		private readonly RelayCommand _showSymbolSelectorCmd;
		private readonly RelayCommand _onOKPressedCmd;
		private readonly RelayCommand _onCancelPressedCmd;
		private readonly RelayCommand _backCmd;
		private readonly RelayCommand _symbolImageClickedCmd;
		private readonly RelayCommand _selectAllValuesCmd;

		private ConcurrentDictionary<UniqueValueContainer, IUniqueValueClassInterop> _containerToInteropDict =
						new ConcurrentDictionary<UniqueValueContainer, IUniqueValueClassInterop>();
		/// <summary>
		/// Selection copy shared by ShowSymbolSelector and ApplySymbols. Its order defines which
		/// returned symbol goes to which value.
		/// </summary>
		private List<UniqueValueContainer> _symbolUpdatedUniqueValues = new List<UniqueValueContainer>();
		private CancelableProgressorSource _cancelableProgressorSource =
			new CancelableProgressorSource(SurfaceLayerRendererRes.GenerateUniqueValues,
										   SurfaceLayerRendererRes.GenerateUniqueValuesCancel, true);

		/// <summary>
		/// Shared with WPF through EnableCollectionSynchronization. Monitor locks are re-entrant,
		/// so nested locking on the same thread does not deadlock.
		/// </summary>
		private object _uniqueValuesCollectionLock = new object();

		#endregion
	}
}
