using System;
using System.Windows;
using System.Windows.Interop;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Internal.Framework.Win32;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	/// <summary>
	/// Interaction logic for AttributeDrivenDialog.xaml
	/// </summary>
	public partial class AttributeDrivenDialog : MetroWindow
	{
		/// <summary>
		/// Static so the last window placement is kept across dialog instances for the life of the
		/// process.
		/// </summary>
		private static string _placement = null;
		private AttributeDrivenVM _viewModel;

		public AttributeDrivenDialog(FeatureLayer featureLayer, AttributeType type, string expression, CIMExpressionInfo expressionInfo, RendererTarget target)
		{
			_viewModel = new AttributeDrivenVM(featureLayer, type, expression, expressionInfo, target);
			this.DataContext = _viewModel;

			InitializeComponent();
		}
		internal AttributeDrivenVM AttributeDrivenVM
		{
			get { return _viewModel; }
		}
		private void OK(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
		}

		public bool IsOkEnabled
		{
			get
			{
				return true;
			}
		}

		public string Expression
		{
			get
			{
				return _viewModel.Expression;
			}
		}

		public CIMExpressionInfo ExpressionInfo
		{
			get
			{
				return _viewModel.ExpressionInfo;
			}
		}

		/// <summary>
		/// The native window handle exists only from SourceInitialized on, so the placement is
		/// restored here and not in the constructor.
		/// </summary>
		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);

			// If we have a placement from the previous window instance,
			// and the placement corresponds to an actual screen,
			// use it. Otherwise just use the default placement.
			if (_placement != null)
			{
				// The placement is applied before the window is shown, so it opens at the saved
				// position and size rather than moving afterwards.
				WindowPlacement.SetPlacement(new WindowInteropHelper(this).Handle, _placement, false);
			}
		}

		/// <summary>
		/// Runs on every close, whether through OK or not, and the value it stores replaces the
		/// earlier placement.
		/// </summary>
		private void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Whenever the window closes, store the placement so
			// that if they re-open the window, it goes back to
			// the size they left it at.
			_placement = WindowPlacement.GetPlacement(new WindowInteropHelper(this).Handle);
		}
	}
}
