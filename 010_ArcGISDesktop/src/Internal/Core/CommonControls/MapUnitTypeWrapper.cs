/*
 * Wraps a MapUnitType value as a bindable item with a label, screen tip text and enabled and
 * visible flags; the constructor picks the tip text, label and visibility from the type. Equality
 * and hashing look only at the wrapped type, so wrappers match each other whatever their label or
 * flags.
 */
namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  using ArcGIS.Desktop.Framework.Contracts;
  using System;

  public class MapUnitTypeWrapper : ViewModelBase, IEquatable<MapUnitTypeWrapper>
  {
    private string _label = string.Empty;
    private bool _isEnabled = true;
    private bool _isVisible = true;

    public MapUnitTypeWrapper(MapUnitType mapUnitType)
    {
      MapUnitType = mapUnitType;

      // Native stays visible with an empty label. Display and Degrees start hidden, and only
      // Degrees gets a label. Any other value leaves both screen tip properties null.
      switch(mapUnitType)
      {
        case MapUnitType.Native:
          ScreenTipHeader = Properties.Resources.UnitType;
          ScreenTipDescription = Properties.Resources.UnitTypeNativeTip;
          break;
        case MapUnitType.Display:
          ScreenTipHeader = Properties.Resources.UnitType;
          ScreenTipDescription = Properties.Resources.UnitTypeDisplayTip;
          IsVisible = false;
          break;
        case MapUnitType.Degrees:
          ScreenTipHeader = Properties.Resources.UnitType;
          ScreenTipDescription = Properties.Resources.UnitTypeDegreesTip;
          Label = Properties.Resources.UnitTypeDegrees;
          IsVisible = false;
          break;
      }
    }

    public MapUnitType MapUnitType { get; private set; }

    public bool IsEnabled
    {
      get { return _isEnabled; }
      set
      {
        SetProperty(ref _isEnabled, value, () => IsEnabled);
      }
    }

    public bool IsVisible
    {
      get { return _isVisible; }
      set
      {
        SetProperty(ref _isVisible, value, () => IsVisible);
      }
    }

    public string Label
    {
      get
      {
        return _label;
      }
      set
      {
        SetProperty(ref _label, value, () => Label);
      }
    }

    public string ScreenTipHeader { get; private set; }
    public string ScreenTipDescription { get; private set; }

    /// <summary>
    /// Label, IsEnabled and IsVisible are ignored, so two Degrees wrappers with different labels
    /// are equal.
    /// </summary>
    public bool Equals(MapUnitTypeWrapper other)
    {
      if (other == null)
        return false;

      return (this.MapUnitType == other.MapUnitType);
    }

    public override bool Equals(object obj)
    {
      if (!(obj is MapUnitTypeWrapper))
        return false;

      return Equals(obj as MapUnitTypeWrapper);
    }

    public override int GetHashCode()
    {
      return MapUnitType.GetHashCode();
    }

    /// <summary>
    /// object.Equals handles nulls before it calls the override, so two null operands compare equal
    /// and one null operand compares unequal.
    /// </summary>
    public static bool operator == (MapUnitTypeWrapper v1, MapUnitTypeWrapper v2)
    {
      return object.Equals(v1, v2);
    }

    public static bool operator != (MapUnitTypeWrapper v1, MapUnitTypeWrapper v2)
    {
      return !object.Equals(v1, v2);
    }

    /// <summary>
    /// Returns an empty string for a wrapper whose label was never set, such as a new Native one.
    /// </summary>
    public override string ToString()
    {
      return Label;
    }
  }
}
