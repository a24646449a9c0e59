/*
 * Provides the update results screen as a WPF user control, whose layout InitializeComponent loads
 * from the control's XAML markup when constructed.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace ArcGIS.Desktop.Internal.DataReviewer.UpdateResults
{
	internal partial class UpdateResultsView : UserControl
	{
		public UpdateResultsView()
		{
			InitializeComponent();
		}
	} //class
} //namespace
