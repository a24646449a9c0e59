/*
 * Dialog window that shows a countries view model and closes with a true dialog result when that
 * model raises CountrySelected. It also changes list scrolling so the mouse wheel moves one line
 * at a time and a clicked hyperlink's item is brought into view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.CountriesMode.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.MvvmUtils.MVVM.View;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.CountriesMode
{
	/// <summary>
	/// Interaction logic for CountriesWindow.xaml
	/// </summary>
	public partial class CountriesWindow : ProWindow, IView
	{
		public CountriesWindow()
		{
			InitializeComponent();
		}

		public System.Windows.Threading.Dispatcher GetDispatcher()
		{
			return Dispatcher;
		}

		public void SetViewModel(IViewModel viewModel)
		{
			// The cast throws if the view model is not a CountriesBrowserViewModel.
			DataContext = viewModel;
			((CountriesBrowserViewModel)viewModel).CountrySelected += OnCountrySelected;
		}

		private void OnCountrySelected(object sender, EventArgs e)
		{
			DialogResult = true;
			Close();
		}

		private void ListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// The sign of Delta picks the direction. A zero delta scrolls nothing but the event is
			// still marked handled.
			if (e.Delta > 0)
			{
				ScrollBar.LineUpCommand.Execute(null, e.OriginalSource as IInputElement);
			}
			else if (e.Delta < 0)
			{
				ScrollBar.LineDownCommand.Execute(null, e.OriginalSource as IInputElement);
			}

			e.Handled = true;
		}

		private void Hyperlink_Click(object sender, RoutedEventArgs e)
		{
			// Expects the list's first visual child to hold the ScrollViewer as its own first
			// child. The cast throws otherwise.
			ScrollViewer sv = (ScrollViewer)VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(m_countriesList, 0), 0);
			// Scrolling to the end first makes the ScrollIntoView below bring the item in from
			// below, so it lands at the top.
			sv.ScrollToEnd();

			m_countriesList.ScrollIntoView(((Hyperlink)sender).DataContext);

		}

		private void ContentPresenter_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
		{
			// Handling the request stops WPF's automatic scroll when a presenter asks to be
			// brought into view.
			e.Handled = true;
		}
	}
}
