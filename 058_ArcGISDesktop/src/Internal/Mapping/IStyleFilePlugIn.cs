/*
 * Contract for plug-ins that return view models for a style, plus a template selector to display
 * them.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping
{
    public interface IStyleFilePlugIn
    {
        IEnumerable<object> GetPlugInVMs(object style, out DataTemplateSelector dTselector);
        void Show(string componentName, object plugInVM);
    }
}
