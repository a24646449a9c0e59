/*
 * Code-behind for a user control that offers three map unit types, each held in a
 * MapUnitTypeWrapper whose label, visibility and enabled state are set by dependency-property
 * callbacks. Setting SpatialReferenceXml asynchronously looks up the spatial reference's unit
 * code, resolves the native unit, labels the Native option and shows or hides Degrees. Setting
 * DisplayUnits labels the Display option. Both paths end in CheckShowDisplayOption, which hides
 * Display when no display unit is set or when it has the native unit's PE code, and moves a
 * Display selection to Native in that case. The collection view filter then lets through only
 * wrappers marked visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Core.Properties;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
	/// <summary>
	/// Interaction logic for MapUnitTypeControl.xaml
	/// </summary>
	public partial class MapUnitTypeControl : UserControl
	{
		/// <summary>
		/// Callbacks find entries by MapUnitType with FirstOrDefault, so only the first entry of
		/// each type is ever updated.
		/// </summary>
		public List<MapUnitTypeWrapper> MapUnitTypeWrappers { get; } = new List<MapUnitTypeWrapper>
		{
			new MapUnitTypeWrapper(MapUnitType.Native),
			new MapUnitTypeWrapper(MapUnitType.Display),
			new MapUnitTypeWrapper(MapUnitType.Degrees),
		};

		public MapUnitTypeControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Display is hidden when DisplayUnits is null or shares the native PE code. For example,
		/// if both units are 909003, the option is hidden and a Display selection becomes Native.
		/// While NativeUnits is still null, the PE codes differ, so any non-null display unit is
		/// shown.
		/// </summary>
		private static void CheckShowDisplayOption(MapUnitTypeControl control)
		{
			if (control.DisplayUnits != null && control.DisplayUnits?.PECode == control.NativeUnits?.PECode)
			{
				control.ShowDisplayOption = false;
				if (control.Type == MapUnitType.Display)
					control.Type = MapUnitType.Native;
			}
			else
				control.ShowDisplayOption = control.DisplayUnits != null;
		}

		#region Properties

		public static readonly DependencyProperty EnableDisplayOptionProperty = DependencyProperty.Register(
			"EnableDisplayOption", typeof(Boolean), typeof(MapUnitTypeControl),
			new FrameworkPropertyMetadata(true,FrameworkPropertyMetadataOptions.None, new System.Windows.PropertyChangedCallback(OnEnableDisplayOptionChanged)));

		/// <summary>
		/// Gets or sets whether the Display option is enabled
		/// </summary>
		public bool EnableDisplayOption
		{
			get { return (bool)GetValue(EnableDisplayOptionProperty); }
			set { SetCurrentValue(EnableDisplayOptionProperty, value);}
		}

		private static void OnEnableDisplayOptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MapUnitTypeControl control = d as MapUnitTypeControl;
			if (control == null)
				return;

			bool newValue = (bool)e.NewValue;
			bool? oldValue = (bool?)e.OldValue;
			if (newValue == oldValue)
				return;

			MapUnitTypeWrapper wrapper = control.MapUnitTypeWrappers.FirstOrDefault(w => w.MapUnitType == MapUnitType.Display);
			if (wrapper == null)
				return;

			// Only the Display wrapper's enabled state follows this property.
			wrapper.IsEnabled = newValue;
		}

		public static readonly DependencyProperty ShowDisplayOptionProperty = DependencyProperty.Register(
			"ShowDisplayOption", typeof(Boolean), typeof(MapUnitTypeControl),
			new PropertyMetadata(new System.Windows.PropertyChangedCallback(OnShowDisplayOptionChanged)));

		/// <summary>
		/// Gets or sets whether the Display option is shown (only shown when there is a defined display unit)
		/// </summary>
		public bool ShowDisplayOption
		{
			get { return (bool)GetValue(ShowDisplayOptionProperty); }
			set { SetCurrentValue(ShowDisplayOptionProperty, value); }
		}

		private static void OnShowDisplayOptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MapUnitTypeControl control = d as MapUnitTypeControl;
			if (control == null)
				return;

			bool newValue = (bool)e.NewValue;
			if (newValue == (bool)e.OldValue)
				return;

			// The visibility rule is re-applied here, so a value set from outside that contradicts
			// the unit comparison is overwritten, and the wrapper takes the value that results.
			CheckShowDisplayOption(control);

			MapUnitTypeWrapper wrapper = control.MapUnitTypeWrappers.FirstOrDefault(w => w.MapUnitType == MapUnitType.Display);
			if (wrapper == null)
				return;

			wrapper.IsVisible = control.ShowDisplayOption;
		}

		/// <summary>
		/// The default is Display, and the property binds two-way, so the switch to Native made by
		/// CheckShowDisplayOption flows back to the bound source.
		/// </summary>
		public static readonly DependencyProperty TypeProperty = DependencyProperty.Register(
			"Type", typeof(MapUnitType), typeof(MapUnitTypeControl),
			new FrameworkPropertyMetadata(MapUnitType.Display) { BindsTwoWayByDefault = true});

		/// <summary>
		/// Gets or sets the selected unit type
		/// </summary>
		public MapUnitType Type
		{
			get { return (MapUnitType)GetValue(TypeProperty); }
			set { SetCurrentValue(TypeProperty, value);}
		}

		public static readonly DependencyProperty DisplayUnitsProperty = DependencyProperty.Register(
			"DisplayUnits", typeof(LocationDisplayUnit), typeof(MapUnitTypeControl), new PropertyMetadata(new PropertyChangedCallback(OnDisplayUnitsChanged)));

		/// <summary>
		/// Gets or sets the Display units
		/// </summary>
		public LocationDisplayUnit DisplayUnits
		{
			get { return (LocationDisplayUnit)GetValue(DisplayUnitsProperty); }
			set
			{
				SetCurrentValue(DisplayUnitsProperty, value);
			}
		}

		private static void OnDisplayUnitsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MapUnitTypeControl control = d as MapUnitTypeControl;
			if (control == null)
				return;

			LocationDisplayUnit newValue = (LocationDisplayUnit)e.NewValue;
			// A null display unit returns early, so the Display label and the option's visibility
			// keep their previous state.
			if (newValue == null)
				return;

			if (newValue == (LocationDisplayUnit)e.OldValue)
				return;

			// The label is built from a resource format filled with the Display type name and the
			// unit's plural name.
			control.DisplayUnitLabel = string.Format(StringHelper.FixBidirectionalText(ArcGIS.Desktop.Internal.Core.Properties.Resources.UnitLabelFormat), ArcGIS.Desktop.Internal.Core.Properties.Resources.UnitTypeDisplay, newValue.DisplayNamePlural);
			CheckShowDisplayOption(control);
		}

		public static readonly DependencyProperty SpatialReferenceXmlProperty = DependencyProperty.Register(
			"SpatialReferenceXml", typeof(String), typeof(MapUnitTypeControl),
			new PropertyMetadata(new System.Windows.PropertyChangedCallback(OnSpatialReferenceXmlChanged)));

		/// <summary>
		/// Gets or sets the XML defining the coordinate system to use when converting between unit coordinates 
		/// (e.g. stored in the SpatialReferenceXml) and the selected map units
		/// </summary>
		public string SpatialReferenceXml
		{
			get { return (string)GetValue(SpatialReferenceXmlProperty); }
			set { SetCurrentValue(SpatialReferenceXmlProperty, value);}
		}

		/// <summary>
		/// The callback returns to WPF at the first await; NativeUnits, the labels and the option
		/// visibility change only after both lookups complete.
		/// </summary>
		private static async void OnSpatialReferenceXmlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MapUnitTypeControl control = d as MapUnitTypeControl;
			if (control == null)
				return;

			string newValue = (string)e.NewValue;
			if (newValue == null)
				return;

			if (newValue == (string)e.OldValue)
				return;

			int peCode = await GeodesyUtilities.QueryUnitCodeAsync(newValue);
			// A unit code of 9102 hides the Degrees option, and 909003 is looked up as the native
			// unit in its place.
			control.HasProjection = (peCode != 9102);
			if (peCode == 9102)
				peCode = 909003;

			control.NativeUnits = await DisplayUnitEnvironment.GetEnvironment.FindLocationUnit(peCode, true);
			// If no unit is found, the Native label keeps its previous text, and
			// CheckShowDisplayOption runs with a null NativeUnits.
			if (control.NativeUnits != null)
				control.ProjectionUnitLabel = string.Format(StringHelper.FixBidirectionalText(ArcGIS.Desktop.Internal.Core.Properties.Resources.UnitLabelFormat), ArcGIS.Desktop.Internal.Core.Properties.Resources.UnitTypeNative, control.NativeUnits.DisplayNamePlural);
			
			CheckShowDisplayOption(control);
		}

		/// <summary>
		/// This is a plain property with no change callback, so the code that sets it calls
		/// CheckShowDisplayOption itself afterwards.
		/// </summary>
		private LocationDisplayUnit NativeUnits { get; set; }

		/// <summary>
		/// Each label property forwards its new string to one wrapper's Label through its change
		/// callback.
		/// </summary>
		private static readonly DependencyProperty DisplayUnitLabelProperty = DependencyProperty.Register(
			"DisplayUnitLabel", typeof(String), typeof(MapUnitTypeControl),
			new PropertyMetadata(new System.Windows.PropertyChangedCallback(OnDisplayUnitLabelChanged)));

		private string DisplayUnitLabel
		{
			get { return (string)GetValue(DisplayUnitLabelProperty); }
			set { SetCurrentValue(DisplayUnitLabelProperty, value);}
		}

		private static void OnDisplayUnitLabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MapUnitTypeControl control = d as MapUnitTypeControl;
			if (control == null)
				return;

			string newValue = (string)e.NewValue;
			if (newValue == null)
				return;

			if (newValue == (string)e.OldValue)
				return;

			MapUnitTypeWrapper wrapper = control.MapUnitTypeWrappers.FirstOrDefault(w => w.MapUnitType == MapUnitType.Display);
			if (wrapper == null)
				return;

			wrapper.Label = newValue;
		}

		private static readonly DependencyProperty ProjectionUnitLabelProperty = DependencyProperty.Register(
			"ProjectionUnitLabel", typeof(String), typeof(MapUnitTypeControl),
			new PropertyMetadata(new System.Windows.PropertyChangedCallback(OnProjectionUnitLabelChanged)));

		private string ProjectionUnitLabel
		{
			get { return (string)GetValue(ProjectionUnitLabelProperty); }
			set { SetCurrentValue(ProjectionUnitLabelProperty, value);}
		}

		private static void OnProjectionUnitLabelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MapUnitTypeControl control = d as MapUnitTypeControl;
			if (control == null)
				return;

			string newValue = (string)e.NewValue;
			if (newValue == null)
				return;

			if (newValue == (string)e.OldValue)
				return;

			MapUnitTypeWrapper wrapper = control.MapUnitTypeWrappers.FirstOrDefault(w => w.MapUnitType == MapUnitType.Native);
			if (wrapper == null)
				return;

			wrapper.Label = newValue;
		}

		private static readonly DependencyProperty HasProjectionProperty = DependencyProperty.Register(
			"HasProjection", typeof(Boolean), typeof(MapUnitTypeControl),
			new PropertyMetadata(new System.Windows.PropertyChangedCallback(OnHasProjectionChanged)));

		private bool HasProjection
		{
			get { return (bool)GetValue(HasProjectionProperty); }
			set { SetCurrentValue(HasProjectionProperty, value);}
		}

		private static void OnHasProjectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MapUnitTypeControl control = d as MapUnitTypeControl;
			if (control == null)
				return;

			// The default is false, so setting false first raises no callback, and the Degrees
			// wrapper keeps the visibility it was constructed with until true arrives.
			bool? newValue = (bool?)e.NewValue;
			if (newValue == null)
				return;

			if (newValue == (bool?)e.OldValue)
				return;

			MapUnitTypeWrapper wrapper = control.MapUnitTypeWrappers.FirstOrDefault(w => w.MapUnitType == MapUnitType.Degrees);
			if (wrapper == null)
				return;

			wrapper.IsVisible = newValue.Value;
		}

		#endregion

		/// <summary>
		/// Items that are not wrappers are rejected; each wrapper is accepted according to its
		/// IsVisible flag.
		/// </summary>
		private void MapUnitTypeWrappers_Filter(object sender, FilterEventArgs e)
		{
			MapUnitTypeWrapper item = e.Item as MapUnitTypeWrapper;
			if (item == null)
			{
				e.Accepted = false;
				return;
			}

			// only show wrappers that are visible
			e.Accepted = item.IsVisible;
		}
	}
}
