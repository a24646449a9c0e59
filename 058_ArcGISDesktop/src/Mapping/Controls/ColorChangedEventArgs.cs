using System;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping.Controls
{
	/// <summary>The color a color picker control changed to.</summary>
	public class ColorChangedEventArgs : EventArgs
	{
		public ColorChangedEventArgs(CIMColor color)
		{
			Color = color;
		}

		/// <summary>The color chosen (null for no color).</summary>
		public CIMColor Color { get; }
	}
}
