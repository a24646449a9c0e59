/*
 * WPF user control whose content is defined entirely in its XAML markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification;

internal partial class SaveNewSchemaView : UserControl
{
	public SaveNewSchemaView()
	{
		// Builds the XAML-declared elements; named children are unset until this runs.
		InitializeComponent();
	}
}
