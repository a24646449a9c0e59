/*
 * A button that opens at most one modeless scale window at a time; closing the window clears both
 * references, so the next click builds a fresh view model and window.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Aviation.Annotation.Resize
{
	internal class ShowSetScaleProWindow : Button
	{
		private SetScaleViewModel _viewModel = null;
		private SetScaleProWindow _setScaleWindow = null;

		protected override void OnClick()
		{
			if (_viewModel == null)
				_viewModel = new SetScaleViewModel();

			if (_setScaleWindow != null)
				return;

			_setScaleWindow = new SetScaleProWindow(_viewModel) { Owner = System.Windows.Application.Current.MainWindow };
			_setScaleWindow.Closed += (o, e) =>
			{
				_setScaleWindow = null;
				_viewModel = null;
			};
			_setScaleWindow.Show();
		}
	}
}
