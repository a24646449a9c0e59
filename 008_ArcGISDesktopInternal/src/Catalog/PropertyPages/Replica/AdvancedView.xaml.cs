/*
 * Code-behind for a WPF user control whose constructor only builds the content declared in its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
	/// <summary>
	/// Interaction logic for AdvancedView.xaml
	/// </summary>
	public partial class AdvancedView : UserControl
	{
		#region Constructors
		public AdvancedView()
		{
			InitializeComponent();
		}
		#endregion
	}
}
