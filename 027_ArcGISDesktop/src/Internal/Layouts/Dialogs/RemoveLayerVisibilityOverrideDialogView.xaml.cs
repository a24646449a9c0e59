/*
 * Code-behind for a window whose Closed handler calls the view model's OnCancel when no
 * DialogResult was recorded, so a close without a choice counts as a cancel.
 */
using System;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
	internal partial class RemoveLayerVisibilityOverrideDialogView : MetroWindow
	{
		public RemoveLayerVisibilityOverrideDialogView()
		{
			InitializeComponent();
			base.Closed += OnClosed;
		}

		private void OnClosed(object sender, EventArgs e)
		{
			// The handler detaches itself first, so it runs only once per window.
			base.Closed -= OnClosed;
			if (base.DataContext is RemoveLayerVisibilityOverrideDialogViewModel removeLayerVisibilityOverrideDialogViewModel && !removeLayerVisibilityOverrideDialogViewModel.DialogResult.HasValue)
			{
				removeLayerVisibilityOverrideDialogViewModel.OnCancel();
			}
		}
	}
}
