/*
 * Exposes scale bar settings for binding and writes edits back to the selected elements. Query
 * reads each current value into a backing field and raises its notification, then calls base.Query
 * last. Each setter goes through SetProperty, and a real change is pushed through CommitValue or
 * CommitUnit. Both queue work on QueuedTask: WriteValue, then CommitAsync. The fitting strategy
 * index controls whether the division value reads as Auto and which inputs are enabled. The enum
 * list behind that index changes when every selected element is a CIMDualScaleBar.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	class ScaleBarPanelVM : MapSurroundPanelVM
	{
		/// <summary>
		/// Starts as false, and Query replaces it with the value it reads, which can be null.
		/// </summary>
		private bool? _computeAtCenter = false;
		internal override void Create()
		{
			this.UnitLabelSymbolCmd = new RelayCommand(() => OnUnitLabelSymbol(), true);
			this.DivisionValueCmd = new RelayCommand(() => OnDivisionValueEnter(), true);
			this.LabelTextCmd = new RelayCommand(() => OnLabelTextEnter(), true);
			base.Create();
		}

		internal override void Dispose()
		{
			// Each command is disconnected and then nulled, so a second Dispose skips the commands
			// and only repeats base.Dispose.
			if (this.UnitLabelSymbolCmd != null)
			{
				this.UnitLabelSymbolCmd.Disconnect();
				this.UnitLabelSymbolCmd = null;
			}
			if (this.DivisionValueCmd != null)
			{
				this.DivisionValueCmd.Disconnect();
				this.DivisionValueCmd = null;
			}
			if (this.LabelTextCmd != null)
			{
				this.LabelTextCmd.Disconnect();
				this.LabelTextCmd = null;
			}
			base.Dispose();
		}

		public RelayCommand UnitLabelSymbolCmd
		{
			get;
			private set;
		}
		internal void OnUnitLabelSymbol()
		{
			// Selects the first main tab whose text equals the SEScaleBarUnits resource. If the
			// pane or its tabs are missing, or no tab matches, the tab is left unchanged and the
			// event is still published with the current UnitLabelSymbol.
			ElementDockPaneVM pane = ElementDockPaneVM.GetElementDockPane();
			if (pane != null && pane.MainTabs != null)
			{
				foreach (var item in pane.MainTabs)
				{
					if (item.TabText == Properties.Resources.SEScaleBarUnits)
					{
						pane.SelectedMainTab = item;
						break;
					}
				}
			}
			RefreshSymbolEvent.Publish(new RefreshSymbolEventArgs(UnitLabelSymbol));
		}

		public RelayCommand DivisionValueCmd
		{
			get;
			private set;
		}
		internal void OnDivisionValueEnter()
		{
			try
			{
				// Parsing uses the current culture. Unparsable or overflowing text is swallowed by
				// the empty catch, and DivisionValue keeps its old value.
				double? value = Convert.ToDouble(DivisionValueText);
				if (value != this.DivisionValue)
				{
					this.DivisionValue = value;
				}
			}
			catch
			{
			}
		}

		public RelayCommand LabelTextCmd
		{
			get;
			private set;
		}
		internal void OnLabelTextEnter()
		{
			// Only the committed copy is trimmed; _labelText keeps its spaces. A null field gives
			// null, which CommitValue ignores.
			var textValue = this._labelText?.Trim();
			CommitValue(textValue, "UnitLabel");
		}

		internal override string Caption => Properties.Resources.ScaleBarOptions;

		/// <summary>
		/// Reads the unit for the key, comparing candidates by FactoryCode. It then scans Units for
		/// the first entry whose PECode equals that code. The ref arguments are written only on a
		/// match, which also returns true. For example, a match on the third entry gives
		/// selectedIndex 2. Units must already be filled and sorted, as Query does before calling
		/// this.
		/// </summary>
		private bool InitializeScaleBarUnit(string key, ref int selectedIndex, ref LinearDisplayUnit selectedUnit)
		{
			// get the unit first
			var unit = InitialValue<ArcGIS.Core.Geometry.Unit>(key, null, (a, b) =>
			 {
				 return a.FactoryCode == b.FactoryCode;
			 });
			bool foundUnit = false;
			if (unit != null)
			{
				int index = 0;

				// set the selected index;
				foreach (LinearDisplayUnit discoveredUnit in Units)
				{
					if (discoveredUnit.PECode == unit.FactoryCode)
					{
						foundUnit = true;
						selectedIndex = index;
						selectedUnit = discoveredUnit;
						break;
					}
					++index;
				}
			}
			return foundUnit;
		}

		internal override async Task Query()
		{
			if (_elements == null ||
				(_elements.Length < 1))
			{
				// With no elements, nothing is read and base.Query is not reached.
				return;
			}

			// make sure that elements will be expanded
			NotifyPropertyChanged("IsExpanded");


			this._computeAtCenter = InitialValue<bool?>("ComputeAtCenter", null);
			NotifyPropertyChanged("ComputeAtCenter");

			// Query Units
			var units = new List<LinearDisplayUnit>();
			foreach (var unit in DisplayUnitEnvironment.GetEnvironment.MapLinearUnits)
				units.Add(unit);
			// Stored unit indices refer to this sorted order, so sorting must come before the
			// InitializeScaleBarUnit calls below.
			units.Sort(new LinearDisplayUnitNameComparer());
			// The same ObservableCollection is cleared and refilled rather than replaced, so
			// bindings to Units stay attached.
			_units.Clear();
			foreach (var unit in units)
				_units.Add(unit);

			// Query writes backing fields directly instead of calling setters, so reading values
			// never commits them back. The index notification is raised only when a unit matched.
			if (InitializeScaleBarUnit("Units", ref _selectedUnitIndex, ref _selectedUnit))
				NotifyPropertyChanged("SelectedUnitIndex");

			// Query UnitLabel
			_labelText = InitialValue("UnitLabel", "");
			NotifyPropertyChanged("LabelText");

			// Query LabelPosition
			var position = InitialValue("UnitLabelPosition", default(ScaleBarLabelPosition));
			_labelPositionIndex = GetLabelPositionIndex(position);
			NotifyPropertyChanged("LabelPositionIndex");

			// Query Label Gap
			_unitLabelGap = InitialValue<double?>("UnitLabelGap", null);
			NotifyPropertyChanged("UnitLabelGap");

			// Query Label Vertical Gap
			_unitLabelVerticalGap = InitialValue<double?>("UnitLabelVerticalGap", null);
			NotifyPropertyChanged("UnitLabelVerticalGap");

			_unitLabelSymbol = InitialValue<CIMSymbolReference>("UnitLabelSymbol", null);
			NotifyPropertyChanged("UnitLabelSymbol");

			// Query DivisionValue
			_divisionValue = InitialValue<double?>("Division", null);
			if (_divisionValue.HasValue)
			{
				// With no Division value, the previous text is kept.
				_divisionValueText = Convert.ToString(_divisionValue);
			}

			// Query Fitting Strategy
			var fittingStrategy = InitialValue("FittingStrategy", ScaleBarFittingStrategy.AdjustWidth);
			_fittingStrategyIndex = GetFittingStrategyIndex(fittingStrategy);
			if ((fittingStrategy == ScaleBarFittingStrategy.AdjustWidth) ||
				(fittingStrategy == ScaleBarFittingStrategy.HeightChangesMarkPlacementOnly))
			{
				// For these two strategies the text is replaced by the Auto resource, whatever
				// Division held.
				_divisionValueText = Properties.Resources.Auto;
			}

			// A dual bar reads its upper and lower units. It also reads the strategy again with
			// AdjustSubdivisionWidth as the default. That strategy is indexed in the dual list
			// that FittingStrategyEnums now returns, and the result overwrites the index set
			// above.
			if (IsDualScaleBar)
			{
				if (InitializeScaleBarUnit("UpperScaleBar.Units", ref _selectedUpperUnitIndex, ref _selectedUpperUnit))
					NotifyPropertyChanged("SelectedUpperUnitIndex");
				if (InitializeScaleBarUnit("LowerScaleBar.Units", ref _selectedLowerUnitIndex, ref _selectedLowerUnit))
					NotifyPropertyChanged("SelectedLowerUnitIndex");

				// Query Fitting Strategy
				var dualFittingStrategy = InitialValue("FittingStrategy", ScaleBarFittingStrategy.AdjustSubdivisionWidth);
				_fittingStrategyIndex = GetFittingStrategyIndex(dualFittingStrategy);
			}
			// These are raised only after both strategy paths have settled the index and text.
			NotifyPropertyChanged("DivisionValue");
			NotifyPropertyChanged("DivisionValueText");
			NotifyPropertyChanged("DivisionValueEnabled");
			NotifyPropertyChanged("DivisionsEnabled");
			NotifyPropertyChanged("FittingStrategyIndex");
			NotifyPropertyChanged("IsDualScaleBar");

			this._divisions = InitialValue<int?>("Divisions", null);
			NotifyPropertyChanged("Divisions");
			this._subdivisions = InitialValue<int?>("Subdivisions", null);
			NotifyPropertyChanged("Subdivisions");
			var isDivisionsBeforeZero = InitialValue<int?>("DivisionsBeforeZero", null);
			// The value is held as an int. Any positive count gives true, and zero or a negative
			// count gives false. A missing value gives null, so 2 maps to true and 0 maps to
			// false.
			this._showDivisionBeforeZero = isDivisionsBeforeZero.HasValue ? isDivisionsBeforeZero > 0 : (bool?)null;
			NotifyPropertyChanged("ShowDivisionBeforeZero");

			// Query MapSurround
			await base.Query();
		}

		public bool? ComputeAtCenter
		{
			get { return _computeAtCenter; }
			set
			{
				if (SetProperty(ref _computeAtCenter, value, () => ComputeAtCenter))
				{
					// Assigning null from the view makes .Value throw here; the same holds for
					// ShowDivisionBeforeZero below.
					CommitValue(_computeAtCenter.Value, "ComputeAtCenter");
				}
			}
		}

		private ObservableCollection<LinearDisplayUnit> _units = new ObservableCollection<LinearDisplayUnit>();
		public ObservableCollection<LinearDisplayUnit> Units
		{
			get { return _units; }
		}

		private LinearDisplayUnit _selectedUnit = DisplayUnitEnvironment.GetEnvironment.DefaultMapLinearUnit;
		public LinearDisplayUnit SelectedUnit
		{
			get { return _selectedUnit; }
			set
			{
				// Commits the unit, then sets LabelText to the plural name. The LabelText setter
				// then commits UnitLabel too, so one change makes two commits.
				if (SetProperty(ref _selectedUnit, value, () => SelectedUnit))
				{
					this.CommitUnit(_selectedUnit.PECode, "Units");
					this.LabelText = _selectedUnit.DisplayNamePlural;
				}
			}
		}
		private LinearDisplayUnit _selectedUpperUnit = DisplayUnitEnvironment.GetEnvironment.DefaultMapLinearUnit;
		public LinearDisplayUnit SelectedUpperUnit
		{
			get { return _selectedUpperUnit; }
			set
			{
				if (SetProperty(ref _selectedUpperUnit, value, () => SelectedUpperUnit))
				{
					this.CommitUnit(_selectedUpperUnit.PECode, "UpperScaleBar.Units");
					// The dual bar's upper and lower labels are committed directly, because
					// LabelText holds only the single bar label.
					this.CommitValue(_selectedUpperUnit.DisplayNamePlural, "UpperScaleBar.UnitLabel");
				}
			}
		}
		private LinearDisplayUnit _selectedLowerUnit = DisplayUnitEnvironment.GetEnvironment.DefaultMapLinearUnit;
		public LinearDisplayUnit SelectedLowerUnit
		{
			get { return _selectedLowerUnit; }
			set
			{
				if (SetProperty(ref _selectedLowerUnit, value, () => SelectedLowerUnit))
				{
					this.CommitUnit(_selectedLowerUnit.PECode, "LowerScaleBar.Units");
					this.CommitValue(_selectedLowerUnit.DisplayNamePlural, "LowerScaleBar.UnitLabel");
				}
			}
		}

		private int _selectedUnitIndex = -1;
		public int SelectedUnitIndex
		{
			get { return _selectedUnitIndex; }
			set
			{
				// An index of -1, the value used when no unit is selected, commits nothing. The
				// field _selectedUnit is assigned directly, so the SelectedUnit setter and its
				// notification are bypassed. The label commit comes before the unit commit, the
				// reverse of the SelectedUnit setter.
				if (SetProperty(ref _selectedUnitIndex, value, () => SelectedUnitIndex) &&
					(_selectedUnitIndex >= 0) &&
					(_units.Count > _selectedUnitIndex - 1))
				{
					_selectedUnit = _units[_selectedUnitIndex];
					LabelText = _selectedUnit.DisplayNamePlural;
					this.CommitUnit(_selectedUnit.PECode, "Units");
				}
			}
		}

		private int _selectedUpperUnitIndex = -1;
		public int SelectedUpperUnitIndex
		{
			get { return _selectedUpperUnitIndex; }
			set
			{
				if (SetProperty(ref _selectedUpperUnitIndex, value, () => SelectedUpperUnitIndex) &&
					(_selectedUpperUnitIndex >= 0) &&
					(_units.Count > _selectedUpperUnitIndex - 1))
				{
					_selectedUpperUnit = _units[_selectedUpperUnitIndex];
					this.CommitValue(_selectedUpperUnit.DisplayNamePlural, "UpperScaleBar.UnitLabel");
					this.CommitUnit(_selectedUpperUnit.PECode, "UpperScaleBar.Units");
				}
			}
		}
		private int _selectedLowerUnitIndex = -1;
		public int SelectedLowerUnitIndex
		{
			get { return _selectedLowerUnitIndex; }
			set
			{
				if (SetProperty(ref _selectedLowerUnitIndex, value, () => SelectedLowerUnitIndex) &&
					(_selectedLowerUnitIndex >= 0) &&
					(_units.Count > _selectedLowerUnitIndex - 1))
				{
					_selectedLowerUnit = _units[_selectedLowerUnitIndex];
					this.CommitValue(_selectedLowerUnit.DisplayNamePlural, "LowerScaleBar.UnitLabel");
					this.CommitUnit(_selectedLowerUnit.PECode, "LowerScaleBar.Units");
				}
			}
		}

		private string _labelText = "";
		public string LabelText
		{
			get { return _labelText; }
			set
			{
				if (SetProperty(ref _labelText, value, () => LabelText))
				{
					this.CommitValue(_labelText, "UnitLabel");
				}
			}
		}
		public EnumList<ScaleBarLabelPosition> LabelPositionEnums
		{
			get
			{
				// Uses the shared list from ScaleBarEnumItems, so the index and the value lookups
				// below map through the same order.
				return ScaleBarEnumItems._labelPositionEnums;
			}
		}
		private int GetLabelPositionIndex(ScaleBarLabelPosition pos)
		{
			return LabelPositionEnums.Index(pos);
		}
		private ScaleBarLabelPosition GetLabelPosition(int labelPositionIndex)
		{
			return LabelPositionEnums.Value(labelPositionIndex);
		}
		private ScaleBarLabelPosition GetLabelPosition(string stringValue)
		{
			return LabelPositionEnums.Value(stringValue);
		}
		private int _labelPositionIndex = -1;
		public int LabelPositionIndex
		{
			get { return _labelPositionIndex; }
			set
			{
				if (SetProperty(ref _labelPositionIndex, value, () => LabelPositionIndex))
				{
					CommitValue(GetLabelPosition(_labelPositionIndex), "UnitLabelPosition");
				}
			}
		}

		private double? _unitLabelGap = 0;
		public double? UnitLabelGap
		{
			get { return _unitLabelGap; }
			set
			{
				// A null gap is stored but not committed, so the elements keep their value. The
				// vertical gap below follows the same rule.
				if (SetProperty(ref _unitLabelGap, value, () => UnitLabelGap) && _unitLabelGap.HasValue)
				{
					CommitValue(_unitLabelGap.Value, "UnitLabelGap");
				}
			}
		}
		private double? _unitLabelVerticalGap = 0;
		public double? UnitLabelVerticalGap
		{
			get { return _unitLabelVerticalGap; }
			set
			{
				if (SetProperty(ref _unitLabelVerticalGap, value, () => UnitLabelVerticalGap) && _unitLabelVerticalGap.HasValue)
				{
					CommitValue(_unitLabelVerticalGap.Value, "UnitLabelVerticalGap");
				}
			}
		}

		private CIMSymbolReference _unitLabelSymbol = null;
		public CIMSymbolReference UnitLabelSymbol
		{
			get { return _unitLabelSymbol; }
			set
			{
				if (SetProperty(ref _unitLabelSymbol, value, () => UnitLabelSymbol))
				{
					// Setting null updates the field, but CommitValue drops the null.
					CommitValue(value, "UnitLabelSymbol");
				}
			}
		}

		private double? _divisionValue = null;
		public double? DivisionValue
		{
			get { return _divisionValue; }
			set
			{
				if (SetProperty(ref _divisionValue, value, () => DivisionValue) && _divisionValue.HasValue)
				{
					CommitValue(_divisionValue.Value, "Division");
				}
			}
		}

		private string _divisionValueText = "";
		public string DivisionValueText
		{
			get
			{
				// Shows Auto for these two strategies whatever text is stored, matching what Query
				// sets.
				if ((this.FittingStrategy == ScaleBarFittingStrategy.AdjustWidth) ||
					(this.FittingStrategy == ScaleBarFittingStrategy.HeightChangesMarkPlacementOnly))
				{
					return ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Auto;
				}
				return _divisionValueText;
			}
			set
			{
				// Null or Auto clears _divisionValue without committing or raising a notification.
				// The stored text is left as it is.
				if (value == null ||
					value == ArcGIS.Desktop.Internal.Layouts.Properties.Resources.Auto)
				{
					_divisionValue = null;
					return;
				}

				_divisionValueText = value;
				try
				{
					// The parsed value goes through the DivisionValue setter, which commits it. A
					// parse failure keeps the new text but leaves the value unchanged.
					double? divValue = Convert.ToDouble(value);
					DivisionValue = divValue;
				}
				catch
				{
				}
			}
		}
		public bool DivisionValueEnabled
		{
			get
			{
				// AdjustWidth disables the division value but still enables Divisions.
				// AdjustDivisionWidth disables both.
				return (this.FittingStrategy != ScaleBarFittingStrategy.AdjustWidth &&
						this.FittingStrategy != ScaleBarFittingStrategy.AdjustDivisionWidth &&
						this.FittingStrategy != ScaleBarFittingStrategy.HeightChangesMarkPlacementOnly);
			}
		}
		public bool DivisionsEnabled
		{
			get
			{
				return (this.FittingStrategy != ScaleBarFittingStrategy.AdjustSubdivisionWidth &&
						this.FittingStrategy != ScaleBarFittingStrategy.AdjustDivisionWidth);
			}
		}

		public bool IsExpanded
		{
			get
			{
				return (this.IsDualScaleBar == false);
			}
		}
		public bool IsDualScaleBar
		{
			get
			{
				// Reads the global element selection, not _elements. All returns true on an empty
				// selection, so having no selected elements counts as dual.
				var selectedElements = ArcGIS.Desktop.Internal.Layouts.Utilities.ElementUtil.SelectedElements;
				if (selectedElements == null)
					return false;
				return selectedElements.All(e =>
					e.CIMElement is CIMDualScaleBar);
			}
		}
		public EnumList<ScaleBarFittingStrategy> FittingStrategyEnums
		{
			get
			{
				// The list depends on the live selection, so the meaning of an index follows
				// IsDualScaleBar at the moment it is read.
				if (this.IsDualScaleBar)
					return ScaleBarEnumItems._dualScaleBarFittingStrategyEnums;
				return ScaleBarEnumItems._fittingStrategyEnums;
			}
		}
		private int GetFittingStrategyIndex(ScaleBarFittingStrategy fitting)
		{
			return FittingStrategyEnums.Index(fitting);
		}
		private ScaleBarFittingStrategy GetFittingStrategy(int fittingStrategyIndex)
		{
			return FittingStrategyEnums.Value(fittingStrategyIndex);
		}
		private ScaleBarFittingStrategy GetFittingStrategy(string stringValue)
		{
			return FittingStrategyEnums.Value(stringValue);
		}

		private int _fittingStrategyIndex = -1;
		public int FittingStrategyIndex
		{
			get { return _fittingStrategyIndex; }
			set
			{
				if (SetProperty(ref _fittingStrategyIndex, value, () => FittingStrategyIndex))
				{
					// After the commit, the three properties derived from the strategy are raised
					// again so the view re-reads them.
					CommitValue(this.FittingStrategy, "FittingStrategy");
					NotifyPropertyChanged("DivisionValueText");
					NotifyPropertyChanged("DivisionValueEnabled");
					NotifyPropertyChanged("DivisionsEnabled");
				}
			}
		}
		private ScaleBarFittingStrategy FittingStrategy
		{
			get
			{
				// Worked out from the index on every read, through the list FittingStrategyEnums
				// currently returns.
				return GetFittingStrategy(_fittingStrategyIndex);
			}
		}

		private int? _divisions = null;
		public int? Divisions
		{
			get
			{
				return _divisions;
			}
			set
			{
				if (SetProperty(ref _divisions, value, () => Divisions) && _divisions.HasValue)
				{
					CommitValue(_divisions.Value, "Divisions");
				}
			}
		}
		private int? _subdivisions = null;
		public int? Subdivisions
		{
			get
			{
				return _subdivisions;
			}
			set
			{
				if (SetProperty(ref _subdivisions, value, () => Subdivisions) && _subdivisions.HasValue)
				{
					CommitValue(_subdivisions.Value, "Subdivisions");
				}
			}
		}

		private bool? _showDivisionBeforeZero = null;
		public bool? ShowDivisionBeforeZero
		{
			get
			{
				return _showDivisionBeforeZero;
			}
			set
			{
				if (SetProperty(ref _showDivisionBeforeZero, value, () => ShowDivisionBeforeZero))
				{
					// The bool is stored as a count: true becomes 1 and false becomes 0.
					CommitValue(_showDivisionBeforeZero.Value ? 1 : 0, "DivisionsBeforeZero");
				}
			}
		}

		/// <summary>
		/// This is async void, so callers cannot await it. ConstructUnit runs on QueuedTask, and
		/// any exception there turns into null, so nothing is committed. A built unit is handed to
		/// CommitValue, which queues a second task.
		/// </summary>
		internal async void CommitUnit(int peCode, string propName)
		{
			var unitResult = await QueuedTask.Run(() =>
			{
				try
				{
					return (LinearUnit)ArcGIS.Core.Internal.CIM.CIMGeomertyHelper.ConstructUnit(peCode);
				}
				catch (Exception)
				{
					return null;
				}

			});
			if (unitResult != null)
			{
				CommitValue<ArcGIS.Core.Geometry.Unit>(unitResult, propName);
			}
		}
		internal async void CommitValue<T>(T value, string propName)
		{
			// Null values are dropped here. Value types always go on, and each call queues its own
			// write-and-commit run on QueuedTask.
			if (value == null)
				return;

			await QueuedTask.Run(async () =>
			{
				WriteValue(propName, value);
				await CommitAsync(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.OperationUpdateScaleBars, false);
			});
		}
	}
}
