using System.Windows;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// The progress of a model's run (the whole model or one of its processes): the floating
	/// progress window that the engine's processor reports to, made for the model pane's caption and
	/// whether the model iterates. The pane makes a new one when either changes.
	/// </summary>
	internal class ModelProgressor
	{
		internal FloatingProgressView _wnd;
		private readonly FloatingProgressViewModel _viewModel = new FloatingProgressViewModel();

		public ModelProgressor(string headerName, ModelBuilderPaneViewModel pane)
		{
			HeaderName = headerName;
			ContainsIterator = pane.ContainsIterator;
			_wnd = new FloatingProgressView() { Title = headerName, DataContext = _viewModel };
		}

		public string HeaderName { get; }

		public bool ContainsIterator { get; }

		/// <summary>Whether the window hides when the run ends (the user's setting).</summary>
		public bool CloseOnCompletion => _viewModel.CloseOnCompletion;

		/// <summary>True from StartNew until Stop.</summary>
		public bool IsRunning { get; private set; }

		public void StartNew()
		{
			IsRunning = true;
		}

		public void Stop()
		{
			IsRunning = false;
		}

		public void Show(bool activate)
		{
			if (_wnd == null)
				return;
			_wnd.Show();
			if (activate)
				_wnd.Activate();
		}

		public void Shutdown()
		{
			Stop();
			_wnd?.Close();
			_wnd = null;
		}
	}
}
