/*
 * Manages the list of trajectory variables, the rows the chart draws as series, and keeps the
 * chart and the data pane's controls in step with it. Setting the series type resets both the
 * variable and feature lists and the palette counters, re-adds default rows, rebuilds the x-axis
 * choices and sets default sizes. The toolbar commands add, delete, reorder, reset and drag rows,
 * and each ends by refreshing the enabled flags in UpdateVariableToolbarState. Row property
 * changes go through OnVariableItemChanged, which keeps names unique, appends a blank row for line
 * types and pushes visual changes to UpdateChartProperties. Types 0 and 2 use point symbols with a
 * fixed row count, and types 1 and 3 use sized line symbols.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Charts.LocalResources;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System.Windows;
using System.Windows.Input;

namespace ArcGIS.Desktop.Charts
{
	internal partial class TrajectoryProfileDataViewModel : ChartViewModelBase
	{
		#region Properties

		/// <summary>
		/// All branches below read the property after SetProperty, so they see the new series type.
		/// The palette counters are reset before the rows are cleared and re-added, so the first
		/// new row gets palette color 0 again.
		/// </summary>
		public int SeriesTypeSelectedIndex
		{
			get => _seriesTypeSelectedIndex;
			set
			{
				SetProperty(ref _seriesTypeSelectedIndex, value, () => SeriesTypeSelectedIndex);

				// CreateChartButtonText is a plain auto-property, so the change has to be
				// announced by hand.
				CreateChartButtonText = ChartPaneRes.TrajectoryProfileCreate;

				NotifyPropertyChanged(@"CreateChartButtonText");

				if (ViewModelInitialized)
				{
					// These sizes are in force while the symbols for the first rows are requested
					// below; the per-type sizes are set further down.
					VariableSize = 0;
					FeatureSize = 1;
				}
				//clear both collections and reset colors
				_variableColorIndex = 0;
				_featureColorIndex = 0;
				ClearVariableCollection();
				ClearFeatureCollection();

				//add a new variable for all series types
				if (ViewModelInitialized)
				{
					// FirstOrDefault gives null on an empty list, and AddNewVariable then leaves
					// Name unset. AddNewVariable is async void, so rows appear once their symbols
					// resolve, and it refreshes the toolbar again itself.
					var variable = _variables.FirstOrDefault();
					AddNewVariable(variable, variable);
					// Line types 1 and 3 start with an extra blank row, so the user can pick a
					// second variable straight away.
					if (SeriesTypeSelectedIndex == 1 || SeriesTypeSelectedIndex == 3)
					{
						AddNewVariable(string.Empty, string.Empty);
					}

					NotifyPropertyChanged(@"VariableCollection");
					UpdateVariableToolbarState();
				}


				//if xyt, add two features at a time
				if (SeriesTypeSelectedIndex == 2)
				{
					//delayed invoker ensures the xaxis list has been reset in case its currently time
					new DelayedInvoker(200).InvokeTask(async () =>
					{
						// The two features are added before the selection is read and the
						// variables are validated, so those later steps see both features.
						await AddNewFeature();
						await AddNewFeature();
						await GetSelection(null);
						await ValidateVariables();
					});
				}

				NotifyPropertyChanged(@"DefineFeaturesLabel");
				NotifyPropertyChanged(@"IsAOISketchToolVisible");

				//reselect
				QueuedTask.Run(() =>
				{
					if (_selectionGeometry != null)
					{
						// Reapplies the stored selection geometry on the QueuedTask thread as a
						// new selection, replacing whatever was selected.
						ChartsModule.ActiveChartPaneVM.MapView.SelectFeatures(_selectionGeometry, SelectionCombinationMethod.New, true, false);
					}
				});

				// The blank entry fills slot 0 of the x-axis list as the "no choice" item.
				var selectOption = new FieldInfo(string.Empty, string.Empty, FieldType.Date, null);
				if (SeriesTypeSelectedIndex == 3)
				{
					// Only type 3 offers time, at index 3, which is also the index that
					// AreAggregationOptionsVisible checks.
					XAxisList = new ObservableCollection<FieldInfo> { selectOption, _latField, _lonField, _timeField };
				}
				else
				{
					XAxisList = new ObservableCollection<FieldInfo> { selectOption, _latField, _lonField };
					// Guards an index left over from type 3. For example, with time selected
					// (index 3), switching to type 0 gives ElementAtOrDefault(3) == null, so the
					// latitude entry at index 1 is chosen.
					if (XAxisList.ElementAtOrDefault(XAxisSelectedIndex) == null)
					{
						XAxisSelectedIndex = 1;
					}
				}
				NotifyPropertyChanged(@"XAxisList");

				if (_seriesTypeSelectedIndex == 3)
				{
					// Type 3 drops any area-of-interest overlay graphic and marks it absent with
					// id -1 and a null geometry.
					AOISketchToolset.RemoveOverlayGraphic(_aoiGraphicID);
					_aoiGraphicID = -1;
					_aoiGraphicGeometry = null;
					NotifyPropertyChanged(@"IsAOIVisible");
				}

				// Point types 0 and 2 size features; line types 1 and 3 size variables. Any other
				// value leaves both sizes unchanged.
				if (SeriesTypeSelectedIndex == 0 || SeriesTypeSelectedIndex == 2)
				{
					VariableSize = 0;
					FeatureSize = 1;
				}
				else if (SeriesTypeSelectedIndex == 1 || SeriesTypeSelectedIndex == 3)
				{
					VariableSize = 1;
					FeatureSize = 0;
				}

				NotifyPropertyChanged(@"IsVariableLabelVisible");
				NotifyPropertyChanged(@"AreSketchToolsVisible");
				NotifyPropertyChanged(@"VariableHeader");
				NotifyPropertyChanged(@"FeatureHeader");
				NotifyPropertyChanged(@"IsVariableSymbolVisible");
				NotifyPropertyChanged(@"IsFeatureSymbolVisible");
			}
		}

		public ICommand CreateChartCommand { get; private set; }

		private void OnCreateChart()
		{
			UpdateChartProperties(true, true);
		}

		public ICommand LayerSelectionCommand { get; private set; }

		public ObservableCollection<string> Variables
		{
			get => _variables;
			set => SetProperty(ref _variables, value, () => Variables);
		}

		/// <summary>
		/// True only when the fourth x-axis entry is chosen, which exists only in the type 3 list.
		/// </summary>
		public bool AreAggregationOptionsVisible => XAxisSelectedIndex == 3;


		public string DefineFeaturesLabel
		{
			get
			{
				// Any series type outside 0..3 gets an empty label.
				if (SeriesTypeSelectedIndex == 0 || SeriesTypeSelectedIndex == 1) return ChartPaneRes.TrajectoryProfileSelectTrajectories;
				if (SeriesTypeSelectedIndex == 2) return ChartPaneRes.TrajectoryProfileSelectLayers;
				if (SeriesTypeSelectedIndex == 3) return ChartPaneRes.TrajectoryProfileSelectPoints;
				return string.Empty;
			}
		}

		public bool IsFeatureSymbolVisible => !(SeriesTypeSelectedIndex == 1);

		public string CreateChartButtonText { get; set; }

		#endregion
		#region Commands

		#region Add Variable
		public ICommand AddVariableCommand { get; private set; }

		/// <summary>
		/// A null parameter is ignored. The appended row is blank, and choosing its name later goes
		/// through OnVariableItemChanged.
		/// </summary>
		private void OnAddVariable(object sender)
		{
			if (sender == null) return;
			//add a new variable to the list and enable its defaults
			AddNewVariable(string.Empty, string.Empty);
			NotifyPropertyChanged(@"VariableCollection");
		}

		#endregion

		#region Delete Variable

		public ICommand DeleteVariableCommand { get; private set; }

		/// <summary>
		/// Builds a new collection of the unselected rows instead of removing rows one at a time.
		/// Handlers are detached from the old collection and every row first, then attached to the
		/// new collection and its rows, so deleted rows keep no handler. Where captures the old
		/// instance when it is called, so Except runs against the old rows. An empty result leaves
		/// select-all unchecked and passes true as the first argument of UpdateChartProperties. Any
		/// exception is only traced.
		/// </summary>
		private void OnDeleteVariable()
		{
			try
			{
				var deletedItems = VariableCollection.Where(it => it.IsSelected);

				VariableCollection.CollectionChanged -= OnVariableCollectionChanged;
				foreach (var item in VariableCollection)
				{
					item.PropertyChanged -= OnVariableItemChanged;
				}

				VariableCollection = new ObservableCollection<TrajectoryVariable>(VariableCollection.Except(deletedItems));
				VariableCollection.CollectionChanged += OnVariableCollectionChanged;
				foreach (var item in VariableCollection)
				{
					item.PropertyChanged += OnVariableItemChanged;
				}

				IsSelectAllVariablesChecked = VariableCollection.Count > 0 && VariableCollection.All(it => it.IsEnabled);

				NotifyPropertyChanged(@"VariableCollection");
				UpdateVariableToolbarState();
				UpdateChartProperties(VariableCollection.Count == 0, true);


			}
			catch (Exception e)
			{
				Trace.WriteLine(@"--- Trajectory Profile Chart Properties Data DeleteVariable : begin ---");
				Trace.WriteLine(e.Message);
				Trace.WriteLine(@"--- Trajectory Profile Chart Properties Data DeleteVariable : end ---");
			}
		}

		#endregion

		#region Move Up Variable

		public ICommand MoveUpVariableCommand { get; private set; }

		private void OnMoveUpVariable()
		{
			try
			{
				// ToList fixes the selection before rows start moving.
				var selectedItems = VariableCollection.Where(si => si.IsSelected).ToList();
				if (selectedItems.Count() == 0)
				{
					return;
				}

				// Rows are moved top to bottom, so a selected block shifts as one. For example,
				// selected rows at 2 and 3 go 2→1, then 3→2. The toolbar enables this only when
				// the first selected row is not at index 0.
				foreach (var selectedItem in selectedItems)
				{
					int currentIndex = VariableCollection.IndexOf(selectedItem);
					VariableCollection.Move(currentIndex, currentIndex - 1);
				}

				NotifyPropertyChanged(@"VariableCollection");
				UpdateVariableToolbarState();
			}
			catch (Exception ex)
			{
				Trace.WriteLine(@"--- Trajectory Profile Chart Properties Data MoveUpVariable : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine(@"--- Trajectory Profile Chart Properties Data MoveUpVariable : end ---");
			}
		}

		#endregion

		#region Move Down Variable

		public ICommand MoveDownVariableCommand { get; private set; }

		private void OnMoveDownVariable()
		{
			try
			{
				var selectedItems = VariableCollection.Where(si => si.IsSelected);
				if (selectedItems.Count() == 0)
				{
					return;
				}

				// Reverse buffers the selection and moves from the bottom up. For example, with 4
				// rows and rows 1 and 2 selected, the moves are 2→3, then 1→2.
				foreach (var selectedItem in selectedItems.Reverse())
				{
					int currentIndex = VariableCollection.IndexOf(selectedItem);
					VariableCollection.Move(currentIndex, currentIndex + 1);
				}

				NotifyPropertyChanged(@"VariableCollection");
				UpdateVariableToolbarState();
			}
			catch (Exception ex)
			{
				Trace.WriteLine(@"--- Trajectory Profile Chart Properties Data MoveDownVariable : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine(@"--- Trajectory Profile Chart Properties Data MoveDownVariable : end ---");
			}
		}
		#endregion

		#region Reset Variable

		public ICommand ResetVariableCommand { get; private set; }

		/// <summary>
		/// Leaves the list empty, with no blank row added back.
		/// </summary>
		private void OnResetVariable()
		{
			if (VariableCollection == null) return;
			ClearVariableCollection();
			NotifyPropertyChanged(@"VariableCollection");
			UpdateChartProperties(true, true);
		}
		#endregion

		/// <summary>
		/// Reads IsSelected on every row, so selection changes must be written to the rows before
		/// this is called.
		/// </summary>
		private void UpdateVariableToolbarState()
		{
			var selectedItems = VariableCollection.Where(si => si.IsSelected);

			//1d series types don't allow the user to change any amount of series, only visibility
			if (SeriesTypeSelectedIndex == 0 || SeriesTypeSelectedIndex == 2)
			{
				IsAddVariableEnabled = false;
				IsDeleteVariableEnabled = false;
				IsMoveUpVariableEnabled = false;
				IsMoveDownVariableEnabled = false;
				IsResetVariableEnabled = false;
			}
			else
			{
				IsAddVariableEnabled = true;
				IsDeleteVariableEnabled = (selectedItems.Count() != 0);
				// Up needs the first selected row to be below the top, and down needs the last
				// selected row to be above the bottom.
				IsMoveUpVariableEnabled = ((selectedItems.Count() != 0) && (VariableCollection.IndexOf(selectedItems.FirstOrDefault()) != 0));
				IsMoveDownVariableEnabled
					= ((selectedItems.Count() != 0) && (VariableCollection.IndexOf(selectedItems.LastOrDefault()) != VariableCollection.Count() - 1));
				IsResetVariableEnabled = (VariableCollection.Count() > 0);
			}

			// All returns true on an empty collection, so select-all shows checked here when no
			// rows remain, unlike the Count > 0 check used after a delete.
			IsSelectAllVariablesChecked = VariableCollection.All(it => it.IsEnabled);

			NotifyPropertyChanged(@"IsVariableAsteriskVisible");
		}

		public bool IsAddVariableEnabled
		{
			get => _bAddVariableEnabled;
			set => SetProperty(ref _bAddVariableEnabled, value, () => IsAddVariableEnabled);
		}

		public bool IsDeleteVariableEnabled
		{
			get => _bDeleteVariableEnabled;
			set => SetProperty(ref _bDeleteVariableEnabled, value, () => IsDeleteVariableEnabled);
		}

		public bool IsMoveUpVariableEnabled
		{
			get => _bMoveUpVariableEnabled;
			set => SetProperty(ref _bMoveUpVariableEnabled, value, () => IsMoveUpVariableEnabled);
		}

		public bool IsMoveDownVariableEnabled
		{
			get => _bMoveDownVariableEnabled;
			set => SetProperty(ref _bMoveDownVariableEnabled, value, () => IsMoveDownVariableEnabled);
		}

		public bool IsResetVariableEnabled
		{
			get => _bResetVariableEnabled;
			set => SetProperty(ref _bResetVariableEnabled, value, () => IsResetVariableEnabled);
		}

		public bool IsVariableAsteriskVisible => VariableCollection.Count == 0;

		/// <summary>
		/// Point types get the symbol header, line types get the profile-line header, and any other
		/// type gets an empty string.
		/// </summary>
		public string VariableHeader => SeriesTypeSelectedIndex == 0 || SeriesTypeSelectedIndex == 2 ? ChartPaneRes.HeaderSymbol
			: SeriesTypeSelectedIndex == 1 || SeriesTypeSelectedIndex == 3 ? ChartPaneRes.DimensionalProfileLine : string.Empty;

		public int VariableMaximum { get; set; }

		public int VariableSize
		{
			get => _variableSize;
			set => SetProperty(ref _variableSize, value, () => VariableSize);
		}

		public ICommand VariableSizeChangedCommand { get; private set; }

		/// <summary>
		/// Copies one size to every row. Each Size change goes through OnVariableItemChanged, which
		/// requests a chart update for each row.
		/// </summary>
		private void OnVariableSizeChanged()
		{
			foreach (var series in VariableCollection)
			{
				series.Size = VariableSize;
			}
			NotifyPropertyChanged(@"VariableCollection");
		}

		#region Drag and Drop
		public ICommand VariableDragDropCmd { get; private set; }

		private void OnVariableDragDrop(object sender)
		{
			try
			{
				// The parameter is expected to be the dragged rows and the target index. Any other
				// shape is ignored. A null index throws on Value and is only traced.
				var dragAndDropItems = sender as Tuple<List<IDataGridInfo>, int?>;
				if (dragAndDropItems == null) return;
				foreach (var item in dragAndDropItems.Item1)
				{
					var initialIndex = VariableCollection.IndexOf(item as TrajectoryVariable);
					var orderIndex = dragAndDropItems.Item2.Value;
					//if its somehow greater than the list item count, make it the last item
					if (orderIndex >= VariableCollection.Count)
					{
						orderIndex = VariableCollection.Count - 1;
					}
					VariableCollection.Move(initialIndex, orderIndex);
				}

				NotifyPropertyChanged(@"VariableCollection");
				UpdateVariableToolbarState();
			}
			catch (Exception ex)
			{
				Trace.WriteLine(@"--- Trajectory Profile Chart Properties Data DragDrop : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine(@"--- Trajectory Profile Chart Properties Data DragDrop : end ---");
			}
		}
		#endregion

		#region VariableSelectionChanged
		public ICommand VariableSelectionChangedCommand { get; set; }

		private void OnVariableSelectionChanged(object sender)
		{
			if (sender == null)
			{
				return;
			}
			var items = sender as System.Collections.IList;
			// An empty selection list clears the previous IsSelected flags.
			if (items == null)
			{
				return;
			}
			// Each row's IsSelected is rewritten from the grid's selected items.
			// OnVariableItemChanged ignores IsSelected apart from raising its notification.
			foreach (var item in VariableCollection)
				item.IsSelected = items.Contains(item);

			UpdateVariableToolbarState();
		}

		/// <summary>
		/// Swapping the instance does not move any handlers; callers that replace it, such as
		/// OnDeleteVariable, rewire the handlers themselves.
		/// </summary>
		public ObservableCollection<TrajectoryVariable> VariableCollection
		{
			get => _variableCollection;
			set => SetProperty(ref _variableCollection, value, () => VariableCollection);
		}

		public bool IsSelectAllVariablesChecked
		{
			get => _isSelectAllVariablesChecked;
			set => SetProperty(ref _isSelectAllVariablesChecked, value, () => IsSelectAllVariablesChecked);
		}

		/// <summary>
		/// Detaches the row handler from removed Series items and attaches it to added ones. A
		/// change counts only if an affected item has a non-empty Value. In a Move, the item is
		/// listed in both OldItems and NewItems, so its handler is removed and then re-added. Only
		/// a counted Move, once the view model is initialized, redraws the chart, because
		/// reordering changes series order.
		/// </summary>
		private void OnVariableCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			var colEventArgs = e;
			var bOnChanged = false;

			if (colEventArgs.OldItems != null)
			{
				foreach (var item in colEventArgs.OldItems)
				{
					if (item is Series newFloodItem)
					{
						VariableCollection.CollectionChanged -= OnVariableCollectionChanged;
						newFloodItem.PropertyChanged -= OnVariableItemChanged;

						if (!string.IsNullOrEmpty(newFloodItem.Value))
						{
							bOnChanged = true;
						}
					}
				}
			}
			if (colEventArgs.NewItems != null)
			{
				foreach (var item in colEventArgs.NewItems)
				{
					if (item is Series newFloodItem)
					{
						VariableCollection.CollectionChanged += OnVariableCollectionChanged;
						newFloodItem.PropertyChanged += OnVariableItemChanged;

						if (!string.IsNullOrEmpty(newFloodItem.Value))
						{
							bOnChanged = true;
						}
					}
				}
			}

			if (bOnChanged)
			{
				NotifyPropertyChanged(@"VariableCollection");
				//if it was the order that changed, update the chart
				if (colEventArgs.Action == NotifyCollectionChangedAction.Move)
				{
					if (ViewModelInitialized)
					{
						UpdateChartProperties(false, false);
					}
				}
			}
		}

		private void OnVariableItemChanged(object sender, PropertyChangedEventArgs e)
		{
			// Raised for every row property so bindings on the collection refresh, even for
			// properties that return early below.
			NotifyPropertyChanged(@"VariableCollection");
			if (e.PropertyName == "IsSelected" || e.PropertyName == "SymbolImage")
			{
				//we dont want to reset the selection for this property so return
				return;
			}

			var variable = sender as TrajectoryVariable;
			if (variable == null)
			{
				//crash oddity
				return;
			}

			// A name already used by another row is blanked, along with its label. For example, if
			// rows hold "temp" and "salinity" and a third picks "temp", that third row is cleared.
			// The handler is detached around these writes so they don't re-enter here.
			if (e.PropertyName == "Name")
			{
				//if the variable name already exists in a series in the other td profile collection
				//set this item to empty 
				if (VariableCollection.Where(it => it != variable).Any(si => si.Name == variable.Name))
				{
					//turn off property changed to prevent recursive indexing into var col
					variable.PropertyChanged -= OnVariableItemChanged;
					variable.Name = string.Empty;
					variable.Label = string.Empty;
					variable.PropertyChanged += OnVariableItemChanged;
					return;
				}
				else
				{
					//turn off property changed to prevent recursive indexing into var col
					variable.PropertyChanged -= OnVariableItemChanged;
					//turn on the Y label
					variable.Label = variable.Name;
					variable.PropertyChanged += OnVariableItemChanged;

					//Create a new series item when the named series field is filled for the last item
					//except if they are 1d series type
					//If the series name is not empty and the array is not full and the series is not 1D
					if
						(VariableCollection.All(it => !string.IsNullOrEmpty(it.Name))
						 && SeriesTypeSelectedIndex != 0 && SeriesTypeSelectedIndex != 2)
					{
						//add a new empty series
						AddNewVariable(string.Empty, string.Empty);
					}
				}
			}

			IsSelectAllVariablesChecked = VariableCollection.All(it => it.IsEnabled);

			//update the chart if any of these variable properties change
			if
				(e.PropertyName == "Symbol"
				 || e.PropertyName == "SizeEnabled"
				 || e.PropertyName == "Size"
				 || e.PropertyName == "Label"
				 || e.PropertyName == "IsEnabled"
				)
			{
				// Point types 0 and 2 need a size above 0, so turning sizing on raises a size of 0
				// to 1.
				if (e.PropertyName == "SizeEnabled")
				{
					//both 2d and xyt types have to have size values > 0
					if (SeriesTypeSelectedIndex == 0 || SeriesTypeSelectedIndex == 2)
					{
						if (variable.Size == 0)
						{
							variable.Size = 1;
						}
					}
				}

				UpdateChartProperties(false, true);
			}
		}

		/// <summary>
		/// The symbol is requested before the first await, so it uses the series type and
		/// VariableSize as they are at the call. If no symbol comes back, no row is added. Without
		/// a color argument, each call moves the palette on by one: after a reset, the first row
		/// gets color 0 and the next gets color 1.
		/// </summary>
		private async void AddNewVariable(string value, string label)
		{
			var symbolRef = await GetVariableSymbol();
			if (symbolRef == null)
			{
				return;
			}

			var item = new TrajectoryVariable
			{
				IsEnabled = true,
				Symbol = symbolRef,
			};

			if (SeriesTypeSelectedIndex == 1 || SeriesTypeSelectedIndex == 3)
			{
				item.SizeEnabled = true;
			}

			if (!string.IsNullOrEmpty(value))
			{
				item.Name = value;
			}
			if (!string.IsNullOrEmpty(label))
			{
				item.Label = label;
			}

			InitializeVariable(item);
			VariableCollection.Add(item);
			NotifyPropertyChanged(@"VariableCollection");
			UpdateVariableToolbarState();
		}

		private void InitializeVariable(TrajectoryVariable variable)
		{
			// Line types start at size 1. The blank first entry in the row's variable list lets a
			// row be set back to no variable. The handler is attached last, so these setup writes
			// don't trigger chart updates.
			variable.Maximum = 10;
			if (SeriesTypeSelectedIndex == 1 || SeriesTypeSelectedIndex == 3) variable.Size = 1;
			variable.OriginalLabel = variable.Name.ToString();
			if (string.IsNullOrEmpty(variable.Label))
			{
				variable.Label = variable.Name.ToString();
			}

			var list = new ObservableCollection<string>(_variables);
			list.Insert(0, string.Empty);
			variable.Variables = list;

			variable.PropertyChanged += OnVariableItemChanged;
		}

		private void ClearVariableCollection()
		{
			// Clear raises a Reset with no OldItems, so OnVariableCollectionChanged cannot detach
			// the rows. They are detached here first, on the UI thread, because the collection is
			// bound.
			Utilities.RunOnUIThread(() =>
			{
				foreach (var variable in VariableCollection)
				{
					variable.PropertyChanged -= OnVariableItemChanged;
				}
				VariableCollection.Clear();
			});
		}

		/// <summary>
		/// A given color is used as it is; otherwise the next palette color is taken and the
		/// counter advances. Point symbols are built on the QueuedTask thread. In that branch the
		/// index is 0 or 2, so the size argument is -1. Line symbols use VariableSize. Any other
		/// series type gives null.
		/// </summary>
		private Task<CIMSymbolReference> GetVariableSymbol(CIMColor color = null)
		{
			var variableColor = color;
			if (variableColor == null)
			{
				var rgbcolor = ChartUtils.GetPaletteColor(_variableColorIndex);
				variableColor = CIMColor.CreateRGBColor(rgbcolor.Item1, rgbcolor.Item2, rgbcolor.Item3);
				_variableColorIndex++;
			}

			if (SeriesTypeSelectedIndex == 0 || SeriesTypeSelectedIndex == 2)
			{
				return QueuedTask.Run(() =>
				{
					return ChartUtils.GetSymbol(SymbolFactory.Instance.DefaultPointSymbol, variableColor
						, SeriesTypeSelectedIndex == 1 ? VariableSize : -1);
				});
			}

			if (SeriesTypeSelectedIndex == 1 || SeriesTypeSelectedIndex == 3)
			{
				return ChartUtils.GetSymbol(SymbolFactory.Instance.DefaultLineSymbol, variableColor, VariableSize);
			}

			return null;
		}

		public ICommand SelectAllVariablesCommand { get; set; }

		/// <summary>
		/// The parameter is cast straight to bool. Each IsEnabled change goes through
		/// OnVariableItemChanged and updates the chart for that row.
		/// </summary>
		private void OnSelectAllVariablesChanged(object isChecked)
		{
			foreach (var variable in VariableCollection)
			{
				variable.IsEnabled = (bool)isChecked;
			}

			NotifyPropertyChanged(@"VariableCollection");
		}

		#endregion

		#region Symbol flyout

		public ICommand VariableColorClickedCommand { get; set; }

		public bool ShowVariableColorPickerPopup
		{
			get => _bShowVariableColorPickerPopup;
			set => SetProperty(ref _bShowVariableColorPickerPopup, value, () => ShowVariableColorPickerPopup);
		}

		public UIElement VariableColorButton
		{
			get => _variableColorButton;
			set => SetProperty(ref _variableColorButton, value, () => VariableColorButton);
		}

		public CIMColor VariableColor
		{
			get => _variableColor;
			set
			{
				// Only a real change closes the popup and repaints the row being edited, so
				// setting the same color does nothing.
				if (SetProperty(ref _variableColor, value, () => VariableColor))
				{
					ShowVariableColorPickerPopup = false;
					OnVariableColorPickerPopupClosed();
				}
			}
		}

		private void OnVariableColorCliked(object sender)
		{
			// Expects the clicked row and its button as a two-item array. The current color is
			// written to the backing field, not the setter, so opening the picker does not close
			// it or repaint the row. Setting the popup flag false and then true makes it reopen
			// even if the flag was already true.
			var objectArray = sender as object[];
			_variableItem = objectArray[0] as TrajectoryVariable;
			if (_variableItem == null) return;
			_variableColor = SymbolUtil.GetColor(_variableItem.Symbol.Symbol, false);
			NotifyPropertyChanged(@"VariableColor");
			VariableColorButton = objectArray[1] as UIElement;
			ShowVariableColorPickerPopup = false;
			ShowVariableColorPickerPopup = true;
		}

		private async void OnVariableColorPickerPopupClosed()
		{
			if (_variableItem == null)
			{
				return;
			}

			// Rebuilds the row's symbol with the chosen color and keeps its size. Assigning Symbol
			// then updates the chart through OnVariableItemChanged.
			var symbol = await ChartUtils.GetSymbol(_variableItem.Symbol.Symbol, VariableColor, _variableItem.Size);
			_variableItem.Symbol = symbol;
		}
		#endregion

		#region Symbology sizer controls
		/// <summary>
		/// The label column and the symbol sizer apply only to the line types 1 and 3.
		/// </summary>
		public bool IsVariableLabelVisible => (SeriesTypeSelectedIndex == 1 || SeriesTypeSelectedIndex == 3);

		public bool IsVariableSymbolVisible => (SeriesTypeSelectedIndex == 1 || SeriesTypeSelectedIndex == 3);

		public ICommand DeleteFeatureCommand { get; private set; }
		#endregion
	}
	#endregion
}
