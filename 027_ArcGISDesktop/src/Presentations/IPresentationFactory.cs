/*
 * Declares creating a presentation, with or without a name, and copying an existing one.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Presentations
{
    public interface IPresentationFactory
    {
        Presentation CreatePresentation();
        Presentation CreatePresentation(string name);
        Presentation CopyPresentation(Presentation sourcePresentation);
    }
}
