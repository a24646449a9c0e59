using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Intelligence.Helpers;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{
	internal static class ExtensionsForCIMColor
	{
		/// <summary>The WPF color of the CIM color, through the common part's color cache.</summary>
		internal static Color GetColorFromCIMColor(this CIMColor cimColor) => WPFHelper.GetColorFromCIMColor(cimColor);
	}
}
