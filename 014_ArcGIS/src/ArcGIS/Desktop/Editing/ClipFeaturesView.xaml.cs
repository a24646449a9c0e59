/*
 * Code-behind for ClipFeaturesView that sends its XAML event handlers to EditUtil helpers for
 * typed input, pasting and focus on load. It also copies into the ClipFeaturesViewModel held in
 * DataContext whether the edited text box is blank. While DataContext is not that view model type,
 * the text-changed handler leaves it alone.
 */
using ArcGIS.Desktop.Internal.Core.CommonControls;
using ArcGIS.Desktop.Internal.Editing;
using ArcGIS.Desktop.Internal.Editing.Views;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Editing
{
	/// <summary>
	/// Interaction logic for ClipFeaturesView.xaml
	/// </summary>
	internal sealed partial class ClipFeaturesView : UserControl
	{
		public ClipFeaturesView()
		{
			InitializeComponent();
		}

		private void Double_PreviewTextInputHandler(object sender, TextCompositionEventArgs e)
		{
			// Setting Handled to true stops WPF from inserting the typed text, so any text
			// EditUtil reports as not numeric is dropped.
			e.Handled = EditUtil.IsPreviewTextNotNumeric(e.Text);
		}

		private void TextChangedHandler(object sender, TextChangedEventArgs e)
		{
			TextBox textBox = sender as TextBox;
			if (textBox == null || ViewModel == null)
				return;

			// Text made only of whitespace counts as empty.
			if (string.IsNullOrEmpty(textBox.Text) || string.IsNullOrWhiteSpace(textBox.Text))
				ViewModel.IsStringEmpty = true;
			else
				ViewModel.IsStringEmpty = false;
		}

		private ClipFeaturesViewModel ViewModel
		{
			get
			{
				return DataContext as ClipFeaturesViewModel;
			}
		}

		private void FocusOnLoaded(object sender, RoutedEventArgs e)
		{
			EditUtil.FocusOnLoaded(sender);
		}

		private void Number_PastingHandler(object sender, DataObjectPastingEventArgs e)
		{
			EditUtil.ValidatePastedTextNumeric(e);
		}
	}
}
