using ArcGIS.Desktop.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using static ArcGIS.Desktop.Internal.Core.GeodesyUtilities;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
	/// <summary>
	/// Text box view model for one number. _value is held in display units; Value converts between
	/// native and display units on the way in and out, and Text parses with whichever parser
	/// Initialize picked for the current unit kind.
	/// </summary>
	public class DoubleTextVM : ControlVMBase
	{
		public DoubleTextVM(IControlParent parent, string propName, DisplayUnit nativeUnit = null, DisplayUnit displayUnit = null,  Attributes attributes = Attributes.None, Func<string, double> strToValFunc = null, Func<double, string> valToStrFunc = null) : base(parent, propName)
		{
			_attributes = attributes;

			_nativeUnit = nativeUnit;

			// With no display unit given, the number is shown in its native unit and Value does no
			// conversion.
			_displayUnit = displayUnit ?? nativeUnit;

			EnterCmd = new RelayCommand(() => Enter(), true);

			_linearDisplayUnits = new List<LinearDisplayUnit>();

			foreach (LinearDisplayUnit du in DisplayUnitEnvironment.GetEnvironment.PageUnits)
			{
				_linearDisplayUnits.Add(du);
			}

			foreach (LinearDisplayUnit du in DisplayUnitEnvironment.GetEnvironment.MapLinearUnits)
			{
				_linearDisplayUnits.Add(du);
			}

			// Initialize runs before the custom functions are applied, so caller-supplied parse
			// and format functions replace the unit-based ones. A later SetUnits or Attributes
			// change calls Initialize again and puts the unit-based ones back.
			Initialize();

			if (strToValFunc != null)
				_strToValFunc = strToValFunc;

			if (valToStrFunc != null)
				_valToStrFunc = valToStrFunc;
		}

		public bool IsFocused
		{
			get { return _isFocused; }
			set
			{
				_isFocused = value;
				// when focus is lost, format the double text's value to text, and to
				// keep the post-formatted text when focus comes back
				if (!value)
					FormatText();
			}
		}

		public RelayCommand EnterCmd { get; private set; }

		public void Enter()
		{
			FormatText();
		}

		// setting both native and display units
		public void SetUnits(DisplayUnit nativeUnit, DisplayUnit displayUnit = null)
		{
			// Read the value in native units before the units change, so it can be re-applied and
			// converted into the new display unit.
			double? val = Value;

			// Clearing the last valid text means a later FormatText can never treat the old unit's
			// text as current.
			_lastText = string.Empty;

			_nativeUnit = nativeUnit;

			_displayUnit = displayUnit;

			if (_nativeUnit == null) _nativeUnit = displayUnit;

            if (_displayUnit == null) _displayUnit = nativeUnit;

			Initialize();

			// redoing the value again to have it re-formatted
			Value = val;
		}

		public string ZeroText { get; set; }

		public Attributes Attributes
		{
			get { return _attributes; }
			set
			{
				if (_attributes == value) return;

				_attributes = value;
				Initialize();
				// Re-assigning Value re-runs the conversion and formatting under the new
				// attributes; a null value is left alone so the box stays empty.
				if (_value != null)
					Value = Value;
			}
		}

		public bool HasValue
		{
			get { return _value.HasValue && !double.IsNaN(_value.Value); }
		}

		public double? Value
		{
			get
			{
				double? returnVal = _value;

				// Conversion runs only when both units are set; Percentage mode clears both, so
				// percentages pass through unchanged.
				if (returnVal != null && _displayUnit != null && _nativeUnit != null)
					returnVal = GeodesyService.ConvertDistance(returnVal.Value, _displayUnit.PECode, _nativeUnit.PECode);

				return returnVal;
			}
			set
			{
				_value = value;

				// Stored in display units, so the text and the value held here always agree
				// without a further conversion.
				if (_value.HasValue && _displayUnit != null && _nativeUnit != null)
					_value = GeodesyService.ConvertDistance(_value.Value, _nativeUnit.PECode, _displayUnit.PECode);

				if (_value.HasValue)
				{
					_text = ValueToString(_value);

					// track the value for which the string is valid for
					if (!String.IsNullOrEmpty(_text))
						_lastText = _text;
				}

				NotifyPropertyChanged("Text");
			}
		}

		public string Text
		{
			get { return _text; }
			set
			{
				// Text is stored even when it does not parse, so the user's typing is kept.
				// Invalid input leaves _value null, and no change notice is raised until the text
				// parses.
				_text = value;

				// only set the 'real' value if this is valid
				_value = StringToValue(value);

				// if NaN, make it null
				if (double.IsNaN(_value.Value))
					_value = null;

				if (_value.HasValue)
					NotifyPropertyChanged("Text");
			}
		}

		public int NumDecimalPlaces
		{
			get { return _numDecimalPlaces; }
			set
			{
				// Values below 1 are ignored, so the format always has at least one optional
				// decimal. For example, 3 gives "0.###".
				if (value < 1)
					return;

				_numDecimalPlaces = value;
				_decimalPlacesStr = "0.";

				for (int i = 0; i < _numDecimalPlaces; ++i)
					_decimalPlacesStr += "#";
			}
		}

		private void Initialize()
		{
			if (_attributes == Attributes.Percentage)
			{
				// Percentage mode drops both units, so no distance conversion is applied to a
				// fraction such as 0.25.
				_displayUnit = _nativeUnit = null;
				_suffix = " %";
				_strToValFunc = PercentageTextToValue;
				_valToStrFunc = ValueToPercentageText;
			}
			else
			{
				if (_displayUnit is LinearDisplayUnit || _displayUnit is LocationDisplayUnit)
				{
					_suffix = " " + _displayUnit.AbbreviationName; // note the space
					_strToValFunc = UnitsTextToValue;
					_valToStrFunc = ValueToUnitsText;
				}
				else if (_displayUnit is AngularDisplayUnit)
				{
					_suffix = " " + _displayUnit.AbbreviationName; // note the space

                    // For PE code 9102 the suffix is the degree sign rather than the unit's
                    // abbreviation. DegreesTextToValue also accepts that sign.
                    if (_displayUnit.PECode == 9102)
						_suffix = " °";

					_strToValFunc = DegreesTextToValue;
					_valToStrFunc = ValueToDegreesText;
				}
				else
				{
					_strToValFunc = TextToValue;
					_valToStrFunc = ValueToText;
				}
			}

			// get the number of decimal points we should show
			if (_linearDisplayUnits != null)
			{
				// Decimal places follow the rounding setting of a matching page or map linear
				// unit. When no unit matches, the previous setting stays.
				var lu = _linearDisplayUnits.Find(u => u.PECode == _displayUnit?.PECode);

				if (lu != null)
					NumDecimalPlaces = lu.NumericFormat.RoundingValue;
			}
		}

		public bool ValidateProperty()
		{
			if (String.IsNullOrEmpty(_text))
				return true;

			double val = StringToValue(_text);

			if (double.IsNaN(val))
				return false;

			switch (_attributes)
			{
			case Attributes.Positive:
				if (val <= 0)
					return false;
				break;
			// IncludeNegativeSign rejects negatives here, even though the parser only flips the
			// sign for Positive and IncludeNegativeSign. AllowNegative accepts them.
			case Attributes.AllowNegative:
				break;
			case Attributes.IncludeNegativeSign:
				if (val < 0)
					return false;
				break;
			case Attributes.RangeFrom0To1:
				if (val < 0 || val > 1)
					return false;
				break;
			}

			if (_displayUnit != null)
			{
                switch (_displayUnit.PECode)
				{
                case 9101: // radians
					// Angles must lie strictly inside one full turn in either direction. Values at
					// exactly ±2π rad or ±360° fail.
					const double rad = 2 * Math.PI;
					if (val <= -rad || val >= rad)
						return false;
					break;
                case 9102: // degrees
					if (val <= -360 || val >= 360)
						return false;
					break;
				}
			}

			return true;
		}

		private double TextToValue(string text)
		{
			double val;

			if (double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out val))
			{
                switch (_attributes) // a negative number entered for these attributes is converted to a positive value
				{
                    case Attributes.Positive:
				    case Attributes.IncludeNegativeSign:
						if (val < 0)
							val = -val;
						break;
				}
			}
			else
				val = double.NaN;

			return val;
		}

		private string ValueToText(double value)
		{
			return value.ToString(_decimalPlacesStr, CultureInfo.CurrentCulture);
		}

		private double PercentageTextToValue(string text)
		{
			double val = double.NaN;
			//we get here for double display, so need to remove % symbol
			text = text.Replace('%', ' ');
			text = text.Trim();

			if (double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out val))
			{
				return val * 0.01;
			}

			return double.NaN;
		}

		private string ValueToPercentageText(double value)
		{
			return value.ToString("P0", CultureInfo.CurrentCulture);
		}

		private double UnitsTextToValue(string text)
		{
			double val = double.NaN;
			DisplayUnit parsedDU = _displayUnit;

			foreach (var d in _linearDisplayUnits)
			{
				if (!String.IsNullOrEmpty(d.AbbreviationName) && text.EndsWith(d.AbbreviationName, true, CultureInfo.CurrentCulture))
				{
					// The trailing abbreviation is cut off in whatever case it was typed; it is also
					// removed elsewhere as written and in upper case.
					text = text.Substring(0, text.Length - d.AbbreviationName.Length);
					text = text.Replace(d.AbbreviationName, ""); // remove unit from text to convert to value
					text = text.Replace(d.AbbreviationName.ToUpper(), "");
					parsedDU = d;
					break;
				}
			}

			text = text.Trim();

			if (double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out val))
			{
				// A number typed with a different linear unit is converted into the box's display
				// unit. For example, "1 km" in a meter box becomes 1000.
				if (_displayUnit.PECode != parsedDU.PECode)
				{
					val = GeodesyService.ConvertDistance(val, parsedDU.PECode, _displayUnit.PECode);
				}

				return val;
			}

			return double.NaN;
		}

		private string ValueToUnitsText(double value)
		{
			return value.ToString(_decimalPlacesStr, CultureInfo.CurrentCulture) + _suffix;
		}

		private double DegreesTextToValue(string text)
		{
			double val = double.NaN;
			AngularDisplayUnit parsedDU = _displayUnit as AngularDisplayUnit;

            foreach (AngularDisplayUnit du in DisplayUnitEnvironment.GetEnvironment.MapAngularUnits)
			{
				// There is no break here, so every angular unit whose abbreviation ends the text
				// is stripped, and the last match wins.
				if (text.EndsWith(du.AbbreviationName, true, CultureInfo.CurrentCulture))
				{
					text = text.Substring(0, text.Length - du.AbbreviationName.Length);
					text = text.Replace(du.AbbreviationName, ""); // remove unit from text to convert to value
					text = text.Replace(du.AbbreviationName.ToUpper(), "");
					parsedDU = du;
				}
			}

			if (text.EndsWith("°", true, CultureInfo.CurrentCulture))
			{
				text = text.Replace("°", "");
                parsedDU = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(9102, DisplayUnitType.Any) as AngularDisplayUnit;
			}

			text = text.Trim();

			if (double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out val))
			{
				// The remainder keeps the sign of the input, so 370 becomes 10 and -370 becomes
				// -10. It is applied before unit conversion, so one full turn is taken in the typed unit.
				val = val % GeodesyService.ConvertAngle(360, 9102, parsedDU.PECode); // handle case where user inputs a value exceeding 360

                AngularDisplayUnit du = _displayUnit as AngularDisplayUnit;

				if (du.PECode != parsedDU.PECode)
				{
					val = GeodesyService.ConvertAngle(val, parsedDU.PECode, du.PECode);
				}

				return val;
			}

			return double.NaN;
		}

		public void FixAngle()
		{
			double angle = DegreesTextToValue(this.Text);
			if (double.IsNaN(angle))
			{
				this.Value = 0;
			}
			else
			{
				// angle is already in display units, so it is stored without conversion
				_value = angle % 360;
				_text = ValueToString(_value);
				if (!String.IsNullOrEmpty(_text))
					_lastText = _text;
				NotifyPropertyChanged("Text");
			}
		}

		private string ValueToDegreesText(double value)
		{
			return value.ToString("0.##", CultureInfo.CurrentCulture) + _suffix;
		}

		private string ValueToString(double? val)
		{
			if (val.HasValue && !double.IsNaN(val.Value))
			{
				// Values within 12 decimal places of zero show ZeroText when one is set, so tiny
				// leftovers after conversion do not show as "-0" or as noise.
				if (Util.IsAboutEqual(val.Value, 0.0, 12))
				{
					if (!String.IsNullOrEmpty(ZeroText))
						return ZeroText;
					
					return _valToStrFunc(0.0);
				}

				// This formats the field _value, not the argument. FormatText sets _value first,
				// so both paths pass the same number.
				return _valToStrFunc(_value.Value);
			}

			return " ";
		}

		private double StringToValue(string text)
		{
			// ZeroText round-trips to 0 before the unit parser sees it, since that text would not
			// parse as a number.
			if (text == ZeroText)
				return 0.0;

			return _strToValFunc(text);
		}

		private void FormatText()
		{
			// reformat the 'display text' from its parsed value, or revert to the last valid text
			if (_text == _lastText)
			{
				return;
			}
			var idiParent = _parent as IDataErrorInfo;
			double val = StringToValue(_text);
			// The parent's error-info entry for this property must also be empty, so text that
			// parses but fails the parent's checks is rolled back.
			if (!double.IsNaN(val) && (idiParent == null || String.IsNullOrEmpty(idiParent[_propName])))
			{
				_value = val;
				_text = ValueToString(val);
				_lastText = _text;

				if (_parent != null)
				{
					// The second argument is true while the parent is not yet initialized.
					_parent.NotifyChanged(_propName, !_parent.Initialized());

					NotifyPropertyChanged(new PropertyChangedEventArgs(_propName));
				}
			}
			else
			{
				// Reverting re-parses the last valid text, so the value and the text stay in step.
				_value = StringToValue(_lastText);
				_text = _lastText;
			}

			NotifyPropertyChanged("Value");
			NotifyPropertyChanged("Text");
		}

		#region Private members
		private string _suffix = "";
		private string _lastText = string.Empty; // text that was last verified to be valid
		private bool _isFocused;
		private string _text = string.Empty; // display text
		private DisplayUnit _nativeUnit;
		private DisplayUnit _displayUnit;
		private double? _value; // in native units
		private Attributes _attributes;
		private int _numDecimalPlaces = 4;
		private string _decimalPlacesStr = "0.####";
		private Func<string, double> _strToValFunc;
		private Func<double, string> _valToStrFunc;
		private List<LinearDisplayUnit> _linearDisplayUnits;
		#endregion
	}
}
