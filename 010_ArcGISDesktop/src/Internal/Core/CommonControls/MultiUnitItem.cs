/*
 * Describes one choice in a unit picker: a unit kind (map, page or percent), an optional linear
 * display unit, and the edit type the number box should use for it. The constructor takes the
 * group caption and tooltip from resources by kind, and shows the unit's plural name, or the group
 * caption when there is no unit. Equality uses the kind and the unit's PE code rather than the
 * unit object. A separate overload matches an item against a stored MultiUnitValue so the picker
 * can find the item for a value.
 */
using ArcGIS.Desktop.Core;
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core.Properties;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// An encapsulation of the available units for multi-unit inputs.
  /// </summary>
  public class MultiUnitItem : IEquatable<MultiUnitItem>
  {
    public MultiUnitItem(UnitType type, LinearDisplayUnit units, DoubleEditType doubleEditType)
    {
      Source = type;
      Units = units;
      DoubleEditType = doubleEditType;
      // Any other UnitType leaves TypeCaption and ToolTip null.
      switch (type)
      {
        case UnitType.MapUnit:
          TypeCaption = Properties.Resources.MultiUnitMap;
          ToolTip = Properties.Resources.MultiUnitMapTip;
          break;
        case UnitType.PageUnit:
          TypeCaption = Properties.Resources.MultiUnitPage;
          ToolTip = Properties.Resources.MultiUnitPageTip;
          break;
        case UnitType.PercentUnit:
          TypeCaption = Properties.Resources.MultiUnitPercent;
          ToolTip = Properties.Resources.MultiUnitPercentTip;
          break;
      }
      // Percent items are built with null units, so their caption is the percent group caption.
      Caption = units != null ? units.DisplayNamePlural : TypeCaption;
    }

    public bool Equals(MultiUnitItem other)
    {
      if (other == null)
        return false;
      if (other.Source != Source)
        return false;
      // Two items of the same kind are equal when both lack units, or when both have units with
      // the same PE code; one with and one without are unequal.
      if (other.Units == null && Units == null)
        return true;
      if (other.Units != null && Units != null)
        return other.Units.PECode == Units.PECode;
      return false;
    }

    public override bool Equals(object obj)
    {
      if (!(obj is MultiUnitItem))
        return false;
      else
        return Equals(obj as MultiUnitItem);
    }

    public override int GetHashCode()
    {
      // Uses the same fields as Equals, so equal items hash alike; a null unit adds 0.
      return Source.GetHashCode() + (Units != null ? Units.PECode.GetHashCode() : 0);
    }

    public static bool operator ==(MultiUnitItem v1, MultiUnitItem v2)
    {
      // Object.Equals returns true for the same reference and false if only one side is null,
      // otherwise it calls Equals(object); this keeps `other == null` inside Equals from
      // recursing.
      return Object.Equals(v1, v2);

    }
    public static bool operator !=(MultiUnitItem v1, MultiUnitItem v2)
    {
      return !Object.Equals(v1, v2);
    }

    public bool Equals(MultiUnitValue value)
    {
      if (value == null)
        return false;
      if (value.UnitType != Source)
        return false;
      // An item without units never matches a value, even a value of the same kind.
      if (Units == null)
        return false;
      return value.PECode == Units.PECode;
    }

    public UnitType Source { get; set; }

    public LinearDisplayUnit Units { get; set; }

    public DoubleEditType DoubleEditType { get; set; }

    public string TypeCaption { get; set; }

    public string Caption { get; set; }

    public string ToolTip { get; set; }

  }
}
