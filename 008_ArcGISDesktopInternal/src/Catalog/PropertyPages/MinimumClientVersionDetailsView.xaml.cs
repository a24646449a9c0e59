/*
 * Code-behind for a WPF user control that only loads its XAML layout in the constructor; any
 * display behavior comes from the markup and its data context.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages
{
	/// <summary>
	/// Interaction logic for MinimumClientVersionDetailsView.xaml
	/// </summary>
	public partial class MinimumClientVersionDetailsView : System.Windows.Controls.UserControl
  {
    public MinimumClientVersionDetailsView()
    {
      InitializeComponent();
    }
  }
}
