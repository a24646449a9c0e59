/*
 * A WPF control for editing a nullable double, which keeps two values in step: Value in the
 * attributes' source Units and Number in their DisplayUnits. A change to Value goes through
 * OnValueChanged, is converted with GeodesyService and written to Number while _syncing is set, so
 * OnNumberChanged does not echo it back. A change to Number is clamped to Minimum and Maximum,
 * then converted back into Value by OnNumberChangedInternal, either at once or after a delay.
 * Attributes drive the spinner, unit label, bounds, commit triggers, popup and format string. The
 * control listens to the attributes' PropertyChanged and re-runs that whole setup on any change.
 */
using ArcGIS.Desktop.Core;
using QuaneniaSoftware.Windows.Controls.Editors;
using QuaneniaSoftware.Windows.Controls.Editors.Primitives;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Core.Properties;
using static ArcGIS.Desktop.Internal.Core.GeodesyUtilities;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using HorizontalAlignment = System.Windows.HorizontalAlignment;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
	public partial class DoubleEdit : UserControl, IComponentConnector
	{
		/// <summary>
		/// Defaults to double.MinValue and is passed to the edit box by OnMinimumChanged. Applying
		/// Attributes overwrites it whenever the attribute's Minimum is not NaN.
		/// </summary>
		public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(double), typeof(DoubleEdit), new PropertyMetadata(double.MinValue, OnMinimumChanged));

		public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(double), typeof(DoubleEdit), new PropertyMetadata(double.MaxValue, OnMaximumChanged));

		/// <summary>
		/// Setting this swaps Attributes for a preset matching the type, then writes the type onto
		/// that preset.
		/// </summary>
		public static readonly DependencyProperty DefaultTypeProperty = DependencyProperty.Register("DefaultType", typeof(DoubleEditType), typeof(DoubleEdit), new PropertyMetadata(OnDefaultTypeChanged));

		public static readonly DependencyProperty AttributesProperty = DependencyProperty.Register("Attributes", typeof(DoubleEditAttributes), typeof(DoubleEdit), new FrameworkPropertyMetadata(OnAttributesChanged));

		/// <summary>
		/// Holds the value in Attributes.Units and binds two-way by default.
		/// </summary>
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double?), typeof(DoubleEdit), new FrameworkPropertyMetadata(OnValueChanged)
		{
			BindsTwoWayByDefault = true
		});

		/// <summary>
		/// While true, the DefaultType and Attributes callbacks return early, and so does any
		/// re-entry into the setup they trigger.
		/// </summary>
		private static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register("IsBusy", typeof(bool), typeof(DoubleEdit));

		private static readonly DependencyProperty UnitLabelProperty = DependencyProperty.Register("UnitLabel", typeof(string), typeof(DoubleEdit));

		/// <summary>
		/// The default format applies only until UpdateFormat builds one from the display unit.
		/// </summary>
		private static readonly DependencyProperty FormatProperty = DependencyProperty.Register("Format", typeof(string), typeof(DoubleEdit), new PropertyMetadata("#,0.##"));

		/// <summary>
		/// Holds the value in display units; OnNumberChanged converts changes to it back into
		/// Value.
		/// </summary>
		private static readonly DependencyProperty NumberProperty = DependencyProperty.Register("Number", typeof(double?), typeof(DoubleEdit), new FrameworkPropertyMetadata(OnNumberChanged)
		{
			BindsTwoWayByDefault = true
		});

		/// <summary>
		/// Set once the control subscribes to default 2D symbol unit changes, which happens only
		/// for Symbol2DUnits attributes.
		/// </summary>
		private SubscriptionToken _symbolUnitsChangedToken;

		/// <summary>
		/// Holds a pending Number-to-Value write-back when delayed updates are in use; OnLostFocus
		/// flushes it.
		/// </summary>
		private DelayedExecute _deNumberChanged = new DelayedExecute();

		/// <summary>
		/// The attributes object whose PropertyChanged is hooked, kept so the handler can be
		/// removed when Attributes is replaced.
		/// </summary>
		private DoubleEditAttributes _connectedAttr;

		/// <summary>
		/// True only while OnValueChanged writes Number, so OnNumberChanged skips the write instead
		/// of converting it back into Value.
		/// </summary>
		private bool _syncing;

		/// <summary>
		/// Number of decimal places used in the format and by the edit box. Starts at 8 and is
		/// replaced by a display unit's numeric format when one exists. It also sets the smallest
		/// allowed positive value, 10^-n.
		/// </summary>
		internal int _roundingValue = 8;

		public double Minimum
		{
			get
			{
				return (double)GetValue(MinimumProperty);
			}
			set
			{
				SetCurrentValue(MinimumProperty, value);
			}
		}

		public double Maximum
		{
			get
			{
				return (double)GetValue(MaximumProperty);
			}
			set
			{
				SetCurrentValue(MaximumProperty, value);
			}
		}

		public DoubleEditType DefaultType
		{
			get
			{
				return (DoubleEditType)GetValue(DefaultTypeProperty);
			}
			set
			{
				SetCurrentValue(DefaultTypeProperty, value);
			}
		}

		public DoubleEditAttributes Attributes
		{
			get
			{
				return (DoubleEditAttributes)GetValue(AttributesProperty);
			}
			set
			{
				SetCurrentValue(AttributesProperty, value);
			}
		}

		public double? Value
		{
			get
			{
				return (double?)GetValue(ValueProperty);
			}
			set
			{
				SetCurrentValue(ValueProperty, value);
			}
		}

		private bool IsBusy
		{
			get
			{
				return (bool)GetValue(IsBusyProperty);
			}
			set
			{
				SetCurrentValue(IsBusyProperty, value);
			}
		}

		protected string UnitLabel
		{
			get
			{
				return (string)GetValue(UnitLabelProperty);
			}
			set
			{
				SetCurrentValue(UnitLabelProperty, value);
			}
		}

		protected string Format
		{
			get
			{
				return (string)GetValue(FormatProperty);
			}
			set
			{
				SetCurrentValue(FormatProperty, value);
			}
		}

		private double? Number
		{
			get
			{
				return (double?)GetValue(NumberProperty);
			}
			set
			{
				SetCurrentValue(NumberProperty, value);
			}
		}

		/// <summary>
		/// Callbacks fired while InitializeComponent runs return early, because IsBusy is true for
		/// that span.
		/// </summary>
		public DoubleEdit()
		{
			IsBusy = true;
			InitializeComponent();
			IsBusy = false;
		}

		/// <summary>
		/// Removes the attribute and symbol-unit handlers, if they were attached.
		/// </summary>
		~DoubleEdit()
		{
			if (_connectedAttr != null)
			{
				_connectedAttr.PropertyChanged -= OnAttributeChanged;
			}
			if (_symbolUnitsChangedToken != null)
			{
				DefaultSymbol2DUnitChangedEvent.Unsubscribe(OnDefault2DSymbolUnitsChanged);
			}
		}

		/// <summary>
		/// Posts the update through the application dispatcher so Attributes, a dependency
		/// property, is read and changed on the UI thread.
		/// </summary>
		private void OnDefault2DSymbolUnitsChanged(UnitChangedEventArgs args)
		{
			Application.Current.Dispatcher.BeginInvoke((Action)delegate
			{
				if (Attributes != null)
				{
					Attributes.DisplayUnits = DisplayUnitEnvironment.GetEnvironment.DefaultSymbol2DUnit;
				}
			});
		}

		/// <summary>
		/// Runs any pending delayed write-back at once, so leaving the box commits the typed
		/// number.
		/// </summary>
		private void OnLostFocus(object sender, RoutedEventArgs e)
		{
			_deNumberChanged.ForceExecute();
		}

		private static void OnMinimumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is DoubleEdit doubleEdit)
			{
				doubleEdit.ValueEditBox.Minimum = (double)e.NewValue;
			}
		}

		private static void OnMaximumChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (d is DoubleEdit doubleEdit)
			{
				doubleEdit.ValueEditBox.Maximum = (double)e.NewValue;
			}
		}

		/// <summary>
		/// Types with no case here keep the current Attributes but still get the new Type written
		/// on them. Symbol2DUnits and Symbol3DUnits share one preset and differ only by that Type.
		/// </summary>
		private static void OnDefaultTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is DoubleEdit doubleEdit) || doubleEdit.IsBusy)
			{
				return;
			}
			DoubleEditType doubleEditType = (DoubleEditType)e.NewValue;
			switch (doubleEditType)
			{
			case DoubleEditType.Degrees:
				doubleEdit.Attributes = DoubleEditAttributes.DefaultDegrees;
				break;
			case DoubleEditType.Percent:
				doubleEdit.Attributes = DoubleEditAttributes.DefaultPercent;
				break;
			case DoubleEditType.PercentNoMax:
				doubleEdit.Attributes = DoubleEditAttributes.DefaultPercentNoMax;
				break;
			case DoubleEditType.PageUnits:
				doubleEdit.Attributes = DoubleEditAttributes.DefaultPageUnits;
				break;
			case DoubleEditType.Symbol2DUnits:
				doubleEdit.Attributes = DoubleEditAttributes.DefaultSymbolUnits;
				break;
			case DoubleEditType.Symbol3DUnits:
				doubleEdit.Attributes = DoubleEditAttributes.DefaultSymbolUnits;
				break;
			}
			if (doubleEdit.Attributes != null)
			{
				doubleEdit.Attributes.Type = doubleEditType;
			}
		}

		/// <summary>
		/// Reconfigures the control for a new attributes object; a repeat of the same instance is
		/// ignored. Reruns from OnAttributeChanged pass a null old value, so they always get past
		/// that check.
		/// </summary>
		private static void OnAttributesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is DoubleEdit doubleEdit) || doubleEdit.IsBusy || !(e.NewValue is DoubleEditAttributes doubleEditAttributes))
			{
				return;
			}
			DoubleEditAttributes oldAttributes = e.OldValue as DoubleEditAttributes;
			if (doubleEditAttributes == oldAttributes)
			{
				return;
			}
			// With no DisplayUnits set, display and storage share the source unit.
			if (doubleEditAttributes.DisplayUnits == null)
			{
				doubleEditAttributes.DisplayUnits = doubleEditAttributes.Units;
			}
			doubleEdit.IsBusy = true;
			if (doubleEdit._connectedAttr != null)
			{
				doubleEdit._connectedAttr.PropertyChanged -= doubleEdit.OnAttributeChanged;
			}
			// Each run starts from a collapsed spinner and an empty label, so settings left by a
			// previous type do not carry over.
			doubleEdit.ValueEditBox.SpinnerVisibility = SpinnerVisibility.Collapsed;
			doubleEdit.UnitLabel = "";
			doubleEdit.FlowDirection = FrameworkApplication.FlowDirection;
			switch (doubleEditAttributes.Type)
			{
			case DoubleEditType.Percent:
			case DoubleEditType.PercentNoMax:
				doubleEdit.UnitLabel = CultureInfo.CurrentCulture.NumberFormat.PercentSymbol;
				doubleEdit.ValueEditBox.SpinnerVisibility = SpinnerVisibility.Visible;
				doubleEdit.ValueEditBox.SmallChange = 1.0;
				break;
			// Degrees always lay out left to right, whatever the application's flow direction.
			// Content aligns right under a right-to-left UI culture.
			case DoubleEditType.Degrees:
				doubleEdit.UnitLabel = Properties.Resources.Degrees;
				doubleEdit.ValueEditBox.SpinnerVisibility = SpinnerVisibility.Visible;
				doubleEdit.ValueEditBox.SmallChange = 1.0;
				doubleEdit.FlowDirection = FlowDirection.LeftToRight;
				doubleEdit.HorizontalContentAlignment = (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? HorizontalAlignment.Right : HorizontalAlignment.Left);
				break;
			case DoubleEditType.PageUnits:
				doubleEditAttributes.DropDownItems = null;
				doubleEdit.ValueEditBox.SpinnerVisibility = SpinnerVisibility.Visible;
				break;
			case DoubleEditType.Symbol2DUnits:
				// Unsubscribes before subscribing again, so re-applying the same attributes does
				// not leave two handlers attached.
				if (doubleEdit._symbolUnitsChangedToken != null)
				{
					DefaultSymbol2DUnitChangedEvent.Unsubscribe(doubleEdit.OnDefault2DSymbolUnitsChanged);
				}
				doubleEdit._symbolUnitsChangedToken = DefaultSymbol2DUnitChangedEvent.Subscribe(doubleEdit.OnDefault2DSymbolUnitsChanged, false);
				doubleEditAttributes.DropDownItems = null;
				doubleEdit.ValueEditBox.SpinnerVisibility = SpinnerVisibility.Visible;
				break;
			// Unlisted types show the spinner only on request. The unit types listed below keep it
			// collapsed.
			default:
				if (doubleEditAttributes.ShowSpinner)
				{
					doubleEdit.ValueEditBox.SpinnerVisibility = SpinnerVisibility.Visible;
				}
				break;
			case DoubleEditType.AngularUnits:
			case DoubleEditType.LinearUnits:
			case DoubleEditType.AreaUnits:
			case DoubleEditType.Symbol3DUnits:
				break;
			}
			// A NaN bound in the attributes leaves the control's current bound in place.
			if (!double.IsNaN(doubleEditAttributes.Minimum))
			{
				doubleEdit.Minimum = doubleEditAttributes.Minimum;
			}
			if (!double.IsNaN(doubleEditAttributes.Maximum))
			{
				doubleEdit.Maximum = doubleEditAttributes.Maximum;
			}
			// Increment replaces the SmallChange of 1.0 set above for percent and degrees.
			doubleEdit.ValueEditBox.SmallChange = doubleEditAttributes.Increment;
			// InstantCommit commits on every text change. Otherwise the edit box commits on focus
			// loss, Enter, or an explicit request.
			doubleEdit.ValueEditBox.CommitTriggers = ((!doubleEditAttributes.InstantCommit) ? (PartEditBoxCommitTriggers.LostFocus | PartEditBoxCommitTriggers.Enter | PartEditBoxCommitTriggers.Explicit) : PartEditBoxCommitTriggers.TextChanged);
			// A popup needs both items and the picker style resource. PageUnits and Symbol2DUnits
			// cleared their items above, so they never get one.
			if (doubleEditAttributes.DropDownItems != null && doubleEditAttributes.DropDownItems.Length != 0 && doubleEdit.Resources["SpecificNumbersDoublePickerStyle"] is Style popupPickerStyle)
			{
				doubleEdit.ValueEditBox.HasPopup = true;
				doubleEdit.ValueEditBox.PopupPickerStyle = popupPickerStyle;
			}
			else
			{
				doubleEdit.ValueEditBox.HasPopup = false;
			}
			doubleEdit.UpdateFormat();
			// Passing null as the old value forces the current Value to be converted into Number
			// again under the new units and format, even though Value itself did not change.
			OnValueChanged(doubleEdit, new DependencyPropertyChangedEventArgs(ValueProperty, null, doubleEdit.Value));
			// The handler is attached only after setup, so changes made during setup do not
			// trigger a rerun.
			doubleEditAttributes.PropertyChanged += doubleEdit.OnAttributeChanged;
			doubleEdit._connectedAttr = doubleEditAttributes;
			doubleEdit.IsBusy = false;
		}

		private void OnAttributeChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any property change on the attributes re-runs the full setup.
			OnAttributesChanged(this, new DependencyPropertyChangedEventArgs(AttributesProperty, null, Attributes));
		}

		private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is DoubleEdit doubleEdit))
			{
				return;
			}
			// Any open picker popup is closed whenever Value changes.
			doubleEdit.ValueEditBox.IsPopupOpen = false;
			double? newValue = e.NewValue as double?;
			if (!newValue.HasValue || double.IsNaN(newValue.Value))
			{
				doubleEdit.Number = null;
				return;
			}
			double? oldValue = e.OldValue as double?;
			// Returns only when the value truly did not change. For example, new 0 with old null
			// passes, because HasValue differs even though both defaults are 0.
			if (newValue.GetValueOrDefault() == oldValue.GetValueOrDefault() && newValue.HasValue == oldValue.HasValue)
			{
				return;
			}
			if (doubleEdit.Attributes == null)
			{
				return;
			}
			// Converts from Units to DisplayUnits only when both are set and of the kind the type
			// expects. If the conversion throws, Number keeps its old value.
			if (doubleEdit.Attributes.Units != null && doubleEdit.Attributes.DisplayUnits != null)
			{
				try
				{
					switch (doubleEdit.Attributes.Type)
					{
					case DoubleEditType.AngularUnits:
						if (doubleEdit.Attributes.Units is AngularDisplayUnit && doubleEdit.Attributes.DisplayUnits is AngularDisplayUnit)
						{
							newValue = GeodesyService.ConvertAngle(newValue.Value, doubleEdit.Attributes.Units.PECode, doubleEdit.Attributes.DisplayUnits.PECode);
						}
						break;
					case DoubleEditType.AreaUnits:
						if (doubleEdit.Attributes.Units is AreaDisplayUnit && doubleEdit.Attributes.DisplayUnits is AreaDisplayUnit)
						{
							newValue = GeodesyService.ConvertArea(newValue.Value, doubleEdit.Attributes.Units.PECode, doubleEdit.Attributes.DisplayUnits.PECode);
						}
						break;
					case DoubleEditType.LinearUnits:
					case DoubleEditType.PageUnits:
					case DoubleEditType.Symbol2DUnits:
					case DoubleEditType.Symbol3DUnits:
						if (doubleEdit.Attributes.Units is LinearDisplayUnit && doubleEdit.Attributes.DisplayUnits is LinearDisplayUnit)
						{
							newValue = GeodesyService.ConvertDistance(newValue.Value, doubleEdit.Attributes.Units.PECode, doubleEdit.Attributes.DisplayUnits.PECode);
						}
						break;
					}
				}
				catch (Exception)
				{
					newValue = null;
				}
				if (!newValue.HasValue)
				{
					return;
				}
			}
			// Replaces negative zero with positive zero; the two compare equal, so any zero result
			// takes this path.
			if (newValue.GetValueOrDefault() == 0.0 && newValue.HasValue)
			{
				newValue = 0.0;
			}
			doubleEdit._syncing = true;
			doubleEdit.Number = newValue;
			doubleEdit._syncing = false;
		}

		private static void OnNumberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is DoubleEdit doubleEdit) || doubleEdit._syncing)
			{
				return;
			}
			double? newNumber = e.NewValue as double?;
			double? oldNumber = e.OldValue as double?;
			if (newNumber.GetValueOrDefault() != oldNumber.GetValueOrDefault() || newNumber.HasValue != oldNumber.HasValue)
			{
				if (!newNumber.HasValue || double.IsNaN(newNumber.Value))
				{
					doubleEdit.Value = null;
					return;
				}
				if (doubleEdit.Attributes == null)
				{
					return;
				}
				// A positive Minimum is raised to at least 10^-rounding. For example, Minimum
				// 0.0001 with 2 decimals gives 0.01, so typing 0.005 snaps Number to 0.01.
				double minimum = doubleEdit.Minimum;
				if (0.0 < doubleEdit.Minimum)
				{
					minimum = Math.Max(minimum, Math.Pow(10.0, -doubleEdit._roundingValue));
				}
				if (newNumber.GetValueOrDefault() < minimum && newNumber.HasValue)
				{
					// Writing the clamped value re-enters this callback, which then converts it.
					// Returning here keeps the out-of-range value from being converted.
					doubleEdit.Number = minimum;
					return;
				}
				if (doubleEdit.Maximum < newNumber.GetValueOrDefault() && newNumber.HasValue)
				{
					// As with the minimum, the re-entered callback converts the clamped maximum.
					doubleEdit.Number = doubleEdit.Maximum;
				}
				else if (doubleEdit.ValueEditBox.SpinnerVisibility != SpinnerVisibility.Collapsed && doubleEdit.Attributes.DelayedUpdate)
				{
					// With a visible spinner and DelayedUpdate set, the write-back goes to
					// _deNumberChanged with a delay of 300 instead of running at once.
					doubleEdit._deNumberChanged.Execute(300, doubleEdit.OnNumberChangedInternal, doubleEdit);
				}
				else
				{
					doubleEdit.OnNumberChangedInternal(doubleEdit);
				}
			}
		}

		/// <summary>
		/// Reads Number at run time rather than from the event, so a delayed call writes the latest
		/// number. It converts in reverse, from DisplayUnits to Units. If the conversion throws,
		/// Value is left unchanged.
		/// </summary>
		private void OnNumberChangedInternal(object obj)
		{
			if (!(obj is DoubleEdit { Attributes: not null } doubleEdit))
			{
				return;
			}
			double? number = doubleEdit.Number;
			if (doubleEdit.Attributes.Units != null && doubleEdit.Attributes.DisplayUnits != null)
			{
				try
				{
					switch (doubleEdit.Attributes.Type)
					{
					case DoubleEditType.AngularUnits:
						if (doubleEdit.Attributes.Units is AngularDisplayUnit && doubleEdit.Attributes.DisplayUnits is AngularDisplayUnit)
						{
							number = GeodesyService.ConvertAngle(number.Value, doubleEdit.Attributes.DisplayUnits.PECode, doubleEdit.Attributes.Units.PECode);
						}
						break;
					case DoubleEditType.AreaUnits:
						if (doubleEdit.Attributes.Units is AreaDisplayUnit && doubleEdit.Attributes.DisplayUnits is AreaDisplayUnit)
						{
							number = GeodesyService.ConvertArea(number.Value, doubleEdit.Attributes.DisplayUnits.PECode, doubleEdit.Attributes.Units.PECode);
						}
						break;
					case DoubleEditType.LinearUnits:
					case DoubleEditType.PageUnits:
					case DoubleEditType.Symbol2DUnits:
					case DoubleEditType.Symbol3DUnits:
						if (doubleEdit.Attributes.Units is LinearDisplayUnit && doubleEdit.Attributes.DisplayUnits is LinearDisplayUnit)
						{
							number = GeodesyService.ConvertDistance(number.Value, doubleEdit.Attributes.DisplayUnits.PECode, doubleEdit.Attributes.Units.PECode);
						}
						break;
					}
				}
				catch (Exception)
				{
					number = null;
				}
				if (!number.HasValue)
				{
					return;
				}
			}
			// Writing Value runs OnValueChanged, which converts the result back into Number under
			// _syncing.
			doubleEdit.Value = number;
		}

		/// <summary>
		/// Builds a custom numeric format string: "0." or "#,0.", followed by one '#' per decimal
		/// place. For example, 3 places with separators gives "#,0.###". If the unit has no numeric
		/// format, the previous _roundingValue is kept.
		/// </summary>
		protected void UpdateFormat()
		{
			if (Attributes == null)
			{
				return;
			}
			DisplayUnit displayUnit = Attributes.DisplayUnits;
			if (displayUnit == null)
			{
				displayUnit = Attributes.Units;
			}
			CIMNumericFormat cIMNumericFormat = null;
			if (displayUnit is LocationDisplayUnit)
			{
				cIMNumericFormat = (displayUnit as LocationDisplayUnit).NumericFormat;
			}
			else if (displayUnit is LinearDisplayUnit)
			{
				cIMNumericFormat = (displayUnit as LinearDisplayUnit).NumericFormat;
			}
			else if (displayUnit is AreaDisplayUnit)
			{
				cIMNumericFormat = (displayUnit as AreaDisplayUnit).NumericFormat;
			}
			string format = "0.";
			if (cIMNumericFormat != null)
			{
				_roundingValue = cIMNumericFormat.RoundingValue;
				if (cIMNumericFormat.UseSeparator)
				{
					format = "#,0.";
				}
			}
			for (int i = 0; i < _roundingValue; i++)
			{
				format += "#";
			}
			ValueEditBox.RoundingDecimalPlace = _roundingValue;
			if (Attributes.ShowUnits)
			{
				// Only fills an empty label, so percent and degree labels set during setup are
				// kept. The label is quoted in the format so it prints as literal text.
				if (string.IsNullOrEmpty(UnitLabel))
				{
					UnitLabel = displayUnit?.AbbreviationName;
				}
				if (!string.IsNullOrEmpty(UnitLabel))
				{
					if (Attributes.Type == DoubleEditType.Percent)
					{
						// Follows the culture's percent placement: 0 is "n %", 1 is "n%", 2 is
						// "%n", 3 is "% n". For example, 2 places with pattern 1 gives "0.##'%'".
						switch (CultureInfo.CurrentCulture.NumberFormat.PercentPositivePattern)
						{
						case 0:
							format = format + "' " + UnitLabel + "'";
							break;
						case 1:
							format = format + "'" + UnitLabel + "'";
							break;
						case 2:
							format = "'" + UnitLabel + "'" + format;
							break;
						case 3:
							format = "'" + UnitLabel + " '" + format;
							break;
						}
					}
					else
					{
						// Other types always put a space before the unit label, after the number.
						format = format + "' " + UnitLabel + "'";
					}
				}
			}
			else
			{
				// Clears any label set during setup when units are not to be shown.
				UnitLabel = "";
			}
			Format = format;
		}
	}
}
