/*
 * Code-behind for the pooling configuration control; the constructor only loads the XAML, and no
 * other logic lives here.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Sharing.Views
{
	/// <summary>
	/// Interaction logic for PoolingConfiguration.xaml
	/// </summary>
	internal partial class PoolingConfiguration: System.Windows.Controls.UserControl
	{
		public PoolingConfiguration()
		{
            InitializeComponent();
        }
	}
}
