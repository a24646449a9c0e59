/*
 * Code-behind for the attributes view: it records each grid row's index in its Tag as rows load,
 * and when a row gets focus it hands that row's index to an S-100 editor bound to the complex
 * attributes grid.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Maritime
{
	/// <summary>
	/// Interaction logic for MaritimeAttributesEditorView.xaml
	/// </summary>
	public partial class MaritimeAttributesEditorView : UserControl
	{
		public MaritimeAttributesEditorView()
		{
			InitializeComponent();
		}

		private void DataGridRow_GotFocus(object sender, RoutedEventArgs e)
		{
			var x = complexAttributesGrid.ItemContainerGenerator.IndexFromContainer((DataGridRow)sender);
			if (complexAttributesGrid.DataContext is not null)
			{
				// Any other DataContext, such as an S-57 editor, is ignored.
				var editor = complexAttributesGrid.DataContext as S100AttributesEditor;
				if (editor is not null)
					editor.AttributesGridHoveredRowIndex = x;
			}
		}

		private void EditSafeDataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
		{
			e.Row.Tag = e.Row.GetIndex().ToString();
		}
	}
}
