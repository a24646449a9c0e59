/*
 * Declares the two calls a viewer pane implementation exposes: UpdateDamlState and closing the
 * pane after an error.
 */
using ArcGIS.Desktop.Framework;
namespace ArcGIS.Desktop.Internal.Mapping;

public interface IViewerPaneImpl
{
	void UpdateDamlState();
	void CloseOnError();
}
