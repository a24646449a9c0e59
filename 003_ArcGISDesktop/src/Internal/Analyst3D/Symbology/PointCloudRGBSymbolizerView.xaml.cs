/*
 * Code-behind for the resource dictionary behind the point cloud RGB symbolizer view; the
 * constructor is empty and adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology
{
	/// <summary>
	/// Interaction logic for PointCloudRGBSymbolizerView.xaml
	/// </summary>
	internal partial class PointCloudRGBSymbolizerView : ResourceDictionary
	{
		public PointCloudRGBSymbolizerView()
		{
		}
	}
}
