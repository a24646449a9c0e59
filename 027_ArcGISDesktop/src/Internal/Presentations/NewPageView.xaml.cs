/*
 * Code-behind for the new-page dialog window. It mirrors the UI culture's text direction and moves
 * keyboard focus to the button of the selected page type whenever the window loads or is
 * activated. It turns Escape, Enter, Space and double-clicks into view-model actions. Map items
 * and blank templates are inserted through the view model's InsertCmd. Map-list selection is
 * mirrored onto PresentationMapItem.IsSelected, and clicks away from content items clear that
 * selection. Every handler reads DataContext as NewPageViewModel at the moment it runs, so nothing
 * is cached.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Presentations.Ribbon;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Presentations;

namespace ArcGIS.Desktop.Internal.Presentations
{
	internal partial class NewPageView : MetroWindow
	{
		#region Construction

		public NewPageView()
		{
			InitializeComponent();
			FlowDirection = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
			PreviewKeyDown += NewPageWizardWindow_PreviewKeyDown;
			Activated += NewPageWizardWindow_Activated;
			Loaded += NewPageWizardWindow_Loaded;
		}

		#endregion Construction

		/// <summary>
		/// For the Map page type, focus is skipped when there is no current project or the project
		/// has no maps. Otherwise the item containers are scanned in order, and the first whose
		/// PageTypeOption matches the selected type has its first Button child focused. Containers
		/// not yet generated come back null and are skipped.
		/// </summary>
		private void SetInitialFocus()
		{
			NewPageViewModel viewModel = DataContext as NewPageViewModel;
			if (viewModel == null)
				return;

			PresentationPageType pageType = viewModel.SelectedPageType.PageType;
			if (pageType == PresentationPageType.Map)
			{
				Project project = Project.Current;
				if (project == null)
					return;

				MapContainer maps = MappingProjectItemContainerExtensions.GetMaps(project);
				if (!(maps?.Any<MapProjectItem>() ?? false))
					return;
			}

			for (int i = 0; i < PageTypeButtonsPane.Items.Count; i++)
			{
				FrameworkElement container = PageTypeButtonsPane.ItemContainerGenerator.ContainerFromIndex(i) as FrameworkElement;
				if ((container?.DataContext as PageTypeOption)?.PageType != pageType)
					continue;

				Utilities.FindVisualChild<Button>(container)?.Focus();
				return;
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

		/// <summary>
		/// Escape closes the dialog with a false result only when the view model allows closing;
		/// otherwise the key passes on unhandled.
		/// </summary>
		private void NewPageWizardWindow_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key != Key.Escape)
				return;

			NewPageViewModel viewModel = DataContext as NewPageViewModel;
			if (viewModel != null && viewModel.CanClose)
			{
				viewModel.DialogResult = false;
				e.Handled = true;
			}
		}

		/// <summary>
		/// A double-click inserts the clicked map item or blank template and closes with a true
		/// result. For map items it is ignored while more than one map is selected or Shift or Ctrl
		/// is held, so those gestures stay with multi-selection.
		/// </summary>
		private void ListBoxItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			FrameworkElement element = sender as FrameworkElement;
			PresentationMapItem mapItem = element?.DataContext as PresentationMapItem;
			BlankPageTemplateOption templateOption = element?.DataContext as BlankPageTemplateOption;
			NewPageViewModel viewModel = DataContext as NewPageViewModel;
			if ((mapItem == null && templateOption == null) || viewModel?.InsertCmd == null)
				return;

			if (mapItem != null)
			{
				if (viewModel.SelectedMapItems.Count > 1)
					return;

				if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
					return;

				if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
					return;
			}

			e.Handled = true;
			viewModel.InsertCmd.Execute(element.DataContext);
			viewModel.DialogResult = true;
		}

		/// <summary>
		/// Enter or Space on a map item first makes it the selected item if it is not already. A
		/// second press on the already-selected item hides the window and inserts it. Blank
		/// templates are inserted on the first press, and other page types ignore the key.
		/// </summary>
		private void ListBoxItem_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key != Key.Enter && e.Key != Key.Space)
				return;

			NewPageViewModel viewModel = DataContext as NewPageViewModel;
			if (viewModel.SelectedPageType?.PageType == PresentationPageType.Map)
			{
				PresentationMapItem mapItem = (sender as FrameworkElement)?.DataContext as PresentationMapItem;
				if (mapItem == null)
					return;

				e.Handled = true;
				if (viewModel.SelectedMapItem != mapItem)
				{
					viewModel.SelectedMapItem = mapItem;
					return;
				}

				Visibility = Visibility.Collapsed;
				viewModel.InsertCmd.Execute(mapItem);
				return;
			}

			if (viewModel.SelectedPageType?.PageType == PresentationPageType.Blank)
			{
				BlankPageTemplateOption templateOption = (sender as FrameworkElement)?.DataContext as BlankPageTemplateOption;
				if (templateOption == null)
					return;

				Visibility = Visibility.Collapsed;
				viewModel.InsertCmd.Execute(templateOption);
			}
		}

		/// <summary>
		/// Only content items, not titles, separators or placeholders, can be marked selected;
		/// selecting a non-content row forces its flag back to false.
		/// </summary>
		private void ListBoxItem_Selected(object sender, RoutedEventArgs e)
		{
			PresentationMapItem mapItem = (sender as ListBoxItem)?.DataContext as PresentationMapItem;
			if (mapItem == null)
				return;

			if (!mapItem.IsContent)
			{
				mapItem.IsSelected = false;
				return;
			}

			mapItem.IsSelected = true;
		}

		private void ListBoxItem_Unselected(object sender, RoutedEventArgs e)
		{
			PresentationMapItem mapItem = (sender as ListBoxItem)?.DataContext as PresentationMapItem;
			if (mapItem == null)
				return;

			mapItem.IsSelected = false;
		}

		/// <summary>
		/// True only when the mouse event came from inside a ListBoxItem whose data is a content
		/// map item, which tells clicks on items apart from clicks on empty space or header rows.
		/// </summary>
		private bool IsMapItemClicked(object sender, MouseButtonEventArgs e)
		{
			ListBox listBox = (ListBox)sender;
			UIElement source = e.OriginalSource as UIElement;
			if (listBox == null || source == null)
				return false;

			ListBoxItem listBoxItem = Utilities.FindVisualParent<ListBoxItem>(source);
			if (listBoxItem == null)
				return false;

			return (listBoxItem.DataContext as PresentationMapItem)?.IsContent ?? false;
		}

		/// <summary>
		/// Releasing the left button anywhere except on a content map item clears the map
		/// selection.
		/// </summary>
		private void ListBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (IsMapItemClicked(sender, e))
				return;

			(DataContext as NewPageViewModel)?.ClearSelectedMapItems();
		}
	}
}
