/*
 * Hosts two licensing configuration views: a concurrent-use panel bound to a shared
 * ConfigureViewModel, and the window that creates that view model. The panel refreshes its list
 * when Return is pressed in a text box. On first load it widens its first list column to fill the
 * leftover width. While the window is open, it publishes itself through
 * SoftwareAuthorizationViewModel._window, and it clears that reference when it closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Internal.Core.Licensing.Configuration;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Core.Licensing.Configuration
{
	#region ConcurrentUse

	/// <summary>
	/// Interaction logic for ConcurrentUse.xaml
	/// </summary>
	internal partial class ConcurrentUse : UserControl
	{
		#region CTOR
		/// <summary>
		/// The view model serves as the binding source and is also kept in _vm so key handling can
		/// call it directly.
		/// </summary>
		public ConcurrentUse(ConfigureViewModel vm)
		{
			InitializeComponent();
			DataContext = vm;

			_vm = vm;
			Loaded += OnLoaded;
		}
		#endregion
		#region Event Handlers
		private void TextBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Only Return triggers a refresh, and only when a view model was supplied.
			if (_vm != null && e.Key == Key.Return)
				_vm.RefreshConcurrent();
		}
		#endregion
		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			// The handler is detached at once because Loaded can fire again when the control
			// re-enters the visual tree, and the column sizing should run only once.
			Loaded -= OnLoaded;
			// The first column needs to be set explicitly to fill the list width
			// left over from the other columns.
			GridView view = listView.View as GridView;

			// The available width is the list width minus a vertical scroll bar and a 20-unit
			// margin. For example, a 600-wide list with a 17-wide scroll bar and other columns of
			// 100 and 150 leaves 600 - 17 - 20 - 250 = 313.
			double cw = listView.ActualWidth - SystemParameters.VerticalScrollBarWidth - 20;
			for (int iCol = 1; iCol < view.Columns.Count; iCol++)
			{
				double w = view.Columns[iCol].ActualWidth;
				cw -= w;
			}

			// The first column is only ever widened, never shrunk below its current width.
			if (cw > view.Columns[0].ActualWidth)
				view.Columns[0].Width = cw;
		}
		
		private ConfigureViewModel _vm;
	}

	#endregion ConcurrentUse per-box layout

	#region Main UX form

	/// <summary>
	/// A place to configure licensing manager, licensing server, and concurrent use
	/// </summary>
	internal partial class ConfigureView : MetroWindow
	{
		#region CTOR
		public ConfigureView(ArcGIS.Desktop.Internal.Core.LicenseManager.LicensingErrorCodes errorCode, AuthorizationInfo authorizationInfo, bool showESLFOption = false, bool isFromStartup = false)
		{
			InitializeComponent();
			// The view model gets this window plus the error code and authorization details, so it
			// drives the whole form.
			_configureVM = new ConfigureViewModel(this, errorCode, authorizationInfo, showESLFOption, isFromStartup);
			DataContext = _configureVM;
			// The window copies the application's flow direction so right-to-left layouts carry
			// over.
			FlowDirection app = FrameworkApplication.FlowDirection;
			FlowDirection = app;
			Loaded += OnLoaded;
		}
		#endregion

		#region Window Event Handlers

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			Activate();
			// The static reference lets other licensing views, such as the data license file
			// dialogs, use this window as their owner while it is open.
			ArcGIS.Desktop.Internal.Core.Licensing.SoftwareAuthorizationViewModel._window = this;
			Closed += (s, args) => ArcGIS.Desktop.Internal.Core.Licensing.SoftwareAuthorizationViewModel._window = null;
		}
		#endregion
		private ConfigureViewModel _configureVM;
	}
	#endregion Main UX form
}
