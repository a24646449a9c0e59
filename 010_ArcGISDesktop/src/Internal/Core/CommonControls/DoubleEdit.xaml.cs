/*
 * Holds the settings for a numeric edit control as bindable properties, and every setter goes
 * through SetProperty so that a bound view sees each change. Static size arrays supply ready-made
 * drop-down lists. The static preset properties build a new attributes object on each read and
 * fill in its type, range, units and spinner settings. DefaultPageUnits also chooses drop-down
 * values from the PE code of the environment's default page unit.
 */
using ArcGIS.Desktop.Core;
using System.Windows;
using System.Windows.Controls;
using System;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework.Contracts;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
	public class DoubleEditAttributes : ViewModelBase
	{
    public DoubleEditAttributes()
    {

    }

    /// <summary>
    /// Each of these static fields holds one array object that every reader shares.
    /// </summary>
    public static double[] DefaultPointSizeList = new double[]{5, 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72};
    public static double[] DefaultSymbolSizeList = new double[]{0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 1.0};

    /// <summary>
    /// These lists repeat the lists above with 0 added at the front, so a zero size can be picked.
    /// </summary>
    public static double[] DefaultPointSizeListWithZero = new double[]{0, 5, 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72};
    public static double[] DefaultSymbolSizeListWithZero = new double[]{0, 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 1.0};

    /// <summary>
    /// These lists also start with negative values for ranges that allow sizes below zero.
    /// </summary>
    public static double[] DefaultPointSizeListWithZeroAndNegative = new double[] { -15, -10, -5, 0, 5, 8, 9, 10, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };
    public static double[] DefaultSymbolSizeListWithZeroAndNegative = new double[] { -0.5, -0.4, -0.3, -0.2, -0.1, 0, 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 1.0 };


    DoubleEditType _type;
    public DoubleEditType Type
    {
      get { return _type; }
      set { SetProperty(ref _type, value, () => Type); }
    }

    DisplayUnit _units;
    public DisplayUnit Units
    {
      get { return _units; }
      set { SetProperty(ref _units, value, () => Units); }
    }

    DisplayUnit _displayUnits;
    public DisplayUnit DisplayUnits
    {
      get { return _displayUnits; }
      set { SetProperty(ref _displayUnits, value, () => DisplayUnits); }
    }

    /// <summary>
    /// Minimum and Maximum start as NaN rather than a number. The presets below replace NaN with
    /// real bounds where they need them.
    /// </summary>
    double _minimum = double.NaN;
    public double Minimum
    {
      get { return _minimum; }
      set { SetProperty(ref _minimum, value, () => Minimum); }
    }

    double _maximum = double.NaN;
    public double Maximum
    {
      get { return _maximum; }
      set { SetProperty(ref _maximum, value, () => Maximum); }
    }

    /// <summary>
    /// A spin step of 1 is kept unless a caller sets another value.
    /// </summary>
    double _increment = 1d;
    public double Increment
    {
      get { return _increment; }
      set { SetProperty(ref _increment, value, () => Increment); }
    }

    double[] _dropDownItems;
    public double[] DropDownItems
    {
      get { return _dropDownItems; }
      set { SetProperty(ref _dropDownItems, value, () => DropDownItems); }
    }

    /// <summary>
    /// DelayedUpdate starts on and InstantCommit starts off, so a new instance begins without
    /// instant commits.
    /// </summary>
    bool _delayedUpdate = true;
    public bool DelayedUpdate
    {
      get { return _delayedUpdate; }
      set { SetProperty(ref _delayedUpdate, value, () => DelayedUpdate); }
    }

    bool _showUnits = true;
    public bool ShowUnits
    {
      get { return _showUnits; }
      set { SetProperty(ref _showUnits, value, () => ShowUnits); }
    }

    bool _showSpinner = false;
    public bool ShowSpinner
    {
      get { return _showSpinner; }
      set { SetProperty(ref _showSpinner, value, () => ShowSpinner); }
    }

    bool _instantCommit = false;
    public bool InstantCommit
    {
      get { return _instantCommit; }
      set { SetProperty(ref _instantCommit, value, () => InstantCommit); }
    }

    /// <summary>
    /// A percent edit limited to 0 through 100 with the spinner shown. A new object is built on
    /// each read, so changing the result does not affect later reads.
    /// </summary>
    public static DoubleEditAttributes DefaultPercent
		{
			get
			{
				var doubleEditAttributes = new DoubleEditAttributes();
			  doubleEditAttributes.Type = DoubleEditType.Percent;
        doubleEditAttributes.Minimum = 0;
        doubleEditAttributes.Maximum = 100;
        doubleEditAttributes.ShowSpinner = true;

				return doubleEditAttributes;
			}
		}

		/// <summary>
		/// This preset is the same as DefaultPercent except that Maximum is double.MaxValue, the
		/// largest finite double, so large percentages are accepted.
		/// </summary>
		public static DoubleEditAttributes DefaultPercentNoMax
		{
			get
			{
				var doubleEditAttributes = new DoubleEditAttributes();
				doubleEditAttributes.Type = DoubleEditType.Percent;
				doubleEditAttributes.Minimum = 0;
        doubleEditAttributes.Maximum = double.MaxValue;
        doubleEditAttributes.ShowSpinner = true;

				return doubleEditAttributes;
			}
		}

		/// <summary>
		/// Allows -360 through 360, which is a full turn in either direction.
		/// </summary>
		public static DoubleEditAttributes DefaultDegrees
		{
			get
			{
				var doubleEditAttributes = new DoubleEditAttributes();
				doubleEditAttributes.Type = DoubleEditType.Degrees;
				doubleEditAttributes.Minimum = -360;
				doubleEditAttributes.Maximum = 360;
        doubleEditAttributes.ShowSpinner = true;

        return doubleEditAttributes;
			}
		}


		public static DoubleEditAttributes DefaultSymbolUnits
		{
			get
			{
				var doubleEditAttributes = new DoubleEditAttributes();
				doubleEditAttributes.Type = DoubleEditType.Symbol2DUnits;
				// Units is looked up by a fixed PE code, while DisplayUnits comes from the
				// environment's current default. Both are read from the environment when the
				// getter runs.
				doubleEditAttributes.Units = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(109016, DisplayUnitType.Any);
				doubleEditAttributes.DisplayUnits = DisplayUnitEnvironment.GetEnvironment.DefaultSymbol2DUnit;
        doubleEditAttributes.ShowSpinner = true;

        return doubleEditAttributes;
			}
		}

		public static DoubleEditAttributes DefaultPageUnits
		{
			get
			{
				var doubleEditAttributes = new DoubleEditAttributes();
				doubleEditAttributes.Type = DoubleEditType.PageUnits;
				doubleEditAttributes.Units = DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(109016, DisplayUnitType.Any);
				doubleEditAttributes.DisplayUnits = DisplayUnitEnvironment.GetEnvironment.DefaultPageUnit;
        doubleEditAttributes.ShowSpinner = true;


        // The drop-down list depends on the PE code of the default page unit. For example, code
        // 1033 gives 2 through 28 in steps of 2, and any code not listed here falls to the default
        // case.
        switch (doubleEditAttributes.DisplayUnits.PECode)
				{
					case 109008:
						doubleEditAttributes.DropDownItems = new double[] { 1, 1.5, 2, 2.5, 3, 3.5, 4, 4.5, 5, 5.5, 6 };
						break;
					case 1033:
						doubleEditAttributes.DropDownItems = new double[] { 2, 4, 6, 8, 10, 12, 14, 16, 18, 20, 22, 24, 26, 28 };
						break;
					case 1025:
						doubleEditAttributes.DropDownItems = new double[] { 20, 40, 60, 80, 100, 120, 140, 160, 180, 200, 220, 240, 260, 280 };
						break;
					default:
						// This list from 72 to 500 covers every page-unit code that the cases
						// above do not match.
						doubleEditAttributes.DropDownItems = new double[] { 72, 100, 125, 144, 150, 175, 200, 216, 225, 250, 275, 288, 300, 325, 350, 360, 375, 400, 425, 450, 475, 500 };
						break;
				}

				return doubleEditAttributes;
			}
		}
	}
}
