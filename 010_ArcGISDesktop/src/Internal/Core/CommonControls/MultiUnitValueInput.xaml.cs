/*
 * A WPF control that edits a MultiUnitValue as a number plus a unit chosen from a list grouped by
 * unit kind. Value is the public, two-way property, while the private properties Number,
 * SelectedUnit, Units and DoubleEditAttributes feed the XAML. Changes flow both ways: editing
 * Number or SelectedUnit writes an updated value back into Value, and a new Value pushes its
 * number into Number and reselects the matching unit. The _syncing flag, and IsBusy during
 * construction, stop these internal updates from writing back into Value. The unit list is built
 * once, on the first Loaded, so the Show flags must be set before then.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core.Properties;
using System.Collections.Generic;
using System.Windows.Data;
using UnitType = ArcGIS.Core.Geometry.UnitType;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// Interaction logic for MultiUnitValueInput.xaml
  /// </summary>
  public partial class MultiUnitValueInput : UserControl
  {
    /// <summary>
    /// True while the control copies Value into Number or SelectedUnit; the change handlers then
    /// skip writing back into Value.
    /// </summary>
    private bool _syncing;

    public MultiUnitValueInput()
    {
      // Keeps OnNumberChanged and OnSelectedUnitChanged inert while InitializeComponent applies
      // XAML values.
      IsBusy = true;
      InitializeComponent();

      Loaded += OnLoaded;
      IsBusy = false;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      // Unsubscribes so that Loaded firing again, for example after re-parenting, does not rebuild
      // the list.
      Loaded -= OnLoaded;

      _syncing = true;
      Units = CreateItems();
      SyncSelectedUnit();
      // Set under _syncing, so loading the number does not assign a new Value.
      Number = Value.Value;
      _syncing = false;
    }

    public static readonly DependencyProperty ShowPercentageProperty =
      DependencyProperty.Register("ShowPercentage", typeof(bool), typeof(MultiUnitValueInput), new PropertyMetadata(true));

    public bool ShowPercentage
    {
      get => (bool)GetValue(ShowPercentageProperty);
      // SetCurrentValue changes the value without removing a binding set on the property.
      set => SetCurrentValue(ShowPercentageProperty, value);
    }

    public static readonly DependencyProperty ShowMapUnitsProperty =
      DependencyProperty.Register("ShowMapUnits", typeof(bool), typeof(MultiUnitValueInput), new PropertyMetadata(true));

    public bool ShowMapUnits
    {
      get => (bool)GetValue(ShowMapUnitsProperty);
      set => SetCurrentValue(ShowMapUnitsProperty, value);
    }

    public static readonly DependencyProperty ShowPageUnitsProperty =
      DependencyProperty.Register("ShowPageUnits", typeof(bool), typeof(MultiUnitValueInput), new PropertyMetadata(true));

    public bool ShowPageUnits
    {
      get => (bool)GetValue(ShowPageUnitsProperty);
      set => SetCurrentValue(ShowPageUnitsProperty, value);
    }

    public static readonly DependencyProperty ValueProperty =
      DependencyProperty.Register("Value", typeof(MultiUnitValue), typeof(MultiUnitValueInput),
        new FrameworkPropertyMetadata(OnValueChanged) { BindsTwoWayByDefault = true });

    public MultiUnitValue Value
    {
      // Both accessors wrap the value in a new MultiUnitValue built from the given one; callers
      // change it by assigning it back, as OnNumberChanged does.
      get => new MultiUnitValue((MultiUnitValue)GetValue(ValueProperty));
      set => SetCurrentValue(ValueProperty, value == null ? (object)null : new MultiUnitValue(value));
    }

    private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = d as MultiUnitValueInput;
      if (control == null)
        return;

      var value = e.NewValue as MultiUnitValue;
      if (value == null)
        return;
      if (value == e.OldValue as MultiUnitValue)
        return;

      // Guards the Number update so OnNumberChanged does not write the same number straight back
      // into Value.
      control._syncing = true;
      control.Number = value.Value;
      control._syncing = false;

      // Runs with _syncing cleared, so a newly matched unit also refreshes DoubleEditAttributes
      // and writes its kind and code back into Value.
      control.SyncSelectedUnit();
    }

    /// <summary>
    /// Selects the first unit whose kind and PE code match Value; if none match, or Units is not
    /// built yet, SelectedUnit is left as it was.
    /// </summary>
    private void SyncSelectedUnit()
    {
      if (Units != null)
      {
        foreach (MultiUnitItem unit in Units)
        {
          if (unit.Equals(Value))
          {
            SelectedUnit = unit;
            break;
          }
        }
      }
    }

    private static readonly DependencyProperty IsBusyProperty =
      DependencyProperty.Register("IsBusy", typeof(bool), typeof(MultiUnitValueInput));

    private bool IsBusy
    {
      get => (bool)GetValue(IsBusyProperty);
      set => SetCurrentValue(IsBusyProperty, value);
    }

    private static readonly DependencyProperty UnitsProperty =
      DependencyProperty.Register("Units", typeof(ListCollectionView), typeof(MultiUnitValueInput));

    private ListCollectionView Units
    {
      get => (ListCollectionView)GetValue(UnitsProperty);
      set => SetCurrentValue(UnitsProperty, value);
    }

    private static readonly DependencyProperty DoubleEditAttributesProperty =
      DependencyProperty.Register("DoubleEditAttributes", typeof(DoubleEditAttributes), typeof(MultiUnitValueInput));

    private DoubleEditAttributes DoubleEditAttributes
    {
      get => (DoubleEditAttributes)GetValue(DoubleEditAttributesProperty);
      set => SetCurrentValue(DoubleEditAttributesProperty, value);
    }

    private static readonly DependencyProperty NumberProperty =
      DependencyProperty.Register("Number", typeof(double?), typeof(MultiUnitValueInput),
        new PropertyMetadata(OnNumberChanged));

    private double? Number
    {
      get => (double?)GetValue(NumberProperty);
      set => SetCurrentValue(NumberProperty, value);
    }

    private static void OnNumberChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = d as MultiUnitValueInput;
      if (control == null)
        return;
      if (control._syncing)
        return;

      if (control.IsBusy || control._syncing)
        return;

      var val = e.NewValue as double?;
      if (!val.HasValue)
        return;
      if (val == (e.OldValue as double?))
        return;

      // Read, modify and assign back; the assignment raises OnValueChanged, which copies the
      // number into Number under _syncing.
      var myVal = control.Value;
      myVal.Value = val.Value;
      control.Value = myVal;
    }

    private static readonly DependencyProperty SelectedUnitProperty =
      DependencyProperty.Register("SelectedUnit", typeof(MultiUnitItem), typeof(MultiUnitValueInput),
        new PropertyMetadata(OnSelectedUnitChanged));

    private MultiUnitItem SelectedUnit
    {
      get => (MultiUnitItem)GetValue(SelectedUnitProperty);
      set => SetCurrentValue(SelectedUnitProperty, value);
    }

    private static void OnSelectedUnitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var control = d as MultiUnitValueInput;
      if (control == null)
        return;
      if (control.IsBusy)
        return;

      var item = e.NewValue as MultiUnitItem;
      if (item == null)
        return;

      if (item == e.OldValue as MultiUnitItem)
        return;

      // Lower bound 0; the upper bound is 100 only for the Percent edit type. The percent item
      // uses PercentNoMax, so it gets double.MaxValue.
      var da = new DoubleEditAttributes
      {
        Type = item.DoubleEditType,
        Units = item.Units,
        DisplayUnits = item.Units,
        Minimum = 0,
        Maximum = item.DoubleEditType == DoubleEditType.Percent ? 100 : double.MaxValue,
        ShowUnits = false
      };

      control.DoubleEditAttributes = da;

      // Edit attributes follow every selection, but Value changes only when the user picks a unit.
      if (control._syncing)
        return;

      var val = control.Value;
      if (val == null)
        return;

      val.UnitType = item.Source;
      // Items without units, such as the percent item, store the fixed code 9001.
      val.PECode = item.Units != null ? item.Units.PECode : 9001;
      control.Value = val;
    }

    /// <summary>
    /// Order is percent first, then map linear units, then page units, each only when its Show flag
    /// is true (default true). Grouping by Source gives one heading per unit kind.
    /// </summary>
    private ListCollectionView CreateItems()
    {
      var list = new List<MultiUnitItem>();
      if (ShowPercentage)
        list.Add(new MultiUnitItem(UnitType.PercentUnit, null, DoubleEditType.PercentNoMax));
      if (ShowMapUnits)
      {
        foreach (var unit in DisplayUnitEnvironment.GetEnvironment.MapLinearUnits)
        {
          list.Add(new MultiUnitItem(UnitType.MapUnit, unit, DoubleEditType.LinearUnits));
        }
      }
      if (ShowPageUnits)
      {
        foreach (var unit in DisplayUnitEnvironment.GetEnvironment.PageUnits)
        {
          list.Add(new MultiUnitItem(UnitType.PageUnit, unit, DoubleEditType.PageUnits));
        }
      }
      var lcv = new ListCollectionView(list);
      lcv.GroupDescriptions.Add(new PropertyGroupDescription("Source"));
      return lcv;
    }
  }
}
