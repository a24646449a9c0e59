/*
 * Window code-behind deriving from MetroWindow; its constructor only loads the XAML-declared
 * content and adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public sealed partial class TrafficEvaluatorView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
	{
		public TrafficEvaluatorView()
		{
			// Named XAML elements stay null until this call builds them.
			InitializeComponent();
		}
	}
}
