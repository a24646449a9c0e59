/*
 * Window code-behind whose content comes entirely from its paired XAML markup.
 */
namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public sealed partial class ElementScriptEvaluatorView : ArcGIS.Desktop.Internal.Framework.Metro.MetroWindow
	{
		public ElementScriptEvaluatorView()
		{
			// Loads the XAML-defined content into this window.
			this.InitializeComponent();
		}
	}
}
