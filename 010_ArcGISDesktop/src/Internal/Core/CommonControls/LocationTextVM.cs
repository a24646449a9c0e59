/*
 * Keeps a point and its text form in step for a location text box: setting Location formats the
 * point through the geodesy service into Text, and typing into Text parses it back into the point.
 * Edits are committed by Enter or by losing focus. The commit reparses the text and pushes the
 * point to the parent when the parent's IDataErrorInfo reports no error; otherwise it restores the
 * last good text. One unit interop object is built on first use and refilled each time
 * LocationUnit changes, after which the same point is reformatted in the new unit. The static
 * helpers normalize text and check it against a regex chosen by the unit's PE code.
 */
using System;
using System.ComponentModel;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
	public class LocationTextVM : ControlVMBase
	{
		#region private fields
		private bool _isFocused;
		/// <summary>
		/// Holds the most recent non-empty formatted text, so a failed edit can be rolled back to
		/// it.
		/// </summary>
		private string _lastText = string.Empty;
		private LocationDisplayUnit _locationUnit;
		private IDisplayUnitInterop _unitInterop;
		private string _spatialRefXml;
		private string _text = string.Empty;
		/// <summary>
		/// NaN in either coordinate marks the point as empty; see IsEmpty.
		/// </summary>
		private WKSPoint _location;

		#endregion

		public LocationTextVM(IControlParent parent, string propName)
                : base(parent, propName)
		{
			// make _location empty
			_location.X = _location.Y = double.NaN;

			// Setting the unit here also reformats the still-empty point, which gives empty text.
			LocationUnit = DisplayUnitEnvironment.GetEnvironment.DefaultLocationUnit;
			this.EnterCmd = new RelayCommand(() => Enter());

			DefaultLocationUnitChangedEvent.Subscribe(OnLocationUnitsChanged);
		}

		~LocationTextVM()
		{
			DefaultLocationUnitChangedEvent.Unsubscribe(OnLocationUnitsChanged);
		}

		/// <summary>
		/// The control follows a default-unit change only while it is still on the old default, so
		/// a unit set explicitly through SetLocation is kept.
		/// </summary>
		private void OnLocationUnitsChanged(UnitChangedEventArgs args)
		{
			if (_locationUnit == args.OldUnit)
				LocationUnit = args.NewUnit as LocationDisplayUnit;
		}

		#region Properties
		public bool IsFocused
		{
			get { return _isFocused; }
			set
			{
				_isFocused = value;
				// Losing focus commits the typed text the same way Enter does.
				if (!value)
					FormatText();
			}
		}

		public RelayCommand EnterCmd { get; private set; }

		public void Enter()
		{
			FormatText();
		}

		public LocationDisplayUnit LocationUnit
		{
			get { return _locationUnit; }
			set
			{
				// The point is captured before the unit changes and reassigned at the end, so the
				// same coordinates are reformatted into the new unit's text.
				var loc = Location;

				_locationUnit = value;

				if (_locationUnit != null)
				{
					// The interop is created once and reused; later unit changes only overwrite
					// its settings.
					if (_unitInterop == null)
						_unitInterop = GeodesyUtilities.GeodesyService.CreateDisplayUnitInterop();

					_unitInterop.SetPECode(_locationUnit.PECode);
					_unitInterop.SetPEName(_locationUnit.PEName);
					_unitInterop.SetAbbreviationName(_locationUnit.AbbreviationName);
					_unitInterop.SetDisplayName(_locationUnit.DisplayName);
					_unitInterop.SetDisplayNamePlural(_locationUnit.DisplayNamePlural);
					_unitInterop.SetMetersPerUnit(_locationUnit.SquareMetersPerUnit);
					_unitInterop.SetPrecision(_locationUnit.Precision);

					//serialize out _locationUnit.NumericFormat and pass it to the display unit interop

					_unitInterop.SetNumericFormatXML(XmlUtil.SerializeCartoXObject(_locationUnit.NumericFormat));
				}

				Location = loc;
			}
		}

		public void SetLocation(double x, double y, string spatialRefXml, LocationDisplayUnit locationUnit = null)
		{
			if (locationUnit != null)
				LocationUnit = locationUnit;
			
			// The spatial reference is stored before Location is set because formatting reads it.
			this._spatialRefXml = spatialRefXml;

			WKSPoint newPoint;
			newPoint.X = x;
			newPoint.Y = y;

			Location = newPoint;
		}

		private bool IsEmpty(WKSPoint location)
		{
			return double.IsNaN(location.X) || double.IsNaN(location.Y);
		}

		public WKSPoint Location
		{
			get { return _location; }
			private set
			{
				_location = value; // _location used in the code below...so set it first.
				_text = FormatLocation(_location);
				// An empty result, from an empty point or a failed format, does not overwrite the
				// last good text.
				if (!string.IsNullOrEmpty(_text))
				{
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
				// The text is kept exactly as typed; ParseLocation returns the current point when
				// parsing fails, so _location changes only on a successful parse.
				_text = value;
				_location = ParseLocation(_text);
				if (!IsEmpty(_location))
					NotifyPropertyChanged("Text");
			}
		}

		public bool ValidateProperty()
		{
			//When _text is Null or Empty, property is valid
			if (string.IsNullOrEmpty(_text))
				return true;

			return ValidateLocation(_locationUnit.PECode, _text);
		}
		#endregion

		#region Private methods
		private WKSPoint ParseLocation(string text)
		{
			string locString = NormalizeLocation(_locationUnit.PECode, text);

			// If the service throws, the current point is returned, so unparsable text leaves
			// Location unchanged.
			WKSPoint parsedLocation = _location;
			try
			{
				parsedLocation = GeodesyUtilities.GeodesyService.ParseLocation(locString, _spatialRefXml, _unitInterop);
			}
			catch (Exception)
			{
				return _location;
			}

			return parsedLocation;
		}

		private string FormatLocation(WKSPoint location)
		{
			if (IsEmpty(location))
				return string.Empty;

			string newText = string.Empty;

			try
			{
				// Any exception yields empty text, which the Location setter then does not store
				// as _lastText.
				newText = GeodesyUtilities.GeodesyService.FormatLocation(location.X, location.Y, _spatialRefXml, _unitInterop, false);
			}
			catch (Exception)
			{
			}

			return newText;
		}

		private void FormatText()
		{
			// Nothing is committed if the text still equals the last formatted text.
			if (_text == _lastText)
				return;

			IDataErrorInfo dataErrorInfo = _parent as IDataErrorInfo;

			WKSPoint location1 = ParseLocation(_text);
			// The point is committed only if the parse gives a non-empty point and the parent's
			// error indexer reports nothing for this property; otherwise the last good text is
			// parsed and formatted again.
			if (!IsEmpty(location1) && dataErrorInfo[_propName] == null)
			{
				Location = location1;
				if (_parent != null)
				{
					_parent.NotifyChanged(_propName, !_parent.Initialized());
					NotifyPropertyChanged(new PropertyChangedEventArgs(_propName));
				}
			}
			else
				Location = ParseLocation(_lastText);
		}
		#endregion

		#region Validate location against regex
		internal static bool ValidateLocation(int peCode, string locString)
		{
			System.Text.RegularExpressions.Regex regEntry = null;
			string regEx = "";
			string alterRegEx = "";
			bool found = false;

			// Each listed PE code selects a primary pattern, and two of the cases also set an
			// alternate pattern that is tried when the primary fails. Any other code uses two
			// optionally signed decimals separated by a space or a comma.
			switch (peCode)
			{
				case 909000:
				case 909001:
					regEx = @"([1-9]|[1-5](\d)?|[6][0])[A-Z]([A-Z][A-Z])?(\d{0,8})?(\d{0,8})?";
					break;
				case 909002:
					regEx = @"([0-9]|[1-5](\d)?|[6][0])([N]|[S])(\s)?(\d{0,8})?(\s)?(\d{0,8})?";
					break;
				case 909003:
					regEx = @"([0-9]{1,2})(\.(\d{0,8})?)?(N|S)((,(\s)?)|(\s))([0-9]{1,3})(\.(\d{0,8})?)?(E|W)";
					alterRegEx = @"(-)?([0-9]{1,2})(\.(\d{0,8})?)?((,(\s)?)|(\s))(-)?([0-9]{1,3})(\.(\d{0,8})?)?";
					break;
				case 909004:
					regEx = "[0-9]{1,2}(\\s)[0-9]{1,2}(\\s)[0-9]{1,2}(\\.[0-9]{1,8})?(N|S)((\\s)|,(\\s)?)[0-9]{1,3}(\\s)" +
						"[0-9]{1,2}(\\s)[0-9]{1,2}(\\.[0-9]{1,8})?(E|W)";
					alterRegEx = "(-)?[0-9]{1,2}(\\s)[0-9]{1,2}(\\s)[0-9]{1,2}(\\.[0-9]{1,8})?((\\s)|,(\\s)?)(-)?[0-9]{1,3}(\\s)" +
						"[0-9]{1,2}(\\s)[0-9]{1,2}(\\.[0-9]{1,8})?";
					break;
				case 909005:
					regEx = "([0-9]|[1-8][0-9]|[1][0-7][0-9])(\\s)([0-9]|[0-5][0-9])(.(\\d){0,8})?(\\s)?(N|S)((,(\\s)?)|(\\s))" +
						"([0-9]|[0-8][0-9])(\\s)([0-9]|[0-5][0-9])(.(\\d){0,8})?(\\s)?(E|W)";
					break;
				default:
					regEx = "(-)?[0-9]{1,12}(\\.[0-9]{1,10})?((\\s)|,(\\s)?)(-)?[0-9]{1,12}(\\.[0-9]{1,10})?";
					break;
			}

			regEntry = new System.Text.RegularExpressions.Regex(regEx);
			// The pattern is unanchored, so the text is valid only if some match equals the whole
			// string. With the default pattern, "12.5, -3" passes, while "12.5, -3x" fails because
			// its match stops at "-3".
			if (regEntry.IsMatch(locString))
				foreach (System.Text.RegularExpressions.Match match in regEntry.Matches(locString))
					if (match.Value.Equals(locString))
						found = true;

			if (!found && !string.IsNullOrEmpty(alterRegEx))
			{
				regEntry = new System.Text.RegularExpressions.Regex(alterRegEx);
				if (regEntry.IsMatch(locString))
					foreach (System.Text.RegularExpressions.Match match in regEntry.Matches(locString))
						if (match.Value.Equals(locString))
							found = true;
			}

			return found;
		}
		#endregion

		internal static string NormalizeLocation(int peCode, string location)
		{
			string locString = location;
			// Leading zeros are stripped from each space-separated part, so "005 010" becomes "5
			// 10". A part made only of zeros becomes empty.
			string[] parts = location.Split(' ');
			if (parts.Length > 0)
			{
				// Trim any leading zero's from each of the parts.
				locString = parts[0].TrimStart('0');
				for (int n = 1; n < parts.Length; n++)
					locString = locString + " " + parts[n].TrimStart('0');
			}

			// For codes 909000 to 909002, all spaces are then removed, so "12 N 34" becomes
			// "12N34".
			if (peCode >= 909000 && peCode <= 909002)
				locString = locString.Replace(" ", "");

			return locString;
		}
	}
}
