/*
 * Backs the panel for a dual scale bar part: it reads unit, unit label, label position, division
 * value, divisions and subdivisions from the selected scale bar parts and writes user edits back.
 * Query refills the sorted unit list and sets backing fields directly. It then raises change
 * notices by name, so loading never runs the setters and never commits. Setters commit through
 * WriteValue and CommitAsync. A unit choice first builds the unit on the queued task, then commits
 * unit and label together. Division counts go through DelayedExecute. A failed commit shows a
 * message and runs Query again to reload the shown values.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Properties;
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
	internal class DualScaleBarPartPanelVM : ElementPartPanelVMBase
	{
		#region Basic Members

		internal override void Create()
		{
			// Commands
			DivisionValueCmd = new RelayCommand(() => OnDivisionValueEnter(), true);
			LabelTextCmd = new RelayCommand(() => OnLabelTextEnter(), true);
		}

		internal override void Dispose()
		{
			// The commands are disconnected and cleared, and the null checks make a second Dispose
			// call do nothing.
			if (DivisionValueCmd != null)
			{
				DivisionValueCmd.Disconnect();
				DivisionValueCmd = null;
			}
			if (LabelTextCmd != null)
			{
				LabelTextCmd.Disconnect();
				LabelTextCmd = null;
			}
		}

		protected override object[] SelectedParts
		{
			get
			{
				// Only scale bar parts among the selected parts count. The result is null when the
				// container is not a Layout.
				var layout = _container as Layout;
				return layout?.SelectedElementParts?.OfType<CIMScaleBar>()?.ToArray();
			}
		}

		internal override string Caption
		{
			get { return Resources.DualScaleBarPartOptions; }
		}

		#endregion Basic Members

		#region Commands

		public RelayCommand DivisionValueCmd { get; private set; }
		internal void OnDivisionValueEnter()
		{
			try
			{
				// Text that does not parse is dropped by the empty catch, which keeps the old
				// value. An equal value is not assigned again, so nothing is committed. For
				// example, typing "2.5" while DivisionValue is 2 sets 2.5 and commits it.
				var divisionValue = System.Convert.ToDouble(this.DivisionValueText);
				if (divisionValue != DivisionValue)
					DivisionValue = divisionValue;
			}
			catch { }
		}

		public RelayCommand LabelTextCmd { get; private set; }
		internal void OnLabelTextEnter()
		{
			// The label is trimmed before it is committed, and a null label commits null.
			Commit("UnitLabel", this._labelText?.Trim());
		}

		#endregion Commands

		#region Query Props
		internal override async Task Query()
		{
			if (_elements == null || _elements.Length < 1)
				return;

			// populate items
			var source = new List<LinearDisplayUnit>();
			// The list is rebuilt on each query from the map linear units and sorted with
			// LinearDisplayUnitNameComparer. The same collection instance is cleared and refilled.
			foreach (var item in DisplayUnitEnvironment.GetEnvironment.MapLinearUnits)
				source.Add(item);
			source.Sort(new LinearDisplayUnitNameComparer());
			_units.Clear();
			foreach (var u in source)
				_units.Add(u);

			// update selected index without setting
			var newUnit = InitialValue<ArcGIS.Core.Geometry.Unit>("Units", null, (a, b) => a.FactoryCode == b.FactoryCode);
			if (newUnit is not null)
			{
				var ndx = 0;
				foreach (var u in this.Units)
				{
					if (u.PECode == newUnit.FactoryCode)
					{
						_selectedUnitIndex = ndx;
						_selectedUnit = u;
						break;
					}
					ndx++;
				}
				NotifyPropertyChanged("SelectedUnitIndex");
			}

			// update label text field without setting
			_labelText = InitialValue("UnitLabel", "");
			NotifyPropertyChanged("LabelText");

			// update label position index without setting property
			var pos = InitialValue("UnitLabelPosition", ScaleBarLabelPosition.Above);
			// The stored position is turned into its index in the label position enum list.
			_labelPositionIndex = GetLabelPositionIndex(pos);
			NotifyPropertyChanged("LabelPositionIndex");

			// Division Value
			_divisionValue = InitialValue<double?>("Division", default(double?));
			if (_divisionValue.HasValue)
			{
				// The text field is cleared when the elements hold no division value.
				_divisionValueText = System.Convert.ToString(_divisionValue);
			}
			else
				_divisionValueText = "";

			// labels
			var fitStrat = InitialValue("FittingStrategy", ScaleBarFittingStrategy.AdjustNumberOfDivisions);
			NotifyPropertyChanged("FittingStrategy");
			// The strategy's label is taken from the item at the strategy's index in the enum
			// list.
			var ndex = FittingStrategyEnums.Index(fitStrat);
			FittingStrategyLabel = FittingStrategyEnums.Items.ElementAt(ndex)?.Label;
			NotifyPropertyChanged("FittingStrategyLabel");
			// These notices refer to the division fields, which were assigned above without using
			// their setters.
			NotifyPropertyChanged("DivisionValue");
			NotifyPropertyChanged("DivisionValueText");

			// enabled
			DivisionsEnabled = fitStrat != ScaleBarFittingStrategy.AdjustNumberOfDivisions;
			NotifyPropertyChanged("DivisionsEnabled");
			DivisionValueEnabled = fitStrat != ScaleBarFittingStrategy.AdjustDivision;
			NotifyPropertyChanged("DivisionValueEnabled");

			// Divisions
			_divisions = InitialValue<int?>("Divisions", default(int?));
			NotifyPropertyChanged("Divisions");

			// SubDivisions
			_subdivisions = InitialValue<int?>("Subdivisions", default(int?));
			NotifyPropertyChanged("Subdivisions");

			// done
			await base.Query();
		}

		#endregion Query Props

		#region Props
		public ObservableCollection<LinearDisplayUnit> Units
		{
			get { return _units; }
		}

		public LinearDisplayUnit SelectedUnit
		{
			get { return _selectedUnit; }
			set
			{
				// Choosing a unit replaces the label text with the unit's plural display name,
				// then commits the unit and that label together.
				if (SetProperty(ref _selectedUnit, value, () => SelectedUnit))
				{
					LabelText = _selectedUnit.DisplayNamePlural;
					CommitUnit(_selectedUnit.PECode);
				}
			}
		}

		public int SelectedUnitIndex
		{
			get { return _selectedUnitIndex; }
			set
			{
				if (SetProperty(ref _selectedUnitIndex, value, () => SelectedUnitIndex))
				{
					// An index outside the list, such as -1, is stored but selects and commits
					// nothing.
					if (_selectedUnitIndex >= 0 && _units.Count > _selectedUnitIndex)
					{
						_selectedUnit = _units[_selectedUnitIndex];
						LabelText = _selectedUnit.DisplayNamePlural;
						CommitUnit(_selectedUnit.PECode);
					}
				}
			}
		}

		public string LabelText
		{
			get { return _labelText; }
			set
			{
				// This only stores the text and raises a notice; the label is committed by
				// LabelTextCmd or by a unit change.
				if (_labelText != value)
				{
					_labelText = value;
					NotifyPropertyChanged("LabelText");
				}
			}
		}

		public EnumList<ScaleBarLabelPosition> LabelPositionEnums
		{
			get
			{
				return ScaleBarEnumItems._dualScaleBarPartLabelPositionEnums;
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

		public int LabelPositionIndex
		{
			get { return _labelPositionIndex; }
			set
			{
				if (SetProperty(ref _labelPositionIndex, value, () => LabelPositionIndex))
				{
					Commit<ScaleBarLabelPosition>("UnitLabelPosition", GetLabelPosition(_labelPositionIndex));
				}
			}
		}

		public double? DivisionValue
		{
			get { return _divisionValue; }
			set
			{
				// A commit happens only when SetProperty reports a changed value.
				if (SetProperty(ref _divisionValue, value, () => DivisionValue))
					Commit("Division", _divisionValue.Value);
			}
		}

		public string DivisionValueText
		{
			get { return _divisionValueText; }
			set
			{
				try
				{
					// Like LabelText, this only stores the text; OnDivisionValueEnter parses it
					// and commits it.
					if (_divisionValueText != value)
					{
						_divisionValueText = value;
						NotifyPropertyChanged("DivisionValueText");
					}
				}
				catch { }
			}
		}

		/// <summary>
		/// These are set only in Query and raise no notice of their own, so Query raises their
		/// notices by name.
		/// </summary>
		public bool DivisionValueEnabled { get; set; }
		public bool DivisionsEnabled { get; set; }

		public EnumList<ScaleBarFittingStrategy> FittingStrategyEnums
		{
			get
			{
				return ScaleBarEnumItems._dualScaleBarFittingStrategyEnums;
			}
		}

		public string FittingStrategyLabel { get; set; }

		public int? Divisions
		{
			get { return _divisions; }
			set
			{
				// Each change is handed to DelayedExecute with 500 and CommitDivisions, rather
				// than being committed straight away.
				if (SetProperty(ref _divisions, value, () => Divisions))
					_deDivisions.Execute(500, CommitDivisions, value);
			}
		}

		private void CommitDivisions(object obj)
		{
			// A boxed null int? fails this pattern, so clearing the field commits nothing.
			if (obj is int divisions)
				Commit<int>("Divisions", divisions);
		}

		public int? Subdivisions
		{
			get { return _subdivisions; }
			set
			{
				if (SetProperty(ref _subdivisions, value, () => Subdivisions))
					_deSubdivisions.Execute(500, CommitSubdivisions, value);
			}
		}

		private void CommitSubdivisions(object obj)
		{
			if (obj is int subdivisions)
				Commit<int>("Subdivisions", subdivisions);
		}

		#endregion Props

		#region Private Members

		/// <summary>
		/// async void so property setters can commit without awaiting; failures are reported to the
		/// user from CommitAsync.
		/// </summary>
		private async void Commit<T>(string propName, T value)
		{
			await CommitAsync(propName, value);
		}

		private async Task CommitAsync<T>(string propName, T value)
		{
			try
			{
				// The value is written into the parts first, then one commit is made with
				// addToHistory set to false.
				WriteValue<T>(propName, value);
				await CommitAsync(Resources.OperationUpdateDualScaleBarParts, addToHistory: false);
			}
			catch (Exception ex)
			{
				// The error is shown under the panel caption, and Query reloads the stored values.
				// Any error raised by that reload is ignored.
				ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message, Caption);
				try { await Query(); } catch (Exception) { }
			}
		}

		private async Task CommitMultipleAsync(string[] propNames, object[] values)
		{
			try
			{
				// If the two arrays differ in length, nothing is written and nothing is committed.
				if (propNames.Length == values.Length)
				{
					for (int ndx = 0; ndx < propNames.Length; ndx++)
						WriteValue<object>(propNames[ndx], values[ndx]);
					await CommitAsync(Resources.OperationUpdateDualScaleBarParts, addToHistory: false);
				}
			}
			catch (Exception ex)
			{
				ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message, Caption);
				try { await Query(); } catch (Exception) { }
			}
		}

		internal async Task<ArcGIS.Core.Geometry.LinearUnit> GetUnit(int peCode)
		{
			// The unit is built on QueuedTask. An exception, or a unit that is not linear, gives
			// null.
			return await QueuedTask.Run(() =>
			{
				try
				{
					return CIMGeomertyHelper.ConstructUnit(peCode) as ArcGIS.Core.Geometry.LinearUnit;
				}
				catch (Exception) { return null; }
			});
		}

		private async void CommitUnit(int peCode)
		{
			// try and construct the unit first
			var unit = await GetUnit(peCode);
			// When the unit cannot be built, neither the unit nor the label is committed.
			if (unit is not null)
			{
				// commit
				var propNames = new string[] { "Units", "UnitLabel" };
				// _labelText is read after the setter gave it the unit's plural name, so the
				// committed label matches the new unit.
				var values = new object[] { unit, _labelText };
				await CommitMultipleAsync(propNames, values);
			}
		}

		// unit
		private ObservableCollection<LinearDisplayUnit> _units = new ObservableCollection<LinearDisplayUnit>();
		/// <summary>
		/// The default map linear unit is used until Query finds a match, and index -1 means no
		/// list entry is selected yet.
		/// </summary>
		private LinearDisplayUnit _selectedUnit = DisplayUnitEnvironment.GetEnvironment.DefaultMapLinearUnit;
		private int _selectedUnitIndex = -1;
		private string _labelText = "";

		// label pos
		private int _labelPositionIndex = -1;

		// division
		private string _divisionValueText = "";
		private double? _divisionValue;

		// delayed
		private DelayedExecute _deDivisions = new DelayedExecute();
		private DelayedExecute _deSubdivisions = new DelayedExecute();

		// division / subdivision
		private int? _divisions;
		private int? _subdivisions;

		#endregion Private Members
	}
}
