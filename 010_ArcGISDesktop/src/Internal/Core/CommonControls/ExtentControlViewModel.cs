/*
 * Edits an envelope through four numeric text view models (left, bottom, right, top) and two
 * location text view models (lower left, upper right), all created with the same parent.
 * InitializeAsync serializes the extent's spatial reference inside QueuedTask.Run and passes the
 * string to Initialize, which copies the envelope, picks units through SyncUnits and pushes the
 * coordinates into the children. Any child PropertyChanged, or the Enter command, runs SyncExtent,
 * which writes the children's values back into the copied envelope and raises Extent. While
 * _initializing is set, child notifications are ignored so that filling the children cannot
 * overwrite the copy midway.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using static ArcGIS.Desktop.Internal.Core.GeodesyUtilities;
using ArcGIS.Desktop.Internal.DesktopService;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Core.Properties;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
	public class ExtentControlViewModel : ControlVMBase
	{
		public const string LeftProperty = "Left";
		public const string BottomProperty = "Bottom";
		public const string RightProperty = "Right";
		public const string TopProperty = "Top";

		public const string LowerLeftProperty = "LowerLeft";
		public const string UpperRightProperty = "UpperRight";
		public const string ExtentProperty = "Extent";
		public const string ShowLocationUnitsProperty = "ShowLocationUnits";
		public const string ShowAdvancedLocationUnitsProperty = "ShowAdvancedLocationUnits";

		public ExtentControlViewModel(IControlParent parent, bool showTitle = true, string customTitle = "") : base(parent, ExtentProperty)
		{
			// this is a client property; default it to the environment's location units
			_locationUnits = DisplayUnitEnvironment.GetEnvironment.DefaultLocationUnit;

			// get this client's showLocationUnit property
			_showLocationUnits = Settings.Default.ShowLocationUnits;

			_parent = parent;
			ShowTitle = showTitle;
            if (string.IsNullOrEmpty(customTitle))
            {
                Title = Properties.Resources.Extent;
            }
            else
            {
                Title = customTitle;
            }

			// Meters only give the children a starting unit; Initialize replaces it through
			// SyncUnits with the units of the extent's spatial reference.
			DisplayUnit decUnits = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(9001, DisplayUnitType.Any); // meters

			Left = new DoubleTextVM(_parent, LeftProperty, decUnits);
			Left.PropertyChanged += ExtentPropertyChanged;

			Bottom = new DoubleTextVM(_parent, BottomProperty, decUnits);
			Bottom.PropertyChanged += ExtentPropertyChanged;

			Right = new DoubleTextVM(_parent, RightProperty, decUnits);
			Right.PropertyChanged += ExtentPropertyChanged;

			Top = new DoubleTextVM(_parent, TopProperty, decUnits);
			Top.PropertyChanged += ExtentPropertyChanged;

			LowerLeft = new LocationTextVM(_parent, LowerLeftProperty);
			LowerLeft.PropertyChanged += ExtentPropertyChanged;

			UpperRight = new LocationTextVM(_parent, UpperRightProperty);
			UpperRight.PropertyChanged += ExtentPropertyChanged;

			// Enter rebuilds the extent from the current child values even when no child has
			// raised a change.
			_enterCmd = new RelayCommand(() => OnExtentChanged(), true);
		}

		~ExtentControlViewModel()
		{
			_enterCmd.Disconnect();
		}

		public EnvelopeN Extent
		{
			get { return _extent; }
		}

		public async Task InitializeAsync(EnvelopeN extent, DisplayUnit locationUnits= null)
		{
			// It stays empty when the extent has no spatial reference, and Initialize then turns
			// location units off.
			string extentSpatRefStr = String.Empty;
			if (extent.SpatialReference != null)
			{
				extentSpatRefStr = await QueuedTask.Run(() =>
				{
					//Rely on the SR conversion outside of the initialize call
					return XmlUtil.SerializeCartoXObject(extent.SpatialReference);
				});
			}
			Initialize(extent, extentSpatRefStr, locationUnits);
		}

		// Get a local copy of the extent; get its SR string; tell DUE those are the native units
		// Sync the units
		// Convert the extent spatial ref/native units to display units
		public void Initialize(EnvelopeN extent, string extentSpatialRef, DisplayUnit locationUnits= null)
		{
			// get this client's showLocationUnit property
			SetProperty(ref _showLocationUnits, Settings.Default.ShowLocationUnits, () => ShowLocationUnits);
			ShowLocationUnitsEnabled = true;
			ReadOnly = false;

			// SyncExtent later writes X and Y edits into this copy rather than into the envelope
			// the caller passed in; Z and M are copied here and never changed afterwards.
			_extent = new EnvelopeN
			{
				XMin = extent.XMin,
				XMax = extent.XMax,
				YMin = extent.YMin,
				YMax = extent.YMax,
				ZMin = extent.ZMin,
				ZMax = extent.ZMax,
				MMin = extent.MMin,
				MMax = extent.MMax,
				SpatialReference = extent.SpatialReference
			};

			_extentSpatRef = extentSpatialRef;

			// Units must be set before the values below, because each DoubleTextVM converts an
			// assigned value from its native unit to its display unit at assignment time.
			SyncUnits(locationUnits);

			// Without this guard, setting Left.Value would raise a change that runs SyncExtent,
			// which would overwrite _extent.XMax with Right's old value before the Right.Value
			// assignment below reads it.
			_initializing = true;

			WKSPoint ll = new WKSPoint { X = _extent.XMin, Y = _extent.YMin};
			WKSPoint ur = new WKSPoint { X = _extent.XMax, Y = _extent.YMax };
			
			// set location text controls values in native units

			LowerLeft.SetLocation(ll.X, ll.Y, _extentSpatRef, _locationUnits as LocationDisplayUnit);
			UpperRight.SetLocation(ur.X, ur.Y, _extentSpatRef, _locationUnits as LocationDisplayUnit);

			// These are raw extent coordinates, given in the native unit that SyncUnits passed to
			// SetUnits.
			Left.Value = _extent.XMin;
			Bottom.Value = _extent.YMin;
			Right.Value = _extent.XMax;
			Top.Value = _extent.YMax;

			_initializing = false;

			// if the extent spatial ref is null, or the location display units are the same as 
			// the extent units, or the location text values are invalid, disable the control
			// and go with linear units
			if (String.IsNullOrEmpty(_extentSpatRef) ||
				(_extentUnits != null && _extentUnits.PECode == _locationUnits.PECode) ||
				String.IsNullOrEmpty(LowerLeft.Text) || String.IsNullOrEmpty(UpperRight.Text))
			{
				// After the flag is forced off, SyncUnits(null) keeps the current location units
				// but recomputes the display unit, so the four numbers fall back to the extent's
				// own units.
				ShowLocationUnitsEnabled = false;
				SetProperty(ref _showLocationUnits, false, () => ShowLocationUnits);
				SyncUnits(null);
			}

			NotifyPropertyChanged(ShowAdvancedLocationUnitsProperty);
		}

		public bool ShowTitle { get; set; }

		public string Title { get; set; }

		public DoubleTextVM Left { get; private set; }

		public DoubleTextVM Bottom { get; private set; }

		public DoubleTextVM Right { get; private set; }

		public DoubleTextVM Top { get; private set; }

		public LocationTextVM LowerLeft { get; private set; }

		public LocationTextVM UpperRight { get; private set; }

		/// <summary>
		/// Codes 909000 through 909002 inclusive count as grid units; SyncUnits never uses them as
		/// the numbers' display unit, and they turn on ShowAdvancedLocationUnits.
		/// </summary>
		public bool IsGridUnit(int peCode)
		{
			return peCode >= 909000 &&
				peCode <= 909002;
		}

		/// <summary>
		/// Codes 909003 through 909005 inclusive are treated the same way as the grid range.
		/// </summary>
		public bool IsLatLonUnit(int peCode)
		{
			return peCode >= 909003 &&
				peCode <= 909005;
		}

		// used by grid marker control
		public bool ShowAdvancedLocationUnits
		{
			get
			{
				if (!ShowLocationUnits) return false;

				return IsGridUnit(_locationUnits.PECode) || IsLatLonUnit(_locationUnits.PECode);
			}
		}

		public string ShowLocationUnitsCaption
		{
			get { return string.Format(Resources.ShowLocationUnitsFormat, _locationUnits.DisplayNamePlural); }
		}

		public bool ShowLocationUnits
		{
			get { return _showLocationUnits; }
			set
			{
				if (_showLocationUnits == value) return;

				// Initialize reads the flag from settings rather than from the field, so the
				// setting has to be stored first; Initialize may then still force the flag back to
				// false.
				Settings.Default.ShowLocationUnits = value;
				Initialize(_extent, _extentSpatRef);

				NotifyPropertyChanged(ShowLocationUnitsProperty);
				NotifyPropertyChanged(ShowAdvancedLocationUnitsProperty);
			}
		}

		public bool ShowLocationUnitsEnabled
		{
			get { return _showLocationUnitsEnabled; }
			set { SetProperty(ref _showLocationUnitsEnabled, value, () => ShowLocationUnitsEnabled); }
		}

		public bool ReadOnly
		{
			get { return _readOnly; }
			set { SetProperty(ref _readOnly, value, () => ReadOnly); }
		}

		public bool IsEnabled
		{
			get { return _isEnabled; }
			set { SetProperty(ref _isEnabled, value, () => IsEnabled); }
		}

		// used if one of the child VMs is changing
		public string ValidateProperty(string propertyName)
		{
			// A property name that matches no child falls through and counts as valid.
			switch (propertyName)
			{
			case LeftProperty:
				if (!Left.ValidateProperty())
					return Resources.InvalidCoordinateValue;
				break;
			case BottomProperty:
				if (!Bottom.ValidateProperty())
					return Resources.InvalidCoordinateValue;
				break;
			case RightProperty:
				if (!Right.ValidateProperty())
					return Resources.InvalidCoordinateValue;
				break;
			case TopProperty:
				if (!Top.ValidateProperty())
					return Resources.InvalidCoordinateValue;
				break;
			case LowerLeftProperty:
				if (!LowerLeft.ValidateProperty())
					return Resources.InvalidCoordinateValue;
				break;
			case UpperRightProperty:
				if (!UpperRight.ValidateProperty())
					return Resources.InvalidCoordinateValue;
				break;
			}

			return String.Empty;
		}

		// used if this ExtentControl VM is invalid
		protected override async Task<string> ValidatePropertyAsync(string propertyName)
		{
			// A child's own check runs first, and the base validation only runs when that check
			// passes.
			string msg = ValidateProperty(propertyName);
			if (!String.IsNullOrEmpty(msg))
				return msg;

			return await base.ValidatePropertyAsync(propertyName);
		}

		private void SyncExtent()
		{
			// A number with no value becomes NaN, so the envelope holds NaN instead of keeping the
			// previous coordinate.
			WKSPoint ll = ShowLocationUnits
				              ? LowerLeft.Location
				              : new WKSPoint {X = Left.Value ?? double.NaN, Y = Bottom.Value ?? double.NaN};

			WKSPoint ur = ShowLocationUnits
				              ? UpperRight.Location
				              : new WKSPoint {X = Right.Value ?? double.NaN, Y = Top.Value ?? double.NaN};

			_extent.XMin = ll.X;
			_extent.YMin = ll.Y;
			_extent.XMax = ur.X;
			_extent.YMax = ur.Y;
		}

		private void SyncUnits(DisplayUnit locationUnits)
		{
			// A null argument keeps the current location units, as in the fallback inside
			// Initialize.
			if (locationUnits != null)
			{
				_locationUnits = locationUnits;
				NotifyPropertyChanged("ShowLocationUnitsCaption");
			}

			// Get the native unit
			int nativePECode = GeodesyService.QueryUnitCode(_extentSpatRef);
			_extentUnits = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(nativePECode, DisplayUnitType.Any);

			// get the display unit
			DisplayUnit displayUnit = ShowLocationUnits && !IsGridUnit(_locationUnits.PECode) && !IsLatLonUnit(_locationUnits.PECode) // don't include grid or lat long unit
				? _locationUnits
				: _extentUnits;

			// Go ahead and set the units on the 4 numbers
			_initializing = true;

			Left.SetUnits(_extentUnits, displayUnit);
			Bottom.SetUnits(_extentUnits, displayUnit);
			Right.SetUnits(_extentUnits, displayUnit);
			Top.SetUnits(_extentUnits, displayUnit);

			_initializing = false;
		}

		#region Event Handlers

		private void ExtentPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Changes raised while Initialize or SyncUnits is filling the children are dropped
			// here; only user edits reach OnExtentChanged.
			if (_initializing) return;

			OnExtentChanged();
		}

		private void OnExtentChanged()
		{
			SyncExtent();

			NotifyPropertyChanged(ExtentProperty);
		}

		#endregion

		#region Commands

		public ICommand EnterCmd
		{
			get { return _enterCmd; }
		}

		#endregion

		#region Private members

		private EnvelopeN _extent;
		private string _extentSpatRef;
		private DisplayUnit _extentUnits;
		private DisplayUnit _locationUnits;
		private bool _showLocationUnits;
		private bool _showLocationUnitsEnabled = true;
		private bool _readOnly;
		private bool _initializing;
		private bool _isEnabled;
		private RelayCommand _enterCmd;

		#endregion
	}
}
