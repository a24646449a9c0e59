using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	///<summary>
	/// Interaction logic for MergePaneView.xaml
	///</summary>
	internal partial class MergePaneView : UserControl
	{
		public MergePaneView()
		{
			this.InitializeComponent();
		}

		private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e)
		{
			// Only editable combo boxes are rebound; any other sender keeps its declared binding.
			if (sender is ComboBox comboBox && comboBox.IsEditable)
			{
				if (DataContext is MergePaneViewModel viewModel)
				{
					var binding = new Binding();
					binding.Path = new PropertyPath("DataContext.NewPropertyValue");
					// Binds to the nearest EditSafeDataGrid's DataContext, not the row's, so all
					// editable boxes share one NewPropertyValue.
					binding.RelativeSource = new RelativeSource(){Mode = RelativeSourceMode.FindAncestor, AncestorType = typeof(Internal.Framework.Controls.EditSafeDataGrid), AncestorLevel = 1};
					// The format is fixed when the box loads, from the data type current at that
					// moment.
					binding.StringFormat = viewModel.GetFormatString(viewModel.CurrentPropertyDataType); //cannot bind the combobox to a property of the current row; work around using a binding with a StringFormat instead: https://stackoverflow.com/questions/68978176/set-wpf-datagrids-current-row-combobox-as-default-and-editable
					comboBox.SetBinding(ComboBox.TextProperty, binding);
				}
			}
		}
	}
}
