/*
 * Exposes a WPF DataTemplate for color-coded layer symbology.
 */
using System.Windows;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
	internal interface IInternalBusinessAnalystHelper
	{
		#region Representations
		public DataTemplate ColorCodedLayerSymbologyDataTemplate { get; }
		#endregion
	}
}
