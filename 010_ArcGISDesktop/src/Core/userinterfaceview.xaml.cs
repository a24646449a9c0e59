/*
 * Code-behind for a user control that only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

#pragma warning disable CA1001
namespace ArcGIS.Desktop.Core
{
	internal partial class UserInterfaceView : UserControl
	{
		public UserInterfaceView()
		{
			InitializeComponent();
		}
	}
}
