/*
 * Defines the fixed set of point-sizing choices for LAS point display. Each choice pairs a display
 * name, group and abbreviation with a sizing method, an optional unit, and a range and step for
 * the size value. The two screen-unit options carry no unit. The four real-world options are built
 * by a shared factory that looks up a display unit and takes the name text from it. All options
 * are created once, as static fields.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology.Symbolizers;

/// <summary>
/// MinVal and MaxVal bound the size value and StepSize is its increment, all expressed in this
/// option's unit.
/// </summary>
public record PointSizingOption(string Name, string Group, string Abbreviation, LASPointSizingMethod SizingMethod, LinearDisplayUnit Unit, double MinVal, double MaxVal, double StepSize)
{
	/// <summary>
	/// Unit is null here despite its non-nullable type; only the real-world options set it.
	/// </summary>
	internal static readonly PointSizingOption AutoScale = new(SurfaceLayerRendererRes.PointSizeControl_AutoScaleName, SurfaceLayerRendererRes.PointSizeControl_ScreenUnitsGroup,
		SurfaceLayerRendererRes.PointSizeControl_AutoScaleAbbreviation, LASPointSizingMethod.FixedAutoScale, null!, 1, 800, 25);

	internal static readonly PointSizingOption Fixed = new(SurfaceLayerRendererRes.PointSizeControl_FixedName, SurfaceLayerRendererRes.PointSizeControl_ScreenUnitsGroup,
		SurfaceLayerRendererRes.PointSizeControl_FixedAbbreviation, LASPointSizingMethod.Fixed, null!, 1, 36, 1);

	/// <summary>
	/// The upper limits describe about the same length in each unit: 10,000 m, 1,000,000 cm, 32,808
	/// ft and 393,700 in.
	/// </summary>
	internal static readonly PointSizingOption Meters = CreateFromRealWorldUnit(ArcGIS.Core.Geometry.LinearUnit.Meters, .005, 10_000, .5);
	internal static readonly PointSizingOption Centimeters = CreateFromRealWorldUnit(ArcGIS.Core.Geometry.LinearUnit.Centimeters, .5, 1_000_000, 1);
	internal static readonly PointSizingOption Feet = CreateFromRealWorldUnit(ArcGIS.Core.Geometry.LinearUnit.Feet, .02, 32_808, 1);
	internal static readonly PointSizingOption Inches = CreateFromRealWorldUnit(ArcGIS.Core.Geometry.LinearUnit.Inches, .5, 393_700, 1);

	private static PointSizingOption CreateFromRealWorldUnit(LinearUnit unit, double minVal, double maxVal, double stepSize)
	{
		// Looks up a display unit by factory code, then an existing linear unit by factory code,
		// and throws if neither is found; because this runs from static field initializers, a
		// failure surfaces when the type is first initialized.
		LinearDisplayUnit unitType = DisplayUnitUtils.GetLinearDisplayUnit(unit.FactoryCode) ??
									 UnitUtils.FindExistingLinearUnit(unit.FactoryCode) ??
									 throw new ArgumentException($"Could not create a LinearDisplayUnit from code {unit.FactoryCode}.", nameof(unit));
		// The name shows the unit's plural display name together with its abbreviation.
		return new PointSizingOption(
			string.Format(SurfaceLayerRendererRes.PointSizeControl_RealWorldNameFormat, unitType.DisplayNamePlural, unitType.AbbreviationName),
			SurfaceLayerRendererRes.PointSizeControl_RealWorldGroup, unitType.AbbreviationName,
			LASPointSizingMethod.RealWorldSize, unitType, minVal, maxVal, stepSize);
	}
}
