/*
 * When the window closes while its view model has no DialogResult, the Closed handler calls
 * OnCancel so the close counts as a cancel; the handler unsubscribes itself first, so it runs only
 * once.
 */
using System;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
	internal partial class ReplaceMapFrameDialogView : MetroWindow
	{
		public ReplaceMapFrameDialogView()
		{
			InitializeComponent();
			base.Closed += OnClosed;
		}

		private void OnClosed(object sender, EventArgs e)
		{
			base.Closed -= OnClosed;
			if (base.DataContext is ReplaceMapFrameDialogViewModel replaceMapFrameDialogViewModel && !replaceMapFrameDialogViewModel.DialogResult.HasValue)
			{
				replaceMapFrameDialogViewModel.OnCancel();
			}
		}
	}
}
