/*
 * Window code-behind whose content comes entirely from its paired XAML markup.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public sealed partial class FieldScriptEvaluatorView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
	{
		public FieldScriptEvaluatorView()
		{
			// Loads the XAML-defined content into this window.
			this.InitializeComponent();
		}
	}
}
