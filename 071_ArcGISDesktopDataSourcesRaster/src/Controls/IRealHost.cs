/*
 * Minimal window operations: close, set the title and set the help context.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls
{
    internal interface IRealHost
    {
        void Close();
        void SetTitle(string title);
        void SetHelpContextID(string helpId);
    }
}
