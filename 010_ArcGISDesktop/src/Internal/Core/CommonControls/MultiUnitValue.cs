/*
 * Holds a numeric value with its unit category and unit code. It can be copied through the
 * constructor and is compared by all three fields. The LinearDisplayUnit property looks up the
 * code in the display unit environment's map or page unit list, chosen by the unit category.
 */
namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  using ArcGIS.Desktop.Core;
  using ArcGIS.Core.CIM;
  using ArcGIS.Core.Geometry;
  using System;
  using System.Linq;

  public class MultiUnitValue : IEquatable<MultiUnitValue>
  {
    public double Value;
    public UnitType UnitType;
    public int PECode;

    /// <summary>
    /// With no source, the value is 0.0, the unit category is Unknown and the code is 9001.
    /// </summary>
    public MultiUnitValue(MultiUnitValue other = null)
    {
      if(other != null)
      {
        this.Value = other.Value;
        this.UnitType = other.UnitType;
        this.PECode = other.PECode;
      }
      else
      {
        this.Value = 0.0;
        this.UnitType = UnitType.Unknown;
        this.PECode = 9001;
      }
    }

    public bool Equals(MultiUnitValue other)
    {
      if (other == null)
        return false;

      if (other.UnitType != this.UnitType)
        return false;

      if (other.Value != this.Value)
        return false;

      if (other.PECode != this.PECode)
        return false;

      return true;
    }

    public override bool Equals(object obj)
    {
      if (!(obj is MultiUnitValue))
        return false;

      return Equals(obj as MultiUnitValue);
    }

    /// <summary>
    /// UnitType is left out of the hash, so values equal under Equals still hash alike, while
    /// values that differ only in UnitType share a hash.
    /// </summary>
    public override int GetHashCode()
    {
      return PECode.GetHashCode() + Value.GetHashCode();
    }

    public static bool operator == (MultiUnitValue v1, MultiUnitValue v2)
    {
      return object.Equals(v1, v2);
    }

    public static bool operator != (MultiUnitValue v1, MultiUnitValue v2)
    {
      return !object.Equals(v1, v2);
    }

    public LinearDisplayUnit LinearDisplayUnit
    {
      get
      {
        // Stays null for any category other than Map and Page, and when no unit in the chosen list
        // has a matching code; otherwise the first match is returned.
        LinearDisplayUnit retVal = null;

        switch(this.UnitType)
        {
          case UnitType.Map:
            retVal = DisplayUnitEnvironment.GetEnvironment.MapLinearUnits.FirstOrDefault(lu => lu.PECode == this.PECode);
            break;
          case UnitType.Page:
            retVal = DisplayUnitEnvironment.GetEnvironment.PageUnits.FirstOrDefault(lu => lu.PECode == this.PECode);
            break;
        }

        return retVal;
      }
    }
  }
}
