/*
 * Holds a view size in device-independent units with a DPI scale factor, and derives whole-pixel
 * dimensions from them; instances can be created with defaults, copied from another, or
 * overwritten in place through Update.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts.Controls;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Internal.Presentations
{
	internal class PageViewSize
	{
		/// <summary>
		/// Defaults of 1 keep a default-constructed size from producing zero pixel dimensions.
		/// </summary>
		public double Width { get; set; } = 1;
		public double Height { get; set; } = 1;
		public double DPIScale { get; set; } = 1;

		/// <summary>
		/// Multiplies by DPIScale, rounds to the nearest integer and clamps to at least 1, e.g.
		/// 100.4 at scale 1.5 gives 150.6, rounded to 151; a zero or negative product gives 1, and
		/// NaN or an out-of-range product makes Convert.ToInt32 throw OverflowException.
		/// </summary>
		public int PixelWidth => Math.Max(1, Convert.ToInt32(Width * DPIScale));
		public int PixelHeight => Math.Max(1, Convert.ToInt32(Height * DPIScale));

        public PageViewSize() { }

		public PageViewSize(PageViewSize viewSize)
		{
			Width = viewSize.Width;
			Height = viewSize.Height;
			DPIScale = viewSize.DPIScale;
		}

		public PageViewSize(double width, double height, double dpiScale)
		{
			Width = width;
			Height = height;
			DPIScale = dpiScale;
		}

		/// <summary>
		/// Overwrites this instance rather than replacing it, so every holder of this reference
		/// sees the new size.
		/// </summary>
		public void Update(PageViewSize viewSize)
		{
			Width = viewSize.Width;
			Height = viewSize.Height;
			DPIScale = viewSize.DPIScale;
		}

	}

}
