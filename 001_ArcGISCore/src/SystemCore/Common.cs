/*
 * Holds the input and output direction type and units for a direction conversion, in two plain
 * property classes that do no checking or converting themselves.
 */
using ArcGIS.Core.CIM;
using System;

namespace ArcGIS.Core.SystemCore
{
  /// <summary>
  /// Kept for existing callers; it shares no state with ConversionDefinitionEx, so setting one
  /// never changes the other.
  /// </summary>
  [Obsolete("ConversionDefinition is deprecated. Use ConversionDefinitionEx instead.")]
  public class ConversionDefinition
  {
    private DirectionType _dirTypeIn;
    private DirectionUnits _dirUnitIn;
    private DirectionType _dirTypeOut;
    private DirectionUnits _dirUnitOut;

    public ConversionDefinition()
    {
    }

    public DirectionType DirectionTypeIn { get => _dirTypeIn; set => _dirTypeIn = value; }

    public DirectionUnits DirectionUnitsIn { get => _dirUnitIn; set => _dirUnitIn = value; }

    public DirectionType DirectionTypeOut { get => _dirTypeOut; set => _dirTypeOut = value; }

    public DirectionUnits DirectionUnitsOut { get => _dirUnitOut; set => _dirUnitOut = value; }
  }

  /// <summary>
  /// Holds the same four settings, but names its types with the CIM prefix.
  /// </summary>
  public class ConversionDefinitionEx
  {
    private CIM.DirectionType _dirTypeIn;
    private CIM.DirectionUnits _dirUnitIn;
    private CIM.DirectionType _dirTypeOut;
    private CIM.DirectionUnits _dirUnitOut;

    /// <summary>
    /// The fields start at each enum's default, so an unset property reads as the enum's value 0.
    /// </summary>
    public ConversionDefinitionEx()
    {
    }

    public CIM.DirectionType DirectionTypeIn { get => _dirTypeIn; set => _dirTypeIn = value; }
    public CIM.DirectionUnits DirectionUnitsIn { get => _dirUnitIn; set => _dirUnitIn = value; }
    public CIM.DirectionType DirectionTypeOut { get => _dirTypeOut; set => _dirTypeOut = value; }
    public CIM.DirectionUnits DirectionUnitsOut { get => _dirUnitOut; set => _dirUnitOut = value; }
  }
}
