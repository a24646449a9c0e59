/*
 * Code-behind for a WPF licensing control that forwards the offline checkbox's visibility changes
 * to its view model.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core;

internal partial class LicensingBackstage : UserControl
{
	public LicensingBackstage()
	{
		InitializeComponent();
	}

	private void OfflineCheckBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
	{
		// Any other DataContext, including null, ignores the change.
		if (DataContext is LicensingBackstageViewModel viewModel)
		{
			// Passes the previous visibility, so true means the checkbox was just hidden.
			viewModel.VisibleChanged((bool)e.OldValue);
		}
	}
}
