/*
 * Supports page margin presets for the page setup control. PageUnit pairs a display name with a
 * linear unit and shows that name when converted to text. PageMarginTypeInfo maps a margin preset
 * to its localized label. It writes the preset's inch values into a CIMMargin in the caller's
 * unit. It also classifies four margin values back into a preset by comparing them in inches.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using LinearUnit = ArcGIS.Core.Internal.CIM.LinearUnit;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Layouts.Control
{
  internal class PageUnit
	{
		public override string ToString()
		{
			return this.DisplayName;
		}

		public string DisplayName { get; set; }
		public LinearUnit LinearUnit { get; set; }
	}

	internal class PageMarginTypeInfo
	{
		public PageMarginTypeInfo(PageMarginType type)
		{
			this.Type = type;
		}

		public PageMarginType Type { get; private set; }
		public string DisplayText
		{
			get
			{
				return this.GetText();
			}
		}
		
		/// <summary>
		/// Overwrites the margin in place with the preset's values, converted from inches to unit.
		/// Returns true only if at least one side changed; Custom leaves the margin as it is and so
		/// returns false.
		/// </summary>
		public bool UpdateValues(LinearUnit unit, ref CIMMargin margin)
		{
			double oldTop = margin.Top, oldBottom = margin.Bottom, oldLeft = margin.Left, oldRight = margin.Right;
			double newValue;
			switch (this.Type)
			{
				case PageMarginType.Normal:
					margin.Left = margin.Right = margin.Bottom = margin.Top = newValue = PageUtil.Convert(1d, PageUtil.Inches, unit);
					break;

				case PageMarginType.Narrow:
					margin.Left = margin.Right = margin.Bottom = margin.Top = newValue = PageUtil.Convert(0.5, PageUtil.Inches, unit);
					break;

				case PageMarginType.Moderate:
					// Left and right get 0.75 in, top and bottom 1 in, each converted to unit.
					margin.Left = margin.Right = newValue = PageUtil.Convert(0.75, PageUtil.Inches, unit);
					margin.Bottom = margin.Top = newValue = PageUtil.Convert(1d, PageUtil.Inches, unit);
					break;

				case PageMarginType.Wide:
					margin.Left = margin.Right = newValue = PageUtil.Convert(2d, PageUtil.Inches, unit);
					margin.Bottom = margin.Top = newValue = PageUtil.Convert(1d, PageUtil.Inches, unit);
					break;

				case PageMarginType.Custom:
					break;
			}

			// Uses exact comparison, so a side that differs only by conversion rounding still
			// counts as a change.
			return oldTop != margin.Top
				 || oldBottom != margin.Bottom
				 || oldLeft != margin.Left
				 || oldRight != margin.Right;
		}

		private string GetText()
		{
			switch (this.Type)
			{
				case PageMarginType.Normal: return Layouts.Properties.Resources.PageMarginNormal;
				case PageMarginType.Narrow: return Layouts.Properties.Resources.PageMarginNarrow;
				case PageMarginType.Moderate: return Layouts.Properties.Resources.PageMarginModerate;
				case PageMarginType.Wide: return Layouts.Properties.Resources.PageMarginWide;
				case PageMarginType.Custom: return Layouts.Properties.Resources.PageMarginCustom;
			}

			// Fallback for a Type value outside the five named cases.
			return Layouts.Properties.Resources.PageMarginCustom;
		}

		/// <summary>
		/// The inverse of UpdateValues: converts each side to inches, then tests Normal, Narrow,
		/// Moderate and Wide in turn, comparing through Util.IsAboutEqual so small conversion error
		/// still matches.
		/// </summary>
		public static PageMarginType TypeFromValues(LinearUnit unit, double top, double bottom, double left, double right)
		{
			var topInches = PageUtil.Convert(top, unit, PageUtil.Inches);
			var bottomInches = PageUtil.Convert(bottom, unit, PageUtil.Inches);
			var leftInches = PageUtil.Convert(left, unit, PageUtil.Inches);
			var rightInches = PageUtil.Convert(right, unit, PageUtil.Inches);
			// All four sides must match for a preset. For example, 1 in on top, bottom and left
			// with 0.9 in on the right fails every test and returns Custom.
			if (Util.IsAboutEqual(topInches, 1d, 6) &&
					Util.IsAboutEqual(bottomInches, 1d, 6) &&
					Util.IsAboutEqual(leftInches, 1d, 6) &&
					Util.IsAboutEqual(rightInches, 1d, 6))
			{
				return PageMarginType.Normal;
			}

			if (Util.IsAboutEqual(topInches, 0.5, 6) &&
					Util.IsAboutEqual(bottomInches, 0.5, 6) &&
					Util.IsAboutEqual(leftInches, 0.5, 6) &&
					Util.IsAboutEqual(rightInches, 0.5, 6))
			{
				return PageMarginType.Narrow;
			}

			// Moderate and Wide keep Normal's 1 in top and bottom and differ only in left and
			// right, so no two presets overlap.
			if (Util.IsAboutEqual(topInches, 1d, 6) &&
					Util.IsAboutEqual(bottomInches, 1d, 6) &&
					Util.IsAboutEqual(leftInches, 0.75, 6) &&
					Util.IsAboutEqual(rightInches, 0.75, 6))
			{
				return PageMarginType.Moderate;
			}

			if (Util.IsAboutEqual(topInches, 1d, 6) &&
					Util.IsAboutEqual(bottomInches, 1d, 6) &&
					Util.IsAboutEqual(leftInches, 2d, 6) &&
					Util.IsAboutEqual(rightInches, 2d, 6))
			{
				return PageMarginType.Wide;
			}

			return PageMarginType.Custom;
		}
	}
}
