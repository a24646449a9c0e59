/*
 * Code-behind for a WPF user control; its constructor only loads the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Table
{
	/// <summary>
	/// Interaction logic for SourceView.xaml
	/// </summary>
	public partial class SourceView : UserControl
	{
		#region Constructors
		public SourceView()
		{
			InitializeComponent();
		}
		#endregion
	}
}
