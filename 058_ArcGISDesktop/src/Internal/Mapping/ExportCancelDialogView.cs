/*
 * Hosts the export progress dialog for its view model. On first activation it links the view
 * model's close request to Close and starts the work. The cancel handler and window closing both
 * pass to the view model, so closing the window mid-run also cancels.
 */
using System;
using System.ComponentModel;
using System.Windows;


namespace ArcGIS.Desktop.Internal.Mapping {
	/// <summary>
	/// Interaction logic for ExportCancelDialogView.xaml
	/// </summary>
	internal partial class ExportCancelDialogView : Framework.Metro.MetroWindow {
		#region variables
		private bool _isInitialized;
		#endregion variables

		public ExportCancelDialogView() {
			InitializeComponent();
		}

		protected override void OnActivated(EventArgs e) {
			base.OnActivated(e);

			//only need to do this once
			if (_isInitialized) return;
			_isInitialized = true;

			if (DataContext is not ExportCancelDialogViewModel vm)
				return;

			vm.RequestClose += (_, __) => { Close(); };
			vm.OnInitialized();
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
			(DataContext as ExportCancelDialogViewModel)?.OnClosing();
			base.OnClosing(e);
		}

		private void OnCancel(object sender, System.Windows.RoutedEventArgs e) {
			(DataContext as ExportCancelDialogViewModel)?.OnCancel();
		}
	}
}
