/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined content through
 * InitializeComponent, with no further logic or state.
 */
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Framework.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	/// <summary>
	/// Interaction logic for CheckParametersDomain.xaml
	/// </summary>
	internal partial class CheckParametersDomainView : UserControl
	{
		public CheckParametersDomainView()
		{
			InitializeComponent();
		}
	}
}
