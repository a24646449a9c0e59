/*
 * Edits a layout page's units and smallest ruler division, and writes them back to the page on OK.
 * The constructor copies the environment's page units into Units, selects the one matching the
 * page's units, and reads the page's ruler division. The property setters mark the model modified
 * and refresh RulerDivisionAttributes, whose spinner settings are rebuilt on each read for the
 * chosen unit. ApplyAsync clones the page on the queued task, converts width and height if the
 * unit changed, sets the division, and replaces the page with the clone.
 */
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Layouts.Control;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ServiceContracts;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
	internal class RulerPropertiesViewModel : ViewModelBase
	{
		private ILayout _layout;
		private PageUnit _selectedUnit;
		private double _rulerDivision;
		private DoubleEditAttributes _rulerDivisionAttributes;
		private bool? dialogResult;
		private System.Collections.ObjectModel.ObservableCollection<PageUnit> _units { get; set; }

		public System.Collections.ObjectModel.ObservableCollection<PageUnit> Units => _units;

		public PageUnit SelectedUnit
		{
			get
			{
				return _selectedUnit;
			}
			set
			{
				// A null unit is ignored, so the selection can never be cleared; an actual change
				// refreshes the division's spinner settings, because the increment depends on the
				// unit.
				if (value != null && SetProperty(ref _selectedUnit, value, () => SelectedUnit))
				{
					NotifyPropertyChanged("RulerDivisionAttributes");
					NotifyPropertyChanged("RulerDivision");
					SetModified();
				}
			}
		}

		public double RulerDivision
		{
			get
			{
				return _rulerDivision;
			}
			set
			{
				if (SetProperty(ref _rulerDivision, value, () => RulerDivision))
				{
					NotifyPropertyChanged("RulerDivisionAttributes");
					SetModified();
				}
			}
		}

		public DoubleEditAttributes RulerDivisionAttributes
		{
			get
			{
				// A new attributes object is built on every read, so the spinner increment always
				// follows the current unit; values are limited to the range 1E-07 through 100.
				_rulerDivisionAttributes = new DoubleEditAttributes();
				_rulerDivisionAttributes.Type = DoubleEditType.Double;
				_rulerDivisionAttributes.ShowUnits = false;
				_rulerDivisionAttributes.ShowSpinner = true;
				_rulerDivisionAttributes.InstantCommit = true;
				_rulerDivisionAttributes.Maximum = 100.0;
				_rulerDivisionAttributes.Minimum = 1E-07;
				// With no selected unit the WKID is null and falls to the default increment of
				// 0.1.
				switch (_selectedUnit?.LinearUnit.WKID)
				{
				case 1025:
					_rulerDivisionAttributes.Increment = 0.1;
					break;
				case 1033:
					_rulerDivisionAttributes.Increment = 0.01;
					break;
				case 109008:
					_rulerDivisionAttributes.Increment = 0.015625;
					break;
				default:
					_rulerDivisionAttributes.Increment = 0.1;
					break;
				}
				return _rulerDivisionAttributes;
			}
		}

		public bool IsModified { get; set; }

		public bool? DialogResult
		{
			get
			{
				return dialogResult;
			}
			set
			{
				SetProperty(ref dialogResult, value, () => DialogResult);
			}
		}

		public RulerPropertiesViewModel(ILayout layout)
		{
			_layout = layout;
			// Without a layout or page, Units stays null and no unit is selected.
			if (_layout?.Page == null)
			{
				return;
			}
			_units = new System.Collections.ObjectModel.ObservableCollection<PageUnit>();
			foreach (LinearDisplayUnit pageUnit in DisplayUnitEnvironment.GetEnvironment.PageUnits)
			{
				_units.Add(new PageUnit
				{
					DisplayName = pageUnit.DisplayName,
					LinearUnit = pageUnit.LinearUnit
				});
			}
			NotifyPropertyChanged("Units");
			// A page with no Units is matched as WKID 109008, the same fallback ApplyAsync uses;
			// if no environment unit matches, SelectedUnit stays null.
			_selectedUnit = Units.FirstOrDefault((PageUnit u) => u.LinearUnit.WKID == (_layout.Page.Units != null ? _layout.Page.Units.FactoryCode : 109008));
			NotifyPropertyChanged("SelectedUnit");
			// The fields are set directly instead of through the setters, so loading the page's
			// values does not mark the model modified.
			_rulerDivision = _layout.Page.SmallestRulerDivision;
			NotifyPropertyChanged("RulerDivisionAttributes");
			NotifyPropertyChanged("RulerDivision");
		}

		public void OnOK()
		{
			// The task from ApplyAsync is not awaited, so OnOK returns before the page update
			// finishes.
			ApplyAsync();
		}

		internal void SetModified()
		{
			IsModified = true;
			NotifyPropertyChanged("IsModified");
		}

		internal async Task ApplyAsync()
		{
			DialogResult = true;
			LayoutsModule.RefreshRulers();
			await QueuedTask.Run(async delegate
			{
				// The edits are made on a clone, and SetPageAsync then applies the clone as a
				// whole.
				CIMPage clone = await Util.CloneCIMObjectAsync(_layout.Page);
				int factoryCode = clone.Units != null ? clone.Units.FactoryCode : 109008;
				// Without a selected unit, the page keeps its current units.
				int wKID = _selectedUnit?.LinearUnit.WKID ?? factoryCode;
				// When the old and new unit codes differ, PageUtil.Convert converts width and
				// height from the old code to the new one; when the codes match, size and units
				// stay untouched and only the division changes.
				if (factoryCode != wKID)
				{
					clone.Width = PageUtil.Convert(clone.Width, factoryCode, wKID);
					clone.Height = PageUtil.Convert(clone.Height, factoryCode, wKID);
					clone.Units = CIMGeomertyHelper.ToCoreUnit(_selectedUnit.LinearUnit) as global::ArcGIS.Core.Geometry.LinearUnit;
				}
				// The division is stored exactly as entered, with no unit conversion, even when
				// the units changed.
				clone.SmallestRulerDivision = _rulerDivision;
				await _layout.SetPageAsync(clone, PageUpdateHint.None);
			});
		}
	}
}
