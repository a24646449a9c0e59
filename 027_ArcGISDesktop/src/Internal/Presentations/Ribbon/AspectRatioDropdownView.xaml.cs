using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
	/// <summary>
	/// Interaction logic for AspectRatioDropdownView.xaml
	/// </summary>
	public partial class AspectRatioDropdownView : UserControl
	{
		public AspectRatioDropdownView()
		{
			this.InitializeComponent();
		}

		private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var activeVM = ArcGIS.Desktop.Presentations.PresentationsModule.ActiveVM;
			var thisVM = DataContext as AspectRatioDropdownViewModel;
			var selItem = AspectRatioCombo.SelectedItem as AspectRatio;
			// Nothing to do until the active document, this view model and a selected ratio all
			// exist.
			if ((activeVM == null) || (thisVM == null) || (selItem == null)) return;

			// Reselecting the ratio the document already uses commits nothing.
			if ((selItem.Width == activeVM?.AspectRatio?.Width) && (selItem.Height == activeVM?.AspectRatio?.Height)) return;

			// The add-custom row starts creation and is never committed as a ratio.
			if (selItem.IsAddCustomButton)
			{
				thisVM.CreateCustomAspectRatio();
				return;
			}

			if (selItem.IsSeparator && e.RemovedItems.Count > 0)
			{
				// The user tried to select the separator.  This shouldn't happen, but may in narrow
				// circumstances when the drop down list is being displayed and no item is currently selected,
				// and the user presses the down arrow key repeatedly.  Just move to the next item
				e.Handled = true;

				var prevSelItem = e.RemovedItems[0] as AspectRatio;
				var sep = selItem;
				var diff = 0;
				var prevIdx = AspectRatioCombo.Items.IndexOf(prevSelItem);
				var sepIdx = AspectRatioCombo.Items.IndexOf(sep);
				// Steps one row past the separator in the direction of travel. For example,
				// previous 2 and separator 3 selects 4.
				if (sepIdx > prevIdx) diff++; else diff--;
				AspectRatioCombo.SelectedIndex = sepIdx + diff;
				return;
			}

			if (thisVM.CommitOnSelectionChanged)
				thisVM.TryCommitChange(true);
		}

		private void AspectRatioCombo_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var thisVM = DataContext as AspectRatioDropdownViewModel;
			if (thisVM == null) return;

			var fe = e.OriginalSource as FrameworkElement;
			if (fe?.DataContext is not AspectRatio { IsAddCustomButton: true })
			{
				return;
			}

			// Handled stops the combo from also selecting the add-custom row.
			e.Handled = true;
			thisVM.CreateCustomAspectRatio();
		}
	}
}
