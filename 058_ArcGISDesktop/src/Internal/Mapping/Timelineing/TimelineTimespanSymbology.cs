/*
 * Holds the seven display settings for drawing timeline time spans: style type, boundaries,
 * thickness, single color, color ramp, transparency and line symbol. As a record struct it is
 * copied by value, and its properties are mutable. Two static properties supply starting settings
 * for normal and selected spans, and Deconstruct lets callers unpack all seven values in
 * constructor order.
 */
using ArcGIS.Core.CIM;
using System;

namespace ArcGIS.Desktop.Internal.Mapping.Timelineing
{
	public record struct TimelineTimespanSymbology
	{
		public TimelineTimespanSymbology(TimelineSymbolStyleType SymbologyType,
									 TimeSpanSymbolBoundary Boundaries,
									 TimelineTimespanSymbology_Thickness Thickness,
									 CIMColor SingleColor,
									 CIMColorRamp ColorRamp,
									 double Transparency,
									 CIMLineSymbol TimespanSymbol)
		{
			this.SymbologyType = SymbologyType;
			this.Boundaries = Boundaries;
			this.Thickness = Thickness;
			this.SingleColor = SingleColor;
			this.ColorRamp = ColorRamp;
			this.Transparency = Transparency;
			this.TimespanSymbol = TimespanSymbol;
		}


		public TimelineSymbolStyleType SymbologyType { get; set; }
		public TimeSpanSymbolBoundary Boundaries { get; set; }
		public TimelineTimespanSymbology_Thickness Thickness { get; set; }
		public CIMColor SingleColor { get; set; }
		public CIMColorRamp ColorRamp { get; set; }
		public double Transparency { get; set; }
		public CIMLineSymbol TimespanSymbol { get; set; }


		/// <summary>
		/// Every read runs the factory calls again. The result uses Single style, Both boundaries
		/// and Normal thickness, with color (228,108,0) at fourth argument 100, a basic random
		/// color ramp, and transparency 75. The line symbol uses the same RGB with fourth argument
		/// 75.
		/// </summary>
		internal static TimelineTimespanSymbology DefaultSymbologySettings
		{
			get
			{
				return new TimelineTimespanSymbology(TimelineSymbolStyleType.Single, TimeSpanSymbolBoundary.Both, TimelineTimespanSymbology_Thickness.Normal,
													 CIMColor.CreateRGBColor(228, 108, 0, 100), CIMCreationHelpers.GetBasicRandomColorRamp(), 75,
													 CIMCreationHelpers.GetCIMLineSymbol(CIMColor.CreateRGBColor(228, 108, 0, 75), TimelineTimespanSymbology_Thickness.Normal));
			}
		}

		/// <summary>
		/// This differs from the normal defaults in three ways: the single color is (0,255,255),
		/// there is no color ramp (null), and transparency is 25. It keeps the same orange line
		/// symbol.
		/// </summary>
		internal static TimelineTimespanSymbology DefaultSelectedSymbologySettings
		{
			get
			{
				return new TimelineTimespanSymbology(TimelineSymbolStyleType.Single, TimeSpanSymbolBoundary.Both, TimelineTimespanSymbology_Thickness.Normal,
													 CIMColor.CreateRGBColor(0, 255, 255, 100), null, 25,
													 CIMCreationHelpers.GetCIMLineSymbol(CIMColor.CreateRGBColor(228, 108, 0, 75), TimelineTimespanSymbology_Thickness.Normal));
			}
		}

		/// <summary>
		/// Being readonly, this method does not change the struct. It supports positional
		/// deconstruction such as var (type, bounds, thickness, color, ramp, transparency, symbol)
		/// = settings.
		/// </summary>
		public readonly void Deconstruct(out TimelineSymbolStyleType SymbologyType,
										 out TimeSpanSymbolBoundary Boundaries,
										 out TimelineTimespanSymbology_Thickness Thickness,
										 out CIMColor SingleColor,
										 out CIMColorRamp ColorRamp,
										 out double Transparency,
										 out CIMLineSymbol TimespanSymbol)
		{
			SymbologyType = this.SymbologyType;
			Boundaries = this.Boundaries;
			Thickness = this.Thickness;
			SingleColor = this.SingleColor;
			ColorRamp = this.ColorRamp;
			Transparency = this.Transparency;
			TimespanSymbol = this.TimespanSymbol;
		}
	}
}
