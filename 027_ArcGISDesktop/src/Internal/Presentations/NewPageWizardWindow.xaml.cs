using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Presentations.Ribbon;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;

namespace ArcGIS.Desktop.Internal.Presentations
{
	internal partial class NewPageWizardWindow : Window
	{
		public NewPageWizardWindow()
		{
			InitializeComponent();

			// set the FlowDirection of the window depending on what the current UI language
			this.FlowDirection =
				System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;

			IsVisibleChanged += NewPageWizardWindow_IsVisibleChanged;
			PreviewKeyDown += NewPageWizardWindow_PreviewKeyDown;
			Deactivated += NewPageWizardWindow_Deactivated;
			Activated += NewPageWizardWindow_Activated;
			Loaded += NewPageWizardWindow_Loaded;

			// Changes are heard from the shared Instance, but the handler acts only when
			// DataContext is a NewPageWizardViewModel.
			NewPageWizardViewModel.Instance.PropertyChanged += NewPageWizard_PropertyChanged;
		}

		private void NewPageWizard_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// IsVisible and Focus must be touched on the UI thread, so the check is scheduled
			// there whatever thread raised the event.
			Utilities.NonAwaitScheduleUIThread(() =>
			{
				if (DataContext is not NewPageWizardViewModel viewModel)
					return;

				// if the main parent window (composition/layout) becomes activated again, and the window is still visible,
				// we set the focus back to the wizard window, for example, after the file save dialog for images or videos
				if (e.PropertyName == nameof(viewModel.CanClose) && IsVisible && viewModel.CanClose)
					Focus();
			}, DispatcherPriority.Normal, true);
		}

		private void SetInitialFocus()
		{
			if (DataContext is not NewPageWizardViewModel viewModel)
				return;

			var pageType = viewModel.SelectedPageType.PageType;
			// The "!= true" also treats a null project or null map list as having no maps.
			if (pageType == PresentationPageType.Map && Project.Current?.GetMaps()?.Any() != true)
			{
				// setting Blank as the default option, as there are no maps in the project
				pageType = PresentationPageType.Blank;
				viewModel.SelectPageType(pageType);
			}

			// ContainerFromIndex returns null for items whose containers are not generated yet, so
			// nothing may get focus here; Loaded, Activated and the visibility change each retry.
			for (var i = 0; i < PageTypeButtonsPane.Items.Count; i++)
			{
				var container = PageTypeButtonsPane.ItemContainerGenerator.ContainerFromIndex(i) as FrameworkElement;
				if ((container?.DataContext as PageTypeOption)?.PageType != pageType)
					continue;

				Utilities.FindVisualChild<Button>(container)?.Focus();
				break;
			}
		}

		private void NewPageWizardWindow_Activated(object sender, EventArgs e)
		{
			SetInitialFocus();
		}

		private void NewPageWizardWindow_Loaded(object sender, RoutedEventArgs e)
		{
			SetInitialFocus();
		}

		private void NewPageWizardWindow_Deactivated(object sender, EventArgs e)
		{
			if (DataContext is NewPageWizardViewModel viewModel && !viewModel.CanClose)
			{
				// the wizard window is deactivated when one of the file save dialogs open to save images or videos
				// in this case, we reactivate the window, so that the visibility depends on the actual deactivation
				// that occurs when the user clicks ESC (or some other key that we don't currently set the deactivation flag for)
				// or the wizard is deactivated because the insert button was clicked
				Activate();
				return;
			}

			Visibility = Visibility.Collapsed;
		}

		private void NewPageWizardWindow_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// While CanClose is false, Escape is left unhandled and the window stays up.
			if (e.Key == Key.Escape)
			{
				// hitting the ESC key hides the wizard 
				if (DataContext is NewPageWizardViewModel viewModel && viewModel.CanClose)
				{
					Visibility = Visibility.Collapsed;
					e.Handled = true;
				}
			}
		}

		private async void NewPageWizardWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if ((bool)e.NewValue)
			{
				// Focus is set only after Initialize completes, so SetInitialFocus reads the page
				// type as Initialize left it.
				await (DataContext as NewPageWizardViewModel)?.Initialize();

				SetInitialFocus();
			}
		}

		private void InsertButton_Click(object sender, RoutedEventArgs e)
		{
			// The button passes a null parameter, while double-click and keys pass the chosen
			// item.
			Visibility = Visibility.Collapsed;

			(DataContext as NewPageWizardViewModel)?.InsertCmd?.Execute(null);
		}

		private void ListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Only map items and blank templates insert on double-click; other items keep default
			// handling.
			if ((sender as FrameworkElement)?.DataContext is not (PresentationMapItem or BlankPageTemplateOption))
				return;

			e.Handled = true;
			Visibility = Visibility.Collapsed;

			(DataContext as NewPageWizardViewModel)?.InsertCmd?.Execute((sender as FrameworkElement).DataContext);
		}

		private void ListBoxItem_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key != Key.Space && e.Key != Key.Enter)
				return;

			var viewModel = DataContext as NewPageWizardViewModel;

			// when in Map mode and the user presses:
			// - SPACE - if the given item is not selected, it becomes selected instead of
			//			 triggering the default select-click activity that moves to the next
			// - ENTER - if the given item is already selected, the viewmodel executes the insert command

			if (viewModel.SelectedPageType?.PageType == PresentationPageType.Map)
			{
				if ((sender as FrameworkElement)?.DataContext is not PresentationMapItem mapItem)
					return;

				e.Handled = true;

				// The first Space or Enter on an item selects it; a second press on the same, now
				// selected, item inserts it.
				if (viewModel.SelectedMapItem != mapItem)
				{
					viewModel.SelectedMapItem = mapItem;
					return;
				}

				Visibility = Visibility.Collapsed;

				viewModel.InsertCmd.Execute(mapItem);
			}
			else if (viewModel.SelectedPageType?.PageType == PresentationPageType.Blank)
			{
				if ((sender as FrameworkElement)?.DataContext is not BlankPageTemplateOption templateOption)
					return;

				Visibility = Visibility.Collapsed;

				viewModel.InsertCmd.Execute(templateOption);
			}
		}
	}
}
