using System.Windows;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
	/// <summary>
	/// Provides data binding for RasterFunction Properties Page in editor.
	/// </summary>
	internal class RFxPropertiesDialogViewModel : RFxPropertiesViewModel
	{
		/// <summary>
		/// The properties view model in dialog form, with both base flags fixed for this use.
		/// </summary>
		public RFxPropertiesDialogViewModel(RFxEditorProxy editor, RFxContainerProxy container)
			: base(editor, container, true, false)
		{
		}
	}
}
