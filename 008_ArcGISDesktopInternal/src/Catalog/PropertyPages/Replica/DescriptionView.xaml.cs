/*
 * Code-behind for a WPF user control whose layout is declared in its XAML markup.
 */
using System.Windows.Controls;
using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Core;


namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
	/// <summary>
	/// Interaction logic for DescriptionView.xaml
	/// </summary>
	public partial class DescriptionView : UserControl
	{
		public DescriptionView()
		{
			// Builds the control tree from the XAML; named elements are unset until this runs.
			InitializeComponent();
		}		
	}
}
