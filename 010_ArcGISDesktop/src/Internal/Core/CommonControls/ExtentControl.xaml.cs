/*
 * WPF user control whose code-behind only builds the visual tree defined in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
	/// <summary>
	/// Interaction logic for ExtentControl.xaml
	/// </summary>
	public partial class ExtentControl : UserControl
	{
		public ExtentControl()
		{
			// Loads the XAML-defined elements; named elements from the markup are null until this
			// runs.
			InitializeComponent();
		}
	}
}
