/*
 * Reads SVG length text such as "12pt" or "50%" into a number and a unit, then converts it to
 * another unit through px-per-unit factors. The constructor and ParseSizeValue share one parse:
 * unitNames is searched in order, and the first unit found as a substring wins. Text with none of
 * the listed units is read as a plain number in user units.
 */
using System;
using dalraRa.ReportingCoreBase.Svg;
using System.IO.Compression;
using System.Globalization;
using System.Security.AccessControl;

namespace dalraRa.ReportingCoreBase.Svg
{
	public class SizeValue
	{
		private SvgUnit type;
		private float value_;

		/// <summary>
		/// Filled by the static constructor; its order decides which unit wins when several occur
		/// in the text.
		/// </summary>
		private static String[] unitNames;

		internal SizeValue(String value)
		{
			float? result = null;
			foreach (String unitName in unitNames)
			{
				if (value.Contains(unitName))
				{
					switch (unitName)
					{
						case "%":
							type = SvgUnit.percent;
							break;
						case "in":
							type = SvgUnit.inch;
							break;
						default:
							// Other unit names are parsed as SvgUnit member names, so "cm" selects
							// SvgUnit.cm.
							Enum.TryParse(unitName, out type);
							break;
					}
					// float.Parse uses the invariant culture and throws on bad input.
					result = float.Parse(value.Replace(unitName, ""), CultureInfo.InvariantCulture);
					break;
				}
			}
			if (result == null)
			{
				this.type = SvgUnit.User;
				value_ = float.Parse(value, CultureInfo.InvariantCulture);
			}
			else
			{
				value_ = result.Value;
			}
		}

		static SizeValue()
		{
			unitNames = new string[] { "px", "em", "ex", "%", "in", "cm", "mm", "pc", "pt" };
		}

		/// <summary>
		/// Uses the same parse as the constructor but converts at once: "2cm" requested in mm gives
		/// 2 × 37.79528 / 3.779528 = 20.
		/// </summary>
		internal static double ParseSizeValue(String value, SvgUnit requiredType)
		{
			float value_;
			float? result = null;
			SvgUnit type = SvgUnit.px;
			foreach (String unitName in unitNames)
			{
				if (value.Contains(unitName))
				{
					if (unitName.Equals("%"))
					{
						type = SvgUnit.percent;
					}
					else if (unitName.Equals("in"))
					{
						type = SvgUnit.inch;
					}
					else
					{
						Enum.TryParse(unitName, out type);
					}
					result = float.Parse(value.Replace(unitName, ""), CultureInfo.InvariantCulture);
					break;
				}
			}
			if (result == null)
			{
				type = SvgUnit.User;
				value_ = float.Parse(value, CultureInfo.InvariantCulture);
			}
			else
			{
				value_ = result.Value;
			}
			return ConvertPureUnit(value_, type, requiredType);
		}

		public double getValue(SvgUnit type)
		{
			return ConvertPureUnit(this.value_, this.type, type);
		}

		/// <summary>
		/// Factors are in px per unit. For example, 1 in becomes 96 px, and 10 mm becomes about
		/// 37.8 px.
		/// </summary>
		public static double ConvertPureUnit(double value, SvgUnit from, SvgUnit to)
		{
			return value * convertFactor(from) / convertFactor(to);
		}

		/// <summary>
		/// Unlisted units, including px, ex, percent and user units, count as 1 px each, so
		/// percentages are not resolved against any size. 12pt gives 12 × 1.333333 ≈ 16 px, and 1pc
		/// also gives 16 px.
		/// </summary>
		private static float convertFactor(SvgUnit from)
		{
			switch (from)
			{
				case SvgUnit.pt:
					return 1.333333f;
				case SvgUnit.pc:
					return 16;
				case SvgUnit.mm:
					return 3.779528f;
				case SvgUnit.cm:
					return 37.79528f;
				case SvgUnit.inch:
					return 96;

				case SvgUnit.em:
					throw new NotImplementedException("Svg 'em' unit isn't supported yet.");

				default:
					return 1;
			}
		}
	}
}
