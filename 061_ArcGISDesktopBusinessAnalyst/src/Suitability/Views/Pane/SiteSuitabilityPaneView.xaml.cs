/*
 * The WPF control used as the root view of the site suitability pane. SetViewModel sets the given
 * view model as its DataContext for binding. RunInUiThreadAsync passes actions, with this
 * control's Dispatcher, to DispatcherTools.CheckInvokeAsync.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.View;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools;

namespace ArcGIS.Desktop.BusinessAnalyst.Suitability.Views.Pane
{
	/// <summary>
	/// Interaction logic for SiteSuitabilityPaneView.xaml
	/// </summary>
	internal partial class SiteSuitabilityPaneView : Control, IRootView
	{
		public SiteSuitabilityPaneView()
		{
			InitializeComponent();
		}

		public void SetViewModel(IViewModel viewModel)
		{
			DataContext = viewModel;
		}

		public void ShowMessage(MessageParameters messageParams)
		{
		}

		public Task RunInUiThreadAsync(Action action)
		{
			return DispatcherTools.CheckInvokeAsync(Dispatcher, action);
		}
	}
}
